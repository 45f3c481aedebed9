/*
 * Drinking booze always identifies the type, confuses the drinker unless the potion is blessed,
 * abuses Wisdom, adds nutrition by BUC, knocks out a cursed drinker and finally heals 1 HP.
 * Breathing its vapor only confuses, for Util.D5 turns, and does not identify the potion. The
 * three nutrition constants feed both the drink effect and the description text, so changing one
 * changes both.
 */
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Items.Potions
{
    [DataContract]
    public class Booze : Potion
    {
        /// <summary>
        /// These are raw nutrition values per BUC. The description shows them after
        /// Nutrition.ApplyNutritionModifier, while ModifyNutrition is passed the raw value with
        /// true as its second argument.
        /// </summary>
        private const int BlessedNutrition = 30;
        private const int UncursedNutrition = 20;
        private const int CursedNutrition = 10;

        protected override string KnownName
        {
            get { return "Potion of Booze"; }
        }

        public Booze(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        { }

        protected override string PotionDescription
        {
            get
            {
                // The three format slots take the modified blessed, uncursed and cursed nutrition
                // values, in that order.
                return string.Format("Not top shelf quality -- But might get you drunk.\r\n" +
                       "Abuses Wisdom.\r\n" +
                       "+1 HP\r\n" +
                       "Blessed: +{0} Nutrition.\r\n" +
                       "Uncursed: +{1} Nutrition. Confusion for 3d8 turns.\r\n" +
                       "Cursed: +{2} Nutrition. Confusion for 3d8 turns. Pass out for 1-15 turns.\r\n\r\n" +
                       "When thrown confuses target for 1-5 turns.\r\n", 
                       Monsters.Nutrition.ApplyNutritionModifier(BlessedNutrition),
                       Monsters.Nutrition.ApplyNutritionModifier(UncursedNutrition),
                       Monsters.Nutrition.ApplyNutritionModifier(CursedNutrition));

            }
        }

        public override async Task OnDrinkAsync(Monster monster)
        {
            if (monster.IsPlayer)
            {
                Util.ShowMessage("Ooph! This tastes like liquid fire!");
            }
            
             // Identification happens for any drinker, even a monster the player cannot see, and
             // before any effect is applied.
             PotionInfo.Known = true;
             
            // Both uncursed and cursed drinks confuse for 3d8 turns, rolled with Util.XDX(3, 8).
            if(BUC != Dungeon.BUC.Blessed)
            {
                monster.Buffs.Confused.Activate(Util.XDX(3, 8));
            }

            monster.Attributes.Wisdom.Abuse();

            switch (BUC)
            {
                case Dungeon.BUC.Blessed:
                    // A monster without a Nutrition component skips the food gain but still gets
                    // every other effect.
                    if(monster.Nutrition != null)
                    {
                        monster.Nutrition.ModifyNutrition(BlessedNutrition, true);
                    }
                    break;
                case Dungeon.BUC.Uncursed:
                    if (monster.Nutrition != null)
                    {
                        monster.Nutrition.ModifyNutrition(UncursedNutrition, true);
                    }
                    break;
                case Dungeon.BUC.Cursed:
                    if (monster.Nutrition != null)
                    {
                        monster.Nutrition.ModifyNutrition(CursedNutrition, true);
                    }
                    break;
            }

            // Cursed booze puts the drinker to sleep for Util.DX(15) turns, on top of the
            // confusion applied earlier.
            if (BUC == Dungeon.BUC.Cursed)
            {
                monster.Buffs.Sleep.Activate(Util.DX(15));

                if (monster.IsPlayer)
                {
                    Util.ShowMessage("You pass out!");
                }
            }

            // The 1 HP gain runs last and applies in every BUC case, even after passing out.
            monster.Health.GainHealth(1);
        }
        public override void OnVapor(Monster monster)
        {
            if (monster.IsPlayer)
            {
                Util.ShowMessage("You feel somewhat dizzy.");
            }

            monster.Buffs.Confused.Activate(Util.D5());
        }
    }
}
