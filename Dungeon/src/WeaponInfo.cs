/*
 * Describes a weapon. It extends the equipment data with a hit bonus, a skill, damage data for
 * small and large targets, and weapon flags. Both constructors fix the slot to Weapon and assign
 * the same five properties. The second one also passes an artifact-fallback ItemInfo to the base
 * class.
 */
using System;
using Dungeon.Items.Equipment;
using Dungeon.Items;
using static Dungeon.Skills;

namespace Dungeon
{
    public class WeaponInfo : EquipmentInfo
    {
        public HitBonus HitBonus { get; set; }

        public ESkill Skill { get; set; }

        /// <summary>
        /// The damage data and weapon flags have private setters, so they are set only by these
        /// constructors. HitBonus and Skill stay publicly writable.
        /// </summary>
        public WeaponDamageInfo SmallDamageInfo { get; private set; }

        public WeaponDamageInfo LargeDamageInfo { get; private set; }

        public WeaponFlags WeaponFlags { get; private set; }



        /// <summary>
        /// Flags are passed on as given. Unlike the armour and wand types, nothing is added here.
        /// </summary>
        public WeaponInfo(string Name, ETile Tile, Material Material, int Weight, int BaseCost, ESkill Skill, 
            HitBonus HitBonus, WeaponDamageInfo smallDamageInfo, WeaponDamageInfo largeDamageInfo,
            ItemFlags Flags ,WeaponFlags WeaponFlags, ItemCon Constructor)
            : base(Name, Tile,
            Material, Weight, BaseCost, Flags , EquipmentSlot.Weapon, Constructor)
        {
            this.HitBonus = HitBonus;
            this.Skill = Skill;
            this.SmallDamageInfo = smallDamageInfo;
            this.LargeDamageInfo = largeDamageInfo;
            this.WeaponFlags = WeaponFlags;
        }

        /// <summary>
        /// Apart from ArtifactFallback, this must assign the same properties as the first
        /// constructor. A field left out here would stay at its default only for fallback-based
        /// weapons.
        /// </summary>
        public WeaponInfo(string Name, ETile Tile, Material Material, int Weight, int BaseCost, ESkill Skill,
          HitBonus HitBonus, WeaponDamageInfo smallDamageInfo, WeaponDamageInfo largeDamageInfo,
          ItemFlags Flags, WeaponFlags WeaponFlags, ItemInfo ArtifactFallback, ItemCon Constructor)
            : base(Name, Tile,
            Material, Weight, BaseCost, Flags, EquipmentSlot.Weapon, ArtifactFallback, Constructor)
        {
            this.HitBonus = HitBonus;
            this.Skill = Skill;
            this.SmallDamageInfo = smallDamageInfo;
            this.LargeDamageInfo = largeDamageInfo;
            this.WeaponFlags = WeaponFlags;
        }
    }
}
