using Dungeon.Items;
using Dungeon.Monsters;
using Dungeon.Monsters.Attachments;
using System;

namespace Dungeon
{
    ///////////////////////////////////////////////////////////////////////////////////////////////
    /// Delegates
    ///////////////////////////////////////////////////////////////////////////////////////////////

    // ItemCons is a constructor for items, its defined near the item declarations in ItemInfos.cs
    public delegate Item ItemCon(ItemInfo info, ItemId id, Level level);

    // MonCons is a constructor for monsters, its defined near the monster declarations in MonsterInfos.cs
    public delegate Monster MonCon(MonsterInfo info, MonsterId id, Level level);


    ///////////////////////////////////////////////////////////////////////////////////////////////
    /// Regular enums
    ///////////////////////////////////////////////////////////////////////////////////////////////

    public enum SettingDataType
    {
        BoolSetting,
        StringSetting,
        IntSetting,
        FloatSetting
    }

    /// <summary>
    /// Values must stay distinct powers of two so they can be combined with OR and tested with AND.
    /// </summary>
    [Flags]
    public enum WeaponFlags
    {
        None = 0,
        TwoHanded = 2,
    }

    public enum EquipmentSlot
    {
        Necklace,
        Helm,
        Armor,
        Cloak,
        Gloves,
        Boots,
        Ring,
        Weapon,
        Shield,

        /// <summary>
        /// None comes after the nine real slots, so its value, 9, equals their count.
        /// </summary>
        None,
    }

    public enum GenerationRarity
    {
        /// <summary>
        /// Values run from NotGenerated (0) to VeryCommon (7). Reordering them changes every
        /// numeric comparison and every stored value.
        /// </summary>
        NotGenerated,
        ExtremelyRare,
        VeryRare,
        QuiteRare,
        Rare,
        Uncommon,
        Common,
        VeryCommon,
    }

    public enum GameEndReason
    {
        Quit,
        Died,
        Escape
    }

    public enum ErosionType
    {
        Rust,
        Burning,
        Rotting,
        Corrosion,

        /// <summary>
        /// CONST_ArraySize follows the four erosion types, so its value, 4, can size an array
        /// indexed by ErosionType.
        /// </summary>
        CONST_ArraySize
    }

    public enum Erosion
    {
        /// <summary>
        /// Values are explicit and consecutive, 0 to 3, so a level can step up by adding one and
        /// top out at ThoroughlyEroded.
        /// </summary>
        None = 0,
        Eroded = 1,
        VeryEroded = 2,
        ThoroughlyEroded = 3
    }

    public enum Groups
    {
        None,
        Small,
        Large
    }

    [Flags]
    public enum ItemFlags
    {
        /// <summary>
        /// None takes the implicit value 0, which is the empty combination of flags.
        /// </summary>
        None,

        ThrowingItem = 0x1, 		        // Can be thrown with 'w', and launcher can target monsters.
        Ammo = 0x2, 		                // It's ammo (side-kicked by launcher) and can be shot
        NeverStacks = 0x4, 		            // Objects never stack, no matter what is the base class.
        EnemyUsesOnPlayer = 0x8, 			// Learned by monster when used on player
        EnemyUsesOnSelf = 0x10, 		    // Learned by monster when used on self
        Fragile = 0x20,				        // Gets destroys if it hits a wall.
        EnemyUsesDefensivelyOnSelf = 0x40, 	// No enemy will use this item
        EnemyUsesDefensivelyOnPlayer = 0x80, 	// No enemy will use this item. 
        EscapeItem = 0x100,		            // Counts as an escape item
        NoSForPlural = 0x200,				// adding an 's' when its plural doesn't work e.g. Magnetism
        NoAPrefix = 0x400,                  // Items like helm of counteracts magic, no need for an a in front of the name.
    }

    public enum InventoryCategory
    {
        /// <summary>
        /// Invalid is 0, so a default-initialised InventoryCategory is Invalid.
        /// </summary>
        Invalid,            // Cannot be saved anywhere

        Gold,               // This item is gold.

        Tool,               // The items is a tool which you can apply and save in a longbow etc.
        Necklace,           // The item is a necklace which you can wear.
        Weapon,             // The item is a weapon which you can wield.
        Armor,              // The item is a type of armor which you can wear.

        Food,               // The item is food which you can eat.
        Scroll,             // The item is a scroll which you can read.
        Book,               // The item is a spell book which you can read.
        Potion,             // The item is a potion which you can drink.
        Wand,               // The item is a wand which you can use.
    }

    public enum Material
    {
        Cloth,
        Leather,
        Iron,
        Mithril,
        Wood,
        Flesh,
        Food,
        Gold,
        Paper,
        Glass,
        Copper,
        Silver,
        Wax,
        Plastic,
        DragonScale,
        Bronze,
        Bone,
    };

    public enum MonsterSize
    {
        /// <summary>
        /// Values rise from Tiny (0) to Huge (4).
        /// </summary>
        Tiny,
        Small,
        Medium,
        Large,
        Huge
    }

    /// <summary>
    /// The enum is backed by long, so members can use bits beyond the 32-bit range. The bracketed
    /// monster names before each member are comments only and do not affect any value.
    /// </summary>
    [Flags]
    public enum MonsterFlags : long
    {
        None = 0x00000000,

        /*Gridbug*/ UsesWeapons = 0x1,   		// can use weapons 'w' command
        /*Rothe*/ NeverCorpse = 0x2, 		// have no generated corpse at all
        /*Newts*/ AlwaysCorpse = 0x4, 		// have corpses without normal chance
        /*Homies*/ Wanders = 0x8, 		// wander around at almost random
        /*Hounds*/ Animal = 0x10,		// IS AN ANIMAL
        /*Goblins*/ CBSTI = 0x20,		// used to be Can be speed: cbsti
        /*Piercers*/ Infra = 0x40,		// IS INFRAVISABLE
        /*Pilchs*/ LaysEggs = 0x80,		// Lays eggs (produces baby)
        /*Killer bees*/ Strong = 0x100,		// Strong (50% chance of HoldMonster to avoid if hit)
        /*Giant bats*/ CanSwim = 0x200,		// Can survive under water.
        /*Bats/eyes*/ CanFly = 0x400,		// Can survive if player is not aware of us.
        /*Ghosts*/ Hostile = 0x800,		// Is hostile to player

        /*Rats*/ Orc = 0x1000,		    // IS AN ORC
        /*Gnome zombie*/ Gnome = 0x2000,		// IS A GNOME
        /*Ghosts*/ NoBreath = 0x4000,        // Never needs to breath
        /*Shrieker*/ Mindless = 0x8000,		// Is mindless (e.g. disenchanted, hit by disintegrate, drown) 
                                            //   can't "reason"
        /*Undead*/ Undead = 0x10000,	    // IS UNDEAD

        /*Floating Eye*/ NoHands = 0x20000,	// HAS NO HANDS
        /*Floating Eye*/ NoEyes = 0x40000,	// HAS NO EYES
        /*Floating Eye*/ NoLimbs = 0x80000,	// HAS NO LIMBS
        /*Floating Eye*/ NoHead = 0x100000,	// HAS NO HEAD
        /*Floating Eye*/ FollowStairs = 0x200000,	// Follows you if you go down the stairs, or take the bridge down.
        /*Floating Eye*/ NotMF = 0x400000,	// Not multicoloured ASCII
        /*Floating Eye*/ CanTeleport = 0x800000,	// Can survive if player is not aware of us.
        /*Spider*/ Spider = 0x1000000,		// Is spider (get webs between levels).
        /*Gnome lord*/ Human = 0x2000000,// Is human (something can check if the player has eaten human and not recognized it!)

        /*Leprechaun*/ LovesGold = 0x4000000,		// loves gold
        /*duh*/ LovesGems = 0x8000000,		// loves gems
        /*User monsters */ GenAsleep = 0x10000000,		// generate monster asleep
        /*KA-boom!*/ SpellCaster = 0x20000000,		// spell caster
        /*Dirtwraith*/ OutOfDepth = 0x40000000,		// Out of depth monster (no special drops)

        /*Green slime*/ NoAName = unchecked((int)0x80000000), // Ignores behaviour "a" so no random a names.

        FleeOnLowHP = 0x1,
        Scavenger = 0x100000000,
    }
}
