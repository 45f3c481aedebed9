using System;

namespace Dungeon
{
    public enum AttackType
    {
        Spitting,
        Breath,
        Explosion,
        Gaze,
        PassiveGaze, // Such as a Pyrolisk's fiery body
        MagicSpell,  // NOTE: This would be e.g. casting a magic missile spell, but not a monster that has e.g. "frost ray" as part of its attacks.
        RangedWeapon,
        Sting,
        Tentacle,
        Holding,
        Melee,
        Weapon, // Uses your Weapon in Melee.
        Unblockable  // Touch of death, no physical magic, etc etc. Not an attack that is "Unblockable" as damage for that, though.
    }

    /// <summary>
    /// Blessed, uncursed or cursed state; stored as its int value in saves, so member order must not change.
    /// </summary>
    public enum BUC
    {
        Blessed,
        Uncursed,
        Cursed,
    }

    /// <summary>
    /// Flag values start at 2; a combination such as Yummy|NoRot equals 12.
    /// </summary>
    [Flags]
    public enum ComestibleFlags
    {
        None = 0,
        HumanFood = 2, // Bad to eat, makes you "Sick" if you eat an old one
        Yummy = 4, // Bonus nourishment
        NoRot = 8, // Never gets old/rots. (ex, lembas wafers)
        Revives = 16, // EI There is a chance that you'll become a monster
    }

    /// <summary>
    /// These should be kept in the same order as NetHack to ensure that damage resistance works correctly. (The real numbers from NetHack are not important.)
    /// </summary>
    public enum DamageType
    {
        Physical = 0,   // A.1, most weapons, claws, pounding, etc.
        Unblockable = 1,   // A.2, the "common considerations" of gaze, stinging, passive (thorns), spit, and breath
        Acid = 2,   // Not so common, damages items and can corrode your weapon if you hit it when wielded
        Cold = 3,   // A lot of items resist this
        Fire = 4,   // Orc weapons, INSTA-burn. Is one of the types that "blocks" items and can THROW monsters
        Shock = 5,   // A lot of items resist this, also "blocks" items and throws people
        Poison_Strength = 6,   // We might consider this for melee/kicks, darts, arrows in the future. Strength attribute.
        Poison_Constitution = 7,   // Constitution attribute.
        Poison_Attribute = 8,   // Poisons all attributes
        DrainLife = 9,   // Level drain, only champions have resistance to this
        Sticky = 10,  // Brown/Yellow Mold's mold blob
        Lycanthropy = 11,  // Werebeast's bite
        Slowing = 12,  // Mumakil charge attack
        Teleport = 13,  // Magical attacks, some gazes, ferocity
        Sliming = 14,  // Turns you into a green slime if you're hit by one too many various monsters (most notably, a Green Slime, Quivering/Gelatinous Blob)
        Disenchanting = 15,  // used by a gremlin
        PowerDraining = 16,  // No idea what monster/spells uses this
        Stunning = 17,  // Stunning attacks
        Paralysis = 18,  // Floating Eye
        Magic = 19,  // Needed for monster/player magical abilities, does NOT grant ability for them to use magic (well, the base game doesn't at least)
    }

    public enum Direction
    {
        None,
        Up,
        Left,
        Right,
        Down,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight
    }

    public enum EAttribute
    {
        Str,
        Dex,
        Con,
        Int,
        Wis,
        Cha,
        /// <summary>
        /// Count sentinel, equal to 6; it must stay last so it matches the number of attributes.
        /// </summary>
        MAX_COUNT
    }

    public enum EHelpTopic
    {
        Home,
        Objective,
        Load_Save_Lives,
        Enemy_Stats,
        Commands,
        MoveCommand,
        Inventory,
        RestCommand,
        LootCommand,
        FireCommand,
        StairsCommand,
        WhatisCommand,
        ThrowingItems,
        ZappingWands,
        Eating,
        Spells,
        Items,
        Gold,
        Weapons,
        Armor,
        Scrolls,
        Potions,
        WaterPotions,
        SpellBooks,
        Wands,
        Attributes,
        Strength,
        Dexterity,
        Constitution,
        Intellect,
        Wisdom,
        Charisma,
        StatusBar,
        Health,
        Power,
        ArmorClass,
        MoveSpeed,
        AttackTypes,
        MonsterMagicResistance,
        Features,
        Fountain,
        OrbColumn,
        ShopMarker,
        Web,
        Stairs,
        Classes,
        Fighter,
        Mage,
        Paladin,
        Priest,
        Ranger,
        Buffs,
        Blind,
        Confused,
        Paralyzed,
        Sleeping,
        About,

        /// <summary>
        /// Count sentinel; new topics must go before it.
        /// </summary>
        Max
    }

    public enum ESound
    {
        /// <summary>
        /// None is 0, the default value for an unset sound.
        /// </summary>
        None,
        WeaponSwing,
        WeaponSwing2,
        WeaponSwing3,
        Beast1,
        Beast2,
        Beast3,
        Beast4,
        Bite1,
        Bite2,
        Bite3,
        Metal1,
        Metal2,
        Metal3,
        Metal4,
        Metal5,
        Wood,
        ArmorLight,
        MetalInventory1,
        MetalInventory2,
        MetalInventory3,
        ClothLight,
        ClothHeavy,
        Coins1,
        Coins2,
        Coins3,
        Potions1,
        Potions2,
        Potions3,
        Potions4,
        MetalArmor1,
        MetalArmor2,
        Move1,
        Move2,
        Atmosphere1,
        Atmosphere2,
        Atmosphere3,
        Splat1,
        Splat2,
        Splat3,
        Splat4,
        LevelUp,
        GasSporeExplosion1,
        Hit1,
        DogAttack1,
        UndeadAttack1,
        UndeadAttack2,
        UndeadAttack3,
        InventoryOther,
        Throw1,
        Rat1,
        Spell1,
        Death1,
        Stairs,
        ElectricAttack,
    }
}
