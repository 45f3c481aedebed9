/*
 * Drinking rolls d8 healing by BUC, lets healing beyond maximum HP raise the maximum by a capped
 * amount, exercises Constitution and Strength, and cures ailments. Blindness and hallucination are
 * cured in every case. Food poisoning and illness are cured only when the potion is not cursed.
 * Vapor heals 2d8 and exercises Constitution, with no max increase, no cures and no
 * identification. The message and identification follow the player-or-visible rule.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Items.Potions
{
    [DataContract]
    public class ExtraHealing : Potion
    {
        protected override string KnownName
        {
            get { return "Potion of Extra Healing"; }
        }

        public ExtraHealing(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        { }

        protected override string PotionDescription
        {
            get { return "Blessed: +8d8 HP. Cures Food Poision and Illness\r\n"+
                        "Uncursed: +6d8 HP. Cures Food Poision and Illness\r\n"+
                        "Cursed: +4d8 HP\r\n"+
                        "May increase max HP\r\n"+
                        "Exercises Constitution and Strength\r\n"+
                        "Cures Hullucination and Blindness\r\n\r\n"+
                        "When thrown target gains 2d8 health and exercises constitution.";
            }
        }

        public override async Task OnDrinkAsync(Monster monster)
        {
            int amount, extraMax;
            amount = 0; extraMax = 0;

            // In this switch, amount is the number of d8 dice and extraMax is the cap on the max
            // HP increase. Any other BUC value throws.
            switch (BUC)
            {
                case Dungeon.BUC.Blessed:
                    amount = 8;
                    extraMax = 5;
                    break;
                case Dungeon.BUC.Uncursed:
                    amount = 6;
                    extraMax = 2;
                    break;
                case Dungeon.BUC.Cursed:
                    amount = 4;
                    extraMax = 0;
                    break;
                default:
                    throw new Exception("Unknown BUC");
            }

            amount = Util.XDX(amount, 8);

            // When healing overflows, the maximum rises by the lesser of the cap and the overflow,
            // and the healing is then trimmed to fill exactly to the new maximum. For example,
            // with Current 20, Max 30 and a blessed roll of 36, the overflow is 26 and the cap is
            // 5, so Max becomes 35 and amount becomes 15.
            if(monster.Health.Current + amount > monster.Health.Max)
            {
                extraMax = Math.Min(extraMax, monster.Health.Current + amount - monster.Health.Max);
                monster.Health.IncreaseMax(extraMax);

                // amount is recomputed so the message reports the HP actually gained rather than
                // the roll.
                amount = monster.Health.Max - monster.Health.Current;

                monster.GainHealth(amount);
            }
            else
            {
                // Without overflow the maximum is unchanged, so the message leaves out the Max
                // suffix.
                extraMax = 0;
                monster.GainHealth(amount);
            }

            monster.Attributes.Constitution.Exercise();
            monster.Attributes.Strength.Exercise();

            if (BUC != Dungeon.BUC.Cursed)
            {
                if (monster.HasFoodPoison)
                {
                    monster.Buffs.FoodPoision.Cure();
                }

                if (monster.IsIll)
                {
                    monster.Buffs.Illness.Cure();
                }
            }

            if(monster.IsHallucinating)
            {
                monster.Buffs.Hallucinating.Cure();
            }

            if(monster.IsBlind)
            {
                monster.Buffs.Blind.Cure();
            }

            if (monster.IsPlayer)
            {
                // The Max suffix appears only when extraMax is nonzero, so cursed potions, whose
                // cap is 0, never show it.
                Util.ShowMessage("You feel much better. [+{0}HP]{1}", amount, extraMax != 0 ? string.Format(" [+{0} Max]", extraMax) : "");
            }
            else if (Level.World.Player.CanSee(monster.Coord))
            {
                Util.ShowMessage("{0} looks much better. [+{1}HP]{2}", monster.Description, amount, extraMax != 0 ? string.Format(" [+{0} Max]", extraMax) : "");
            }

            if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord))
            {
                PotionInfo.Known = true;
            }
        }

        public override void OnVapor(Monster monster)
        {
            // Vapor calls GainHealth directly, without the overflow handling used when drinking.
            monster.GainHealth(Util.XDX(2, 8));
            monster.Attributes.Constitution.Exercise();
        }
    }
}
