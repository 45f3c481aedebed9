/*
 * Describes a bow and computes the extra hit, damage and multishot bonuses it grants to arrows,
 * all read from the bow's BowExtraInfo record. The elven bonuses apply only when the arrow's info
 * is the elven arrow entry.
 */
using Dungeon.Items.Equipment.Weapons;
using Dungeon.Monsters;
using System.Runtime.Serialization;

namespace Dungeon.Items.Tools
{
    [DataContract]
    public class Bow : Item
    {
        public override string ItemName
        {
            get { return Info.Name; }
        }

        public override InventoryCategory InventoryCategory
        {
            get { return InventoryCategory.Weapon; }
        }

        /// <summary>
        /// Casts the item's extra info on every access; a value that is not a BowExtraInfo throws
        /// InvalidCastException.
        /// </summary>
        BowExtraInfo BowInfo
        {
            get
            {
                return (BowExtraInfo)Info.ExtraInfo;
            }
        }

        public Bow(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
        }


        /// <summary>
        /// Each optional line appears only when its bonus is set. The hit line tests for null, the
        /// damage line tests Func, the elven damage line tests Description, and the multishot line
        /// tests for a nonzero value.
        /// </summary>
        public override string ExtraDescription
        {
            get
            {
                var description = "Allows you to shoot arrows.";

                description += "\nErosion decreases hit bonus.";
                description += "\nEnchantment increases hit bonus.";

                if (BowInfo.HitBonus != null)
                {
                    description += "\nArrow shot hit bonus: " + BowInfo.HitBonus;
                }

                if (BowInfo.DamageBonus.Func != null)
                {
                    description += "\nDamage bonus: " + BowInfo.DamageBonus;
                }

                if (BowInfo.ElvenDamageBonus.Description != null)
                {
                    description += "\nDamage bonus when using elven arrows: " + BowInfo.ElvenDamageBonus;
                }

                if (BowInfo.ElvenMultishotBonus != 0)
                {
                    description += "\nMultishot bonus when using elven arrows: " + BowInfo.ElvenMultishotBonus;
                }

                return description;
            }
        }

        public int UsageRanking
        {
            get
            {
                return BowInfo.UsageRanking;
            }
        }

        /// <summary>
        /// Evaluates the hit bonus function anew on each call and returns 0 when the bow has none.
        /// </summary>
        public int ExtraHitBonus()
        {
            if (BowInfo.HitBonus != null)
            {
                return BowInfo.HitBonus.Func();
            }

            return 0;
        }

        /// <summary>
        /// Adds the general damage bonus and, for elven arrows only, the elven damage bonus. For
        /// example, a general bonus of 2 and an elven bonus of 1 give 3 with an elven arrow and 2
        /// with any other arrow.
        /// </summary>
        public int ExtraDamageBonus(Arrow arrow)
        {
            var damage = 0;

            if (BowInfo.DamageBonus.Func != null)
            {
                damage += BowInfo.DamageBonus.Func();
            }

            if (arrow.Info == Constants.Items.Weapons.ElvenArrow)
            {
                if (BowInfo.ElvenDamageBonus.Func != null)
                {
                    damage += BowInfo.ElvenDamageBonus.Func();
                }
            }

            return damage;
        }

        /// <summary>
        /// Non-elven arrows get no extra multishot.
        /// </summary>
        public int MultishotBonus(Arrow arrow)
        {
            if (arrow.Info != Constants.Items.Weapons.ElvenArrow)
                return 0;

            return BowInfo.ElvenMultishotBonus;
        }
    }
}
