/*
 * Holds the fixed data for wearable armour types. ArmorInfo adds an armour-class value and an
 * EnemyArmorClassWorth value to the equipment data, and it always adds NeverStacks to whatever
 * flags it is given. Each subclass fixes the slot (boots, helm, body armour, cloak, gloves or
 * shield) and the extra flags, and passes everything else through unchanged.
 */
using Dungeon.Items.Equipment;
using Dungeon.Items;

namespace Dungeon
{
    public class ArmorInfo : EquipmentInfo
    {
        public int ArmorClass { get; set; }
        public int EnemyArmorClassWorth { get; set; }

        /// <summary>
        /// Flags are OR-ed, so NeverStacks is kept even when a caller passes ItemFlags.None. Here
        /// BaseCost comes before the flags and slot, while the subclasses take ArmorClass and
        /// EnemyArmorClassWorth before BaseCost. Since these are all ints, mixing up the order
        /// still compiles.
        /// </summary>
        public ArmorInfo(string Name, ETile Tile, Material Material, int Weight, int BaseCost,ItemFlags additionalFlags,
            EquipmentSlot Slot , int ArmorClass, int EnemyArmorClassWorth, ItemCon Constructor)
            : base(Name, Tile, Material, Weight, BaseCost, ItemFlags.NeverStacks | additionalFlags, Slot, Constructor)
        {
            this.ArmorClass = ArmorClass;
            this.EnemyArmorClassWorth = EnemyArmorClassWorth;

        }
    }

    /// <summary>
    /// Boots pass ItemFlags.NoAPrefix, so they end up with NoAPrefix | NeverStacks. Helms, body
    /// armour, cloaks and shields pass None and keep only NeverStacks.
    /// </summary>
    public class BootsInfo : ArmorInfo
    {
        public BootsInfo(string Name, ETile Tile, Material Material, int Weight , int ArmorClass , int EnemyArmorClassWorth,
            int BaseCost, ItemCon Constructor)
            : base(Name,Tile,Material,Weight,BaseCost,ItemFlags.NoAPrefix,EquipmentSlot.Boots,ArmorClass,EnemyArmorClassWorth,Constructor)
        {
        }
    }

    public class HelmInfo : ArmorInfo
    {
        public HelmInfo(string Name, ETile Tile, Material Material, int Weight , int ArmorClass , int EnemyArmorClassWorth,
            int BaseCost, ItemCon Constructor)
            : base(Name, Tile, Material, Weight, BaseCost, ItemFlags.None, EquipmentSlot.Helm, ArmorClass, EnemyArmorClassWorth, Constructor)
        {
        }
    }

    public class BodyArmorInfo : ArmorInfo
    {
        public BodyArmorInfo(string Name, ETile Tile, Material Material, int Weight, int ArmorClass, int EnemyArmorClassWorth,
            int BaseCost, ItemCon Constructor)
            : base(Name, Tile, Material, Weight, BaseCost, ItemFlags.None, EquipmentSlot.Armor, ArmorClass, EnemyArmorClassWorth, Constructor)
        {
        }
    }
    public class CloakInfo : ArmorInfo
    {
        public CloakInfo(string Name, ETile Tile, Material Material, int Weight, int ArmorClass, int EnemyArmorClassWorth,
            int BaseCost, ItemCon Constructor)
            : base(Name, Tile, Material, Weight, BaseCost, ItemFlags.None, EquipmentSlot.Cloak, ArmorClass, EnemyArmorClassWorth, Constructor)
        {
        }
    }

    /// <summary>
    /// Gloves share the NoAPrefix flag with boots, which are the only other armour type given it
    /// here.
    /// </summary>
    public class GlovesInfo : ArmorInfo
    {
        public GlovesInfo(string Name, ETile Tile, Material Material, int Weight, int ArmorClass, int EnemyArmorClassWorth,
            int BaseCost, ItemCon Constructor)
            : base(Name, Tile, Material, Weight, BaseCost, ItemFlags.NoAPrefix, EquipmentSlot.Gloves, ArmorClass, EnemyArmorClassWorth, Constructor)
        {
        }
    }

    /// <summary>
    /// The Armorclass parameter is spelled in lower case, but it is passed into the same ArmorClass
    /// slot of the base constructor.
    /// </summary>
    public class ShieldInfo : ArmorInfo
    {
        public ShieldInfo(string Name, ETile Tile, Material Material, int Weight, int Armorclass,
            int EnemyArmorClassWorth, int BaseCost, ItemCon Constructor)
            : base(Name, Tile, Material, Weight, BaseCost, ItemFlags.None, EquipmentSlot.Shield, Armorclass, EnemyArmorClassWorth, Constructor)
        {
        }
    }
}
