/*
 * Applies a unicorn horn's effect to a monster: a cursed horn inflicts one random harm, while any
 * other horn has a chance to cure one ailment or restore an attribute. Use is the single entry
 * point and returns true on every path.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using Dungeon;

namespace Dungeon.Items.Equipment.Weapons
{
    [DataContract]
    public class UnicornHorn : Weapon
    {
        public override string ExtraDescription
        {
            get { return "Can be used to cure various de-buffs and restore lost attributes.\n" + base.ExtraDescription; }
        }

        public UnicornHorn(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {

        }

        [DebuggerStepThrough]
        public async Task<bool> Use(Monster monster)
        {
            // A cursed horn never heals; it always applies exactly one of the six harms below.
            if (BUC == BUC.Cursed)
            {
                // Next(6) gives 0 to 5, so each harm has a one-in-six chance; each buff duration
                // is a fresh d20 roll.
                switch (Util.Random.Next(6))
                {
                    case 0:
                        monster.Buffs.Blind.Activate(Util.D20());
                        break;

                    case 1:
                        monster.Buffs.Confused.Activate(Util.D20());
                        break;

                    case 2:
                        monster.Buffs.Stunned.Activate(Util.D20());
                        break;

                    case 3:
                        monster.Buffs.Hallucinating.Activate(Util.D20());
                        break;

                    case 4:
                        monster.Buffs.Illness.Activate(Util.D20());
                        break;

                    case 5:
                        monster.Attributes.RandomAttribute().DecreaseIntrinsic(true);
                        break;

                }

                return true;//uni corn horn is used up
            }

            // Blessed horns succeed 77% of the time, uncursed ones 65%.
            if (Util.PercentChance(BUC == BUC.Blessed ? 77 : 65))
            {
                // Only the first ailment found in this order is cured per use. For example, a
                // monster that is both blind and confused loses only its blindness now and needs
                // another use for the confusion.
                if (monster.IsBlind)
                {
                    monster.Buffs.Blind.Cure();
                }
                else if (monster.IsConfused)
                {
                    monster.Buffs.Confused.Cure();
                }
                else if (monster.IsHallucinating)
                {
                    monster.Buffs.Hallucinating.Cure();
                }
                else if (monster.IsStunned)
                {
                    monster.Buffs.Stunned.Cure();
                }
                else if (monster.IsIll)
                {
                    monster.Buffs.Illness.Cure();
                }
                else if (monster.HasFoodPoison)
                {
                    monster.Buffs.FoodPoision.Cure();
                }
                else
                {
                    // Reached only when none of the six ailments is present, so a successful roll
                    // always does something.
                    monster.Attributes.RestoreRandomAttribute(true);
                }
            }
            //otherwise nothing bad happens

            return true;
        }
    }
}
