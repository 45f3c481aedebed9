/*
 * Builds one set of weighted chance tables covering potions, scrolls, wands, books, armor, tools,
 * weapons and food, then nests them into the mixes for normal floor items, container contents,
 * death drops, shops and junk. Callers draw from a table through CreateItem. CreateItem picks an
 * ItemInfo and passes it to the level's ItemLookup, which constructs and registers the item. The
 * constructor also flattens AllItemTable into AllItemsIndexTable, whose positions are the integers
 * that InfoToIndex and IndexToInfo convert to and from. Tables are built in dependency order,
 * because composite tables take the sub-tables and their totals when they are constructed.
 */
using System;
using Dungeon.Items.Books;
using Dungeon.Items.Comestibles;
using Dungeon.Items.Potions;
using Dungeon.Items.Scrolls;
using Dungeon.Items.Wands;
using System.Collections.Generic;
using System.Linq;
using Dungeon.Items.Tools;
namespace Dungeon.Items
{
    public sealed class ItemGenerator
    {
        /// <summary>
        /// Holding the instance in a nested class's static readonly field lets the runtime run the
        /// private constructor at most once, so every read of Instance returns that one object.
        /// </summary>
        private class ItemGeneratorNested
        {
            internal static readonly ItemGenerator instance = new ItemGenerator();
        }

        /// <summary>
        /// Besides being drawn from directly, this table feeds the container, normal, death-drop,
        /// shop and index tables, so its weights shape all of those mixes.
        /// </summary>
        internal ChanceTable PotionTable;
        private ChanceTable ScrollTable;
        private ChanceTable WandTable;
        private ChanceTable BookTable;

        // EVIL cruft alert.
        private ChanceTable BookTable_ForSave_61_Compat;

        private ChanceTable BootTable;
        private ChanceTable HelmTable;
        private ChanceTable BodyArmorTable;
        private ChanceTable CloakTable;
        private ChanceTable GlovesTable;
        private ChanceTable ShieldTable;
        private ChanceTable ArmorTable;

        /// <summary>
        /// Only AllItemTable uses this one-entry table; item generation draws tools from ToolTable.
        /// </summary>
        private ChanceTable ToolTable_ForSave_61_Compat;
        private ChanceTable ToolTable;

        private ChanceTable WeaponTable;
        /// <summary>
        /// Used only inside AllItemTable; weapon generation draws from WeaponTable.
        /// </summary>
        private ChanceTable WeaponTable_ForSave_61_Compat;
        private ChanceTable ComestibleTable;

        /// <summary>
        /// No method here draws from this table; it is only flattened into AllItemsIndexTable. For
        /// that reason every weight in it is 1, and what matters is which infos it reaches and the
        /// order in which they are collected.
        /// </summary>
        private ChanceTable AllItemTable;

        /// <summary>
        /// Generate an item in a container of gold, comestibles, potions, scrolls, spell books, and wands.
        /// </summary>
        private ChanceTable ItemForContainerTable;

        /// <summary>
        /// Generates a normal item (containing tools, armor, weapons, potions, scrolls, wands and spell books)
        /// </summary>
        public ChanceTable ItemForNormalTable;

        /// <summary>
        /// A table which consists of dungeon trash
        /// </summary>
        public ChanceTable MostlyJunkTable;

        /// <summary>
        /// for every item that it may drop normally.
        /// </summary>
        ChanceTable ItemForDeathDropTable;

        /// <summary>
        /// Yet another container table, for shops this time.
        /// </summary>
        public ChanceTable ItemForShopTable;

        /// <summary>
        /// Flattened list of every ItemInfo reachable from AllItemTable. An info's position in this
        /// list is the integer used by InfoToIndex and IndexToInfo, so adding, removing or
        /// reordering entries in AllItemTable or in the tables it nests can move the positions of
        /// later infos.
        /// </summary>
        List<ItemInfo> AllItemsIndexTable;

        private ItemGenerator()
        {
            // The weights add up to 766: Water's 92 is the heaviest, Healing has 57, and
            // FullHealing's 10 is the lightest.
            PotionTable = new ChanceTable(
                    new ItemChance(42, Constants.Items.Potions.GainAbility),
                    new ItemChance(40, Constants.Items.Potions.RestoreAbility),
                    new ItemChance(42, Constants.Items.Potions.Confusion),
                    new ItemChance(40, Constants.Items.Potions.Blindness),
                    new ItemChance(42, Constants.Items.Potions.Paralysis),
                    new ItemChance(42, Constants.Items.Potions.Speed),
                    new ItemChance(42, Constants.Items.Potions.Levitation),
                    new ItemChance(40, Constants.Items.Potions.Hallucination),
                    new ItemChance(57, Constants.Items.Potions.Healing),
                    new ItemChance(47, Constants.Items.Potions.ExtraHealing),
                    new ItemChance(20, Constants.Items.Potions.GainLevel),
                    new ItemChance(42, Constants.Items.Potions.GainEnergy),
                    new ItemChance(42, Constants.Items.Potions.Sleeping),
                    new ItemChance(10, Constants.Items.Potions.FullHealing),
                    new ItemChance(42, Constants.Items.Potions.Booze),
                    new ItemChance(42, Constants.Items.Potions.Sickness),
                    new ItemChance(42, Constants.Items.Potions.FruitJuice),
                    new ItemChance(92, Constants.Items.Potions.Water));


            // The weights add up to 828, and Identify alone has 310 of them, more than a third.
            // Amnesia is listed at 0, so it adds nothing to the total.
            ScrollTable = new ChanceTable(
                    new ItemChance(63, Constants.Items.Scrolls.EnchantArmor),
                    new ItemChance(45, Constants.Items.Scrolls.DestroyArmor),
                    new ItemChance(65, Constants.Items.Scrolls.RemoveCurse),
                    new ItemChance(80, Constants.Items.Scrolls.EnchantWeapon),
                    new ItemChance(45, Constants.Items.Scrolls.CreateMonster),
                    new ItemChance(90, Constants.Items.Scrolls.Light),
                    new ItemChance(55, Constants.Items.Scrolls.Teleportation),
                    new ItemChance(310, Constants.Items.Scrolls.Identify),
                    new ItemChance(45, Constants.Items.Scrolls.MagicMapping),
                    new ItemChance(0, Constants.Items.Scrolls.Amnesia),
                    new ItemChance(30, Constants.Items.Scrolls.Fire));

            // The weights total 81; Light at 19 is more than twice the 8 given to each of Fire,
            // Cold and Lightning.
            WandTable = new ChanceTable(
                    new ItemChance(8, Constants.Items.Wands.Fire),
                    new ItemChance(8, Constants.Items.Wands.Cold),
                    new ItemChance(19, Constants.Items.Wands.Light),
                    new ItemChance(8, Constants.Items.Wands.Lightning),
                    new ItemChance(10, Constants.Items.Wands.MagicMissile),
                    new ItemChance(9, Constants.Items.Wands.Teleport),
                    new ItemChance(9, Constants.Items.Wands.CreateMonster),
                    new ItemChance(10, Constants.Items.Wands.Sleep));

            // Same entries and weights as BookTable except Blink, totalling 410. Only AllItemTable
            // uses it, and Blink is listed there as a separate entry.
            BookTable_ForSave_61_Compat = new ChanceTable(
                    new ItemChance(35, Constants.Items.Books.CreateMonster),
                    new ItemChance(10, Constants.Items.Books.Cold),
                    new ItemChance(25, Constants.Items.Books.CureBlindness),
                    new ItemChance(20, Constants.Items.Books.Fire),
                    new ItemChance(35, Constants.Items.Books.ForceBolt),
                    new ItemChance(40, Constants.Items.Books.Healing),
                    new ItemChance(45, Constants.Items.Books.MagicMissile),
                    new ItemChance(45, Constants.Items.Books.Light),
                    new ItemChance(33, Constants.Items.Books.SelfHaste),
                    new ItemChance(25, Constants.Items.Books.RemoveCurse),
                    new ItemChance(27, Constants.Items.Books.ExtraHealing),
                    new ItemChance(32, Constants.Items.Books.CureSickness),
                    new ItemChance(20, Constants.Items.Books.Identify),
                    new ItemChance(18, Constants.Items.Books.Protection));

            // The table generation actually draws books from; it adds Blink at weight 20, which
            // raises the total from 410 to 430.
            BookTable = new ChanceTable(
                    new ItemChance(35, Constants.Items.Books.CreateMonster),
                    new ItemChance(10, Constants.Items.Books.Cold),
                    new ItemChance(25, Constants.Items.Books.CureBlindness),
                    new ItemChance(20, Constants.Items.Books.Fire),
                    new ItemChance(35, Constants.Items.Books.ForceBolt),
                    new ItemChance(40, Constants.Items.Books.Healing),
                    new ItemChance(45, Constants.Items.Books.MagicMissile),
                    new ItemChance(45, Constants.Items.Books.Light),
                    new ItemChance(33, Constants.Items.Books.SelfHaste),
                    new ItemChance(25, Constants.Items.Books.RemoveCurse),
                    new ItemChance(27, Constants.Items.Books.ExtraHealing),
                    new ItemChance(32, Constants.Items.Books.CureSickness),
                    new ItemChance(20, Constants.Items.Books.Identify),
                    new ItemChance(18, Constants.Items.Books.Protection),
                    new ItemChance(20, Constants.Items.Books.Blink));

            //Armor
            BootTable = new ChanceTable(
                new ItemChance(25, Constants.Items.Armor.Boots.LowBoots),
                new ItemChance(7, Constants.Items.Armor.Boots.IronShoes),
                new ItemChance(15, Constants.Items.Armor.Boots.HighBoots),
                new ItemChance(12, Constants.Items.Armor.Boots.SpeedBoots),
                new ItemChance(12, Constants.Items.Armor.Boots.ElvenBoots),
                new ItemChance(0, Constants.Items.Armor.Boots.LevitationBoots),
                new ItemChance(12, Constants.Items.Armor.Boots.BootsOfMolasses)
            );

            // The weights total 42; Fedora is listed at weight 0.
            HelmTable = new ChanceTable(
                new ItemChance(6, Constants.Items.Armor.Helm.ElvenLeatherHelm),
                new ItemChance(6, Constants.Items.Armor.Helm.OrcishHelm),
                new ItemChance(6, Constants.Items.Armor.Helm.DwarvishIronHelm),
                new ItemChance(0, Constants.Items.Armor.Helm.Fedora),
                new ItemChance(3, Constants.Items.Armor.Helm.Cornuthaum),
                new ItemChance(3, Constants.Items.Armor.Helm.DunceCap),
                new ItemChance(10, Constants.Items.Armor.Helm.Helmet),
                new ItemChance(6, Constants.Items.Armor.Helm.HelmOfBrilliance),
                new ItemChance(2, Constants.Items.Armor.Helm.HelmOfTelepathy)
            );

            // Green dragon scale and ring mail are listed at weight 0. The four entries at 72 take
            // up most of the 402 total.
            BodyArmorTable = new ChanceTable(
                new ItemChance(0, Constants.Items.Armor.BodyArmor.GreenDragonScale),
                new ItemChance(44, Constants.Items.Armor.BodyArmor.PlateMail),
                new ItemChance(25, Constants.Items.Armor.BodyArmor.BronzePlateMail),
                new ItemChance(10, Constants.Items.Armor.BodyArmor.DwarvishMithrilCoat),
                new ItemChance(15, Constants.Items.Armor.BodyArmor.ElvenMithrilCoat),
                new ItemChance(72, Constants.Items.Armor.BodyArmor.Chainmail),
                new ItemChance(20, Constants.Items.Armor.BodyArmor.OrcishChainmail),
                new ItemChance(72, Constants.Items.Armor.BodyArmor.Scalemail),
                new ItemChance(72, Constants.Items.Armor.BodyArmor.StuddedLeather),
                new ItemChance(72, Constants.Items.Armor.BodyArmor.LeatherArmor),
                new ItemChance(0, Constants.Items.Armor.BodyArmor.RingMail)
            );

            // The cloak weights add up to 48.
            CloakTable = new ChanceTable(
                new ItemChance(8, Constants.Items.Armor.Cloak.Orcish),
                new ItemChance(8, Constants.Items.Armor.Cloak.Dwarvish),
                new ItemChance(3, Constants.Items.Armor.Cloak.Robe),
                new ItemChance(8, Constants.Items.Armor.Cloak.Leather),
                new ItemChance(9, Constants.Items.Armor.Cloak.Protection),
                new ItemChance(2, Constants.Items.Armor.Cloak.MagicResistance),
                new ItemChance(10, Constants.Items.Armor.Cloak.Displacement)
            );

            // Leather gloves carry 16 of the 32 total.
            GlovesTable = new ChanceTable(
                new ItemChance(16, Constants.Items.Armor.Gloves.Leather),
                new ItemChance(8, Constants.Items.Armor.Gloves.Power),
                new ItemChance(8, Constants.Items.Armor.Gloves.Dexterity)
            );

            // Shield weights total 15, the smallest of the armor slots.
            ShieldTable = new ChanceTable(
                new ItemChance(4, Constants.Items.Armor.Shields.SmallShield),
                new ItemChance(4, Constants.Items.Armor.Shields.OrcishShield),
                new ItemChance(7, Constants.Items.Armor.Shields.LargeShield)
            );

            // Each armor slot is weighted by its own sub-table's TotalChance, so a slot's share
            // grows with the weights listed in it. The weights in the slot tables add up to 83 for
            // boots, 42 for helms, 402 for body armor, 48 for cloaks, 32 for gloves and 15 for
            // shields, so body armor dominates. The sub-tables must be fully built before this
            // line, because their totals are read here.
            ArmorTable = new ChanceTable(
                new ItemChance(BootTable.TotalChance, BootTable),
                new ItemChance(BodyArmorTable.TotalChance, BodyArmorTable),
                new ItemChance(HelmTable.TotalChance, HelmTable),
                new ItemChance(CloakTable.TotalChance, CloakTable),
                new ItemChance(GlovesTable.TotalChance, GlovesTable),
                new ItemChance(ShieldTable.TotalChance, ShieldTable)
            );

            ToolTable_ForSave_61_Compat = new ChanceTable(
                new ItemChance(5, Constants.Items.Tools.Container)
            );

            // Containers hold 2500 of the 2905 total weight; Brahmastra at 5 is by far the rarest
            // tool.
            ToolTable = new ChanceTable(
                new ItemChance(2500, Constants.Items.Tools.Container),
                new ItemChance(300, Constants.Items.Tools.Bow),
                new ItemChance(100, Constants.Items.Tools.ElvenBow),
                new ItemChance(5, Constants.Items.Tools.Brahmastra)
            );

            //Overly Cumbersome

            var generateWeaponsMelee = new ChanceTable(
                    new ItemChance(12, Constants.Items.Weapons.OrcishDagger),
                    new ItemChance(30, Constants.Items.Weapons.Dagger),
                    new ItemChance(3, Constants.Items.Weapons.SilverDagger),
                    new ItemChance(10, Constants.Items.Weapons.ElvenDagger),
                    new ItemChance(20, Constants.Items.Weapons.Knife),
                    new ItemChance(40, Constants.Items.Weapons.Axe),
                    new ItemChance(10, Constants.Items.Weapons.BattleAxe),
                    new ItemChance(3, Constants.Items.Weapons.OrcishShortSword),
                    new ItemChance(12, Constants.Items.Weapons.Club),
                    new ItemChance(40, Constants.Items.Weapons.Mace),
                    new ItemChance(15, Constants.Items.Weapons.Scimitar),
                    new ItemChance(11, Constants.Items.Weapons.QuarterStaff),
                    new ItemChance(8, Constants.Items.Weapons.ShortSword),
                    new ItemChance(50, Constants.Items.Weapons.LongSword),
                    new ItemChance(15, Constants.Items.Weapons.WarHammer));

            // The melee list with the three arrow types appended. Only this list feeds
            // WeaponTable; the melee-only list feeds the compat weapon table.
            var generateWeaponsAll = new ChanceTable(
                    new ItemChance(12, Constants.Items.Weapons.OrcishDagger),
                    new ItemChance(30, Constants.Items.Weapons.Dagger),
                    new ItemChance(3, Constants.Items.Weapons.SilverDagger),
                    new ItemChance(10, Constants.Items.Weapons.ElvenDagger),
                    new ItemChance(20, Constants.Items.Weapons.Knife),
                    new ItemChance(40, Constants.Items.Weapons.Axe),
                    new ItemChance(10, Constants.Items.Weapons.BattleAxe),
                    new ItemChance(3, Constants.Items.Weapons.OrcishShortSword),
                    new ItemChance(12, Constants.Items.Weapons.Club),
                    new ItemChance(40, Constants.Items.Weapons.Mace),
                    new ItemChance(15, Constants.Items.Weapons.Scimitar),
                    new ItemChance(11, Constants.Items.Weapons.QuarterStaff),
                    new ItemChance(8, Constants.Items.Weapons.ShortSword),
                    new ItemChance(50, Constants.Items.Weapons.LongSword),
                    new ItemChance(15, Constants.Items.Weapons.WarHammer),

                    new ItemChance(45, Constants.Items.Weapons.Arrow),
                    new ItemChance(20, Constants.Items.Weapons.ElvenArrow),
                    new ItemChance(12, Constants.Items.Weapons.SilverArrow));

            // Four named weapons at equal weight; it pairs with the melee-only list in the compat
            // weapon table.
            var generateWeaponsMelee_Tampered = new ChanceTable(
                    new ItemChance(10, Constants.Items.Weapons.Cleaver),
                    new ItemChance(10, Constants.Items.Weapons.Sting),
                    new ItemChance(10, Constants.Items.Weapons.Magicbane),
                    new ItemChance(10, Constants.Items.Weapons.Excalibur));

            // The same four weapons plus Ogresmasher, each at weight 10; this is the variant
            // WeaponTable uses.
            var generateWeaponsAll_Tampered = new ChanceTable(
                    new ItemChance(10, Constants.Items.Weapons.Cleaver),
                    new ItemChance(10, Constants.Items.Weapons.Sting),
                    new ItemChance(10, Constants.Items.Weapons.Magicbane),
                    new ItemChance(10, Constants.Items.Weapons.Ogresmasher),
                    new ItemChance(10, Constants.Items.Weapons.Excalibur));

            // EVIL CRUFT ALERT, NEVER CHANGE THESE.
            WeaponTable_ForSave_61_Compat = new ChanceTable(
                  new ItemChance(1, generateWeaponsMelee_Tampered),
                  new ItemChance(100, generateWeaponsMelee));

            // The _Tampered sub-table has weight 1 against 100 for the ordinary list, so it holds
            // 1 of the 101 total weight.
            WeaponTable = new ChanceTable(
              new ItemChance(1, generateWeaponsAll_Tampered),
              new ItemChance(100, generateWeaponsAll));


            // Food rations carry 380 of the 390 total weight, and Cheese is listed at 0.
            ComestibleTable = new ChanceTable(
                    new ItemChance(380, Constants.Items.Comestibles.FoodRation),
                    new ItemChance(10, Constants.Items.Comestibles.Cherry),
                    new ItemChance(0, Constants.Items.Comestibles.Cheese)
                    );


            // The mix that CreateRandomItemInContainer uses when the world is not tampered. Gold
            // is listed here directly rather than through a sub-table, with 7 of the 76 total
            // weight.
            ItemForContainerTable = new ChanceTable(
                    new ItemChance(15, ComestibleTable),
                    new ItemChance(18, PotionTable),
                    new ItemChance(18, ScrollTable),
                    new ItemChance(12, BookTable),
                    new ItemChance(7, Constants.Items.Gold),
                    new ItemChance(6, WandTable));

            // The weights total 104: armor and weapons 28 each, scrolls 20, potions 16, and tools,
            // wands and books 4 each. CreateRandomItem draws from this mix, and MostlyJunkTable
            // nests it.
            ItemForNormalTable = new ChanceTable(
                    new ItemChance(4, ToolTable),
                    new ItemChance(28, ArmorTable),
                    new ItemChance(28, WeaponTable),
                    new ItemChance(16, PotionTable),
                    new ItemChance(20, ScrollTable),
                    new ItemChance(4, WandTable),
                    new ItemChance(4, BookTable));

            // Nests the whole normal mix at weight 10 against 19 single items at weight 1 each, so
            // the normal mix holds 10 of the 29 total weight. All three static Create methods
            // below switch to this table when the world is tampered.
            MostlyJunkTable = new ChanceTable(
                new ItemChance(10, ItemForNormalTable),
                new ItemChance(1, Constants.Items.Weapons.Club),
                new ItemChance(1, Constants.Items.Weapons.OrcishDagger),
                new ItemChance(1, Constants.Items.Weapons.OrcishShortSword),
                new ItemChance(1, Constants.Items.Weapons.Axe),
                new ItemChance(1, Constants.Items.Weapons.Knife),
                new ItemChance(1, Constants.Items.Armor.BodyArmor.LeatherArmor),
                new ItemChance(1, Constants.Items.Armor.BodyArmor.Chainmail),
                new ItemChance(1, Constants.Items.Armor.BodyArmor.Scalemail),
                new ItemChance(1, Constants.Items.Armor.Boots.BootsOfMolasses),
                new ItemChance(1, Constants.Items.Armor.Boots.LevitationBoots),
                new ItemChance(1, Constants.Items.Armor.Cloak.Dwarvish),
                new ItemChance(1, Constants.Items.Armor.Helm.DunceCap),
                new ItemChance(1, Constants.Items.Scrolls.Light),
                new ItemChance(1, Constants.Items.Scrolls.CreateMonster),
                new ItemChance(1, Constants.Items.Scrolls.Fire),
                new ItemChance(1, Constants.Items.Wands.Light),
                new ItemChance(1, Constants.Items.Wands.CreateMonster),
                new ItemChance(1, Constants.Items.Potions.Blindness),
                new ItemChance(1, Constants.Items.Potions.Sickness));

            // Like ItemForNormalTable but without tools and with scrolls at 16 instead of 20, for
            // a total of 96.
            ItemForDeathDropTable = new ChanceTable(
                    new ItemChance(28, ArmorTable),
                    new ItemChance(28, WeaponTable),
                    new ItemChance(16, PotionTable),
                    new ItemChance(16, ScrollTable),
                    new ItemChance(4, WandTable),
                    new ItemChance(4, BookTable));

            // The death-drop mix plus comestibles at 15, for a total of 111.
            ItemForShopTable = new ChanceTable(
                    new ItemChance(15, ComestibleTable),
                    new ItemChance(28, ArmorTable),
                    new ItemChance(28, WeaponTable),
                    new ItemChance(16, PotionTable),
                    new ItemChance(16, ScrollTable),
                    new ItemChance(4, WandTable),
                    new ItemChance(4, BookTable));

            // Every entry has weight 1 because this table is enumerated rather than drawn from. It
            // reaches the compat book, tool and weapon tables, then lists separately the infos
            // those lack (Blink, Bow, the arrows, ElvenBow, Brahmastra, Ogresmasher). Armor infos
            // are reached both through the slot tables and through ArmorTable; the duplicates take
            // up list positions, but IndexOf always returns the first match.
            AllItemTable = new ChanceTable(
                    new ItemChance(1, PotionTable),
                    new ItemChance(1, ScrollTable),
                    new ItemChance(1, WandTable),
                    new ItemChance(1, BookTable_ForSave_61_Compat),
                    new ItemChance(1, BootTable),
                    new ItemChance(1, HelmTable),
                    new ItemChance(1, BodyArmorTable),
                    new ItemChance(1, CloakTable),
                    new ItemChance(1, GlovesTable),
                    new ItemChance(1, ShieldTable),
                    new ItemChance(1, ArmorTable),
                    new ItemChance(1, ToolTable_ForSave_61_Compat),
                    new ItemChance(1, WeaponTable_ForSave_61_Compat),
                    new ItemChance(1, ComestibleTable),
                    new ItemChance(1, Constants.Items.Gold),
                    new ItemChance(1, Constants.Items.Comestibles.Corpse),

                    new ItemChance(1, Constants.Items.Weapons.UnicornHorn),
                    new ItemChance(1, Constants.Items.Books.Blink),
                    new ItemChance(1, Constants.Items.Armor.BodyArmor.GreenDragonScales),
                    new ItemChance(1, Constants.Items.Tools.Bow),

                    new ItemChance(1, Constants.Items.Weapons.Arrow),
                    new ItemChance(1, Constants.Items.Weapons.ElvenArrow),
                    new ItemChance(1, Constants.Items.Weapons.SilverArrow),
                    new ItemChance(1, Constants.Items.Tools.ElvenBow),
                    new ItemChance(1, Constants.Items.Tools.Brahmastra),
                    new ItemChance(1, Constants.Items.Weapons.Ogresmasher)
                );

            // ToList materialises the enumeration once, so the index lookups read a fixed list.
            // This line must run after every table it reaches has been built.
            AllItemsIndexTable = AllItemTable.CollectAllInfos_Expensive().ToList();
        }

        /// <summary>
        /// Draws an ItemInfo from the given table, and the level's ItemLookup then constructs and
        /// registers the item and returns its ItemId. That id is then resolved back to the Item
        /// through the same level.
        /// </summary>
        public static Item CreateItem(Level level, ChanceTable table, Item.ItemGenerationType type)
        {
            var info = table.GetRandomInfo();

            return level.ItemLookup.CreateItem(info, level, type).GetItem(level);
        }


        public static ItemGenerator Instance
        {
            get
            {
                return ItemGeneratorNested.instance;
            }
        }

        /// <summary>
        /// IndexOf compares entries with ItemInfo's Equals and returns the first match. The
        /// assertion catches an info that AllItemTable never reaches.
        /// </summary>
        public int InfoToIndex(ItemInfo info)
        {
            var ind = AllItemsIndexTable.IndexOf(info);
            Util.Assert(ind != -1);
            return ind;

        }

        /// <summary>
        /// The assertion catches the -1 not-found marker; any other out-of-range index makes the
        /// List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public ItemInfo IndexToInfo(int index)
        {
            Util.Assert(index != -1);
            return AllItemsIndexTable[index];
        }

        /// <summary>
        /// Returns the list itself, in index order, typed as IEnumerable.
        /// </summary>
        public IEnumerable<ItemInfo> AllItemsEnum()
        {
            return AllItemsIndexTable;
        }

        /// <summary>
        /// Backing cache for AllPotions: the property fills it on first read and returns the stored
        /// object after that.
        /// </summary>
        public IEnumerable<ItemInfo> _allPotions;
        public IEnumerable<ItemInfo> AllPotions
        {
            get { return _allPotions = _allPotions ?? PotionTable.CollectAllInfos_Expensive(); }
        }

        /// <summary>
        /// Backing cache for AllScrolls, filled the same way on first read.
        /// </summary>
        public IEnumerable<ItemInfo> _allScrolls;
        public IEnumerable<ItemInfo> AllScrolls
        {
            get { return _allScrolls = _allScrolls ?? ScrollTable.CollectAllInfos_Expensive(); }
        }

        /// <summary>
        /// Backing cache for AllWands, filled on first read.
        /// </summary>
        public IEnumerable<ItemInfo> _allWands;
        public IEnumerable<ItemInfo> AllWands
        {
            get { return _allWands = _allWands ?? WandTable.CollectAllInfos_Expensive(); }
        }

        /// <summary>
        /// Unlike the static methods below, this one does not check IsTampered; it always draws
        /// from ArmorTable.
        /// </summary>
        public Item CreateRandomArmor(Level level, Item.ItemGenerationType type)
        {
            return CreateItem(level, ArmorTable, type);
        }

        public Item CreateRandomWeapon(Level level, Item.ItemGenerationType type)
        {
            return CreateItem(level, WeaponTable, type);
        }

        /// <summary>
        /// The cast assumes ComestibleTable only yields Comestible items; any other item type would
        /// throw InvalidCastException here, and the same holds for the potion, scroll, wand and
        /// book casts below.
        /// </summary>
        public Comestible CreateRandomFood(Level level, Item.ItemGenerationType type)
        {
            return (Comestible)CreateItem(level, ComestibleTable, type);
        }

        public Potion CreateRandomPotion(Level level, Item.ItemGenerationType type)
        {
            return (Potion)CreateItem(level, PotionTable, type);
        }

        public Scroll CreateRandomScroll(Level level, Item.ItemGenerationType type)
        {
            return (Scroll)CreateItem(level, ScrollTable, type);
        }

        public Wand CreateRandomWand(Level level, Item.ItemGenerationType type)
        {
            return (Wand)CreateItem(level, WandTable, type);
        }

        public Book CreateRandomSpellBook(Level level, Item.ItemGenerationType type)
        {
            return (Book)CreateItem(level, BookTable, type);
        }

        /// <summary>
        /// A tampered world replaces the container mix with MostlyJunkTable. These static methods
        /// reach the tables through Instance.
        /// </summary>
        public static Item CreateRandomItemInContainer(Level level, Item.ItemGenerationType type)
        {
            return CreateItem(level, level.World.IsTampered ? Instance.MostlyJunkTable : Instance.ItemForContainerTable, type);
        }

        public static Item CreateRandomItem(Level level, Item.ItemGenerationType type)
        {
            return CreateItem(level, level.World.IsTampered ? Instance.MostlyJunkTable : Instance.ItemForNormalTable, type);
        }

        /// <summary>
        /// Death drops use their own mix, which has no tools, unless the world is tampered.
        /// </summary>
        public static Item CreateRandomDeathDrop(Level level, Item.ItemGenerationType type)
        {
            return CreateItem(level, level.World.IsTampered ? Instance.MostlyJunkTable : Instance.ItemForDeathDropTable, type);
        }
    }
}
