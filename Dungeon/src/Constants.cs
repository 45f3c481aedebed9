/*
 * Builds the game's fixed configuration: numeric limits, save and score file names, a version
 * string, an experience table, and one descriptor object for every monster kind and item kind,
 * each created once in a static field initialiser. Monster descriptors are registered through two
 * helpers into MonsterChanceTable, with player classes also entering PlayerClassTable, and C# runs
 * these initialisers top to bottom. Each descriptor carries a factory delegate that turns an
 * (info, id, level) triple into a new monster or item object. Fields that hand another field to a
 * constructor, such as Attacks_Unicorn or an artifact's base item, depend on that top-to-bottom
 * order.
 */
namespace Dungeon
{
    using System;
    using System.Collections.Generic;
    using Dungeon.Attacks;
    using Dungeon.Monsters;
    using Dungeon.Monsters.Spells;
    using Dungeon.Items;
    using Dungeon.Items.Equipment.Weapons;
    using Dungeon.Items.Armor;
    using Dungeon.Items.Tools;
    using Dungeon.Items.Equipment;
    using Dungeon.Items.Comestibles;
    using Dungeon.Items.Potions;
    using Dungeon.Items.Wands;
    using Dungeon.Items.Scrolls;
    using static Skills;
    using static Util;
    using Affects;
    using Platform;

    /// <summary>
    /// Serves only as a container of static members. Its nested classes Monsters, Items and Mogade
    /// are separate types and are initialised separately, each the first time one of its own static
    /// fields is touched. Reading Constants.Version or ExperienceChart therefore builds no monster
    /// or item descriptor, and touching Constants.Items.Potions builds the potions without building
    /// the weapons or armor. The const fields need no initialisation at all, since their values are
    /// written into the code that uses them.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// These are const, so each value is copied into every assembly that uses it at compile
        /// time. An assembly built against an older value keeps that value until it is rebuilt.
        /// MAX_DUNGEON_LEVEL (30) is also used as a number in monster entries: Iguana and Giant Bat
        /// take it twice, and Lord Solsavex's fifth argument is 30.
        /// </summary>
        public const int MAX_DUNGEON_LEVEL = 30;
        /// <summary>
        /// The value 10 is also passed as a plain number in many monster entries, not only as a
        /// level cap. It is the first argument of Giant Mummy, the fifth of Golden Naga and Frost
        /// Giant, and the NutritionInfo amount of Grid Bug, Floating Eye, Giant Ant, Fire Ant, Imp
        /// and Giant Beetle. It is also the fifth BreathingEnemyExtraInfo argument of every
        /// breathing entry except Guardian Naga, which passes 20. Changing this constant changes
        /// all of those values together with the cap.
        /// </summary>
        public const int MAX_TRIAL_DUNGEON_LEVEL = 10;
        /// <summary>
        /// The value 14 also appears as a plain number: it is the ninth MonsterInfo argument of
        /// Black Naga and of Giant Mummy. Raising or lowering this limit changes those two monster
        /// entries as well.
        /// </summary>
        public const int MAX_PLAYER_LEVEL = 14;
        public const int MAX_TRIAL_PLAYER_LEVEL = 5;
        /// <summary>
        /// Most entries pass this as their ninth MonsterInfo argument, but the value 12 is also
        /// used in other positions. It is the first argument of Rock Troll and Queen Bee, the fifth
        /// of The Rat King, Shopkeeper and Guardian Naga, and the NutritionInfo amount of Pack Rat.
        /// A change here moves every one of those numbers, not only the ninth-argument uses.
        /// </summary>
        public const int MOVE_SPEED_NORMAL = 12;
        /// <summary>
        /// Only SaveDir is read in this class, by LevelDataFile and WorldDataFile below.
        /// ScoresFile, ScoresFile_UnEnc and SaveDir_UnEnc are names kept apart from it, so data
        /// stored under an _UnEnc name is never reached through those two helpers.
        /// </summary>
        public const string ScoresFile = "ScoreBoard1_82";
        public const string ScoresFile_UnEnc = "ScoreBoard1_11";
        public const string SaveDir_UnEnc = "Save_1_61";
        public const string SaveDir = "Save_1_82";
        /// <summary>
        /// Version concatenates these two numbers with a dot, so the current values give "1.104".
        /// VerMinor is a whole number and prints as written: 104 gives "1.104" rather than
        /// "1.1.04", and raising it to 105 gives "1.105".
        /// </summary>
        public const int VerMajor = 1;
        public const int VerMinor = 104;
        /// <summary>
        /// Both sides are 29. Treated as a grid, 29 × 29 gives 841 cells per level.
        /// </summary>
        public const int LEVEL_X_SIZE = 29;
        public const int LEVEL_Y_SIZE = 29;
        /// <summary>
        /// The two values, 1 and 2, sit in separate bits. OR-ing them gives 3, and either can still
        /// be tested with &amp; on that result.
        /// </summary>
        public const int FirstRun_TrialCheck = 1;
        public const int FirstRun_EncStorage = 2;

        /// <summary>
        /// Combines SaveDir, the platform's directory separator and the level's ID into one path,
        /// so every level file lives directly inside the save directory.
        /// </summary>
        public static string LevelDataFile(LevelId levelId)
        {
            // The format string places {2}, the separator, before {1}, the ID, even though the
            // separator is the third argument. With a separator of "/" and an ID of 7, the result
            // is "Save_1_82/Level7.dat". Platform.Platform.Instance is written twice over because
            // the first Platform is the imported namespace and the second is the class inside it.
            return string.Format("{0}{2}Level{1}.dat", SaveDir, levelId.ID, Platform.Platform.Instance.DirectorySeperator());
        }

        /// <summary>
        /// Builds the world file path in the same directory as the level files, keyed by a version
        /// string instead of a level ID.
        /// </summary>
        public static string WorldDataFile(string worldSaveVersion)
        {
            // worldSaveVersion is inserted as given. With a separator of "/" and an argument of
            // "3", the result is "Save_1_82/World3.dat". string.Format writes a null argument as
            // an empty string, so a null version yields "Save_1_82/World.dat" rather than an
            // exception.
            return string.Format("{0}{2}World{1}.dat", SaveDir, worldSaveVersion, Platform.Platform.Instance.DirectorySeperator());
        }

        /// <summary>
        /// Holds 30 ascending entries starting at 0. From index 1 to 9 the values double from 20 to
        /// 5120. At index 10 the sequence restarts at 10000 and doubles up to 2560000 at index 18.
        /// It then steps to 5100000 and 10000000, and from index 20 rises by 10000000 per entry to
        /// 100000000, which still fits in an int. readonly fixes only the array reference, so an
        /// element can still be assigned, and every reader then sees the new value.
        /// </summary>
        public static readonly int[] ExperienceChart = new int[] { 0, 20, 40, 80, 160, 320, 640, 1280, 2560, 5120, 10000, 20000, 40000, 80000, 
            160000, 320000, 640000, 1280000, 2560000, 5100000, 10000000, 20000000, 30000000, 40000000, 50000000, 60000000, 70000000, 
            80000000, 90000000, 100000000 };

        /// <summary>
        /// Set once, when Constants is initialised, by string concatenation: 1 + "." + 104 gives
        /// "1.104". Unlike the other fields above it is neither const nor readonly. Any code may
        /// assign it, and the new text then stays for the rest of the run.
        /// </summary>
        public static string Version = VerMajor + "." + VerMinor;

        /// <summary>
        /// The static initialisers here run in textual order when a static field of Monsters is
        /// first used. Because the runtime finishes all of them before returning that field, a read
        /// of MonsterChanceTable returns the fully populated list. The two lists must therefore
        /// stay above the first registered entry, and a new entry takes its table position from
        /// where it is written.
        /// </summary>
        public static class Monsters
        {
            #region Tables
            /// <summary>
            /// Receives every MonsterInfo declared below, in source order. That includes the player
            /// classes and the entries marked GenerationRarity.NotGenerated, because MonsterInfoAdd
            /// adds without checking anything; any selection by rarity has to happen in the code
            /// that reads the list. Each field registers itself once, so no entry appears twice.
            /// Priest and Ranger sit between Guardian Naga and Frost Giant rather than next to the
            /// other classes.
            /// </summary>
            public static List<MonsterInfo> MonsterChanceTable = new List<MonsterInfo>();
            /// <summary>
            /// Ends up holding five entries in this order: Fighter, Mage, Paladin (the Knight
            /// field), Priest, Ranger. Priest and Ranger come last because they are declared after
            /// the monster entries, so code that picks a class by index depends on that declaration
            /// order.
            /// </summary>
            public static List<MonsterInfo> PlayerClassTable = new List<MonsterInfo>();
            #endregion
            #region Helper Functions
            /// <summary>
            /// Appends the descriptor and returns that same object, so one field initialiser both
            /// registers and stores it in a single expression. This relies on MonsterChanceTable
            /// already existing. If the list were declared below the first entry, it would still be
            /// null here, and the Add would throw during type initialisation, surfacing as a
            /// TypeInitializationException when Monsters is first used.
            /// </summary>
            static MonsterInfo MonsterInfoAdd(MonsterInfo info)
            {
                MonsterChanceTable.Add(info);
                return info;
            }
            /// <summary>
            /// Adds to PlayerClassTable first and then hands the same object to MonsterInfoAdd. As
            /// a result each player class sits in both lists, and the field receives the very
            /// object stored in both.
            /// </summary>
            static MonsterInfo PlayerInfoAdd(MonsterInfo info)
            {
                PlayerClassTable.Add(info);
                return MonsterInfoAdd(info);
            }
            /// <summary>
            /// Shared factory for entries that need no class of their own. Wrapped in a MonCon, it
            /// builds a plain Enemy from the descriptor, id and level on every call. Its declared
            /// return type is Monster, so it fits the same MonCon slot as the lambdas that build
            /// Gnome, Ogre or Dragon objects.
            /// </summary>
            static Monster EnemyCon(MonsterInfo info, MonsterId id, Level level)
            {
                return new Enemy(info, id, level);
            }
            /// <summary>
            /// Same shape as EnemyCon but builds a HidingEnemy. Only Cave Spider, Garter Snake,
            /// Snake and Scorpion pass it.
            /// </summary>
            static Monster HidingEnemyCon(MonsterInfo info, MonsterId id, Level level)
            {
                return new HidingEnemy(info, id, level);
            }
            #endregion
            #region Monsters
            /// <summary>
            /// Built once and passed to the Black, Gray and White Unicorn entries below. It must
            /// stay above them, because a static field read before its own initialiser has run
            /// still holds null. Moved lower, this line would hand null to those three MonsterInfo
            /// constructors.
            /// </summary>
            static readonly Dungeon.Attacks.Attack[] Attacks_Unicorn = 
                        {Dungeon.Attacks.Attack.HeadButtAttack(DmgFunc.D12), Dungeon.Attacks.Attack.KickAttack(DmgFunc.D6)};
            /// <summary>
            /// Player class entry, registered through PlayerInfoAdd. The last argument writes
            /// Dungeon.Monsters.Fighter in full for two reasons. Inside Constants the name Monsters
            /// means Constants.Monsters, and a bare Fighter in an expression means this very field,
            /// which is still null while its initialiser runs. The lambda can write new
            /// Fighter(...) because only types are looked up after new.
            /// </summary>
            public static readonly MonsterInfo Fighter = 
                PlayerInfoAdd(new MonsterInfo(0, GenerationRarity.NotGenerated, "Fighter", ETile.Fighter,
                     1, 0, MonsterSize.Medium, MAX_TRIAL_DUNGEON_LEVEL, MOVE_SPEED_NORMAL, 1200,
                    new NutritionInfo(1200, ComestibleFlags.None),
                    MonsterFlags.UsesWeapons | MonsterFlags.Human, Resistance.None, Groups.None, 
                    Attack.WeaponAttack(DmgFunc.D4), new MonCon((info,id,level) => new Fighter(info,id, level)), 0, "Standard Tank/Melee fighter", Dungeon.Monsters.Fighter.ExtraInfo));
            /// <summary>
            /// Passes the same numbers, flags, nutrition and weapon attack as Fighter. It differs
            /// in name, tile, description, factory and the Dungeon.Monsters.Mage.ExtraInfo value,
            /// which is written in full for the same reason as Fighter's.
            /// </summary>
            public static readonly MonsterInfo Mage = 
                PlayerInfoAdd(new MonsterInfo(0, GenerationRarity.NotGenerated, "Mage", ETile.Mage,
                    1, 0, MonsterSize.Medium, MAX_TRIAL_DUNGEON_LEVEL, MOVE_SPEED_NORMAL, 1200,
                    new NutritionInfo(1200, ComestibleFlags.None),
                    MonsterFlags.UsesWeapons | MonsterFlags.Human, Resistance.None, Groups.None,
                    Attack.WeaponAttack(DmgFunc.D4), new MonCon((info,id,level) => new Mage(info,id,level)), 0, "Specializes in Spellcasting.", Dungeon.Monsters.Mage.ExtraInfo));
            /// <summary>
            /// The field is named Knight and its factory builds a Knight object, while the display
            /// name and the tile are Paladin. A lookup by displayed text has to use "Paladin", and
            /// one by field has to use Knight.
            /// </summary>
            public static readonly MonsterInfo Knight = 
                 PlayerInfoAdd(new MonsterInfo(0, GenerationRarity.NotGenerated, "Paladin", ETile.Paladin,
                     1, 0, MonsterSize.Medium, MAX_TRIAL_DUNGEON_LEVEL, MOVE_SPEED_NORMAL, 1200,
                    new NutritionInfo(1200, ComestibleFlags.None),
                     MonsterFlags.UsesWeapons | MonsterFlags.Human, Resistance.None, Groups.None,
                     Attack.WeaponAttack(DmgFunc.D4), new MonCon((info, id, level) => new Knight(info, id, level)), 
                    0, "Hybrid Melee, Spellcaster.", Dungeon.Monsters.Knight.ExtraInfo));
            /// <summary>
            /// The NutritionInfo amount is written as MAX_TRIAL_DUNGEON_LEVEL, so it is 10 and
            /// moves with that constant. The attack is built inline as a Melee with
            /// DamageType.Shock and DmgFunc.One, and the same ESoundSet value is given for both of
            /// its sound arguments.
            /// </summary>
            public static readonly MonsterInfo GridBug = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.Uncommon, "GridBug", ETile.GridBug,
                     0, 4, MonsterSize.Tiny, 9, MOVE_SPEED_NORMAL, 15,
                     new NutritionInfo(MAX_TRIAL_DUNGEON_LEVEL, ComestibleFlags.None),
                    MonsterFlags.NeverCorpse | MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Hostile, Resistance.Poison | Resistance.Shock,
                    Groups.Small,
                     new Melee(DamageType.Shock, DmgFunc.One, ESoundSet.ElectricAttack, ESoundSet.ElectricAttack), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// MAX_DUNGEON_LEVEL / 4 uses integer division: 30 / 4 = 7 with the remainder dropped,
            /// so this argument is 7. Raising MAX_DUNGEON_LEVEL to 40 would make it 10, and to 31
            /// would still give 7.
            /// </summary>
            public static readonly MonsterInfo Jackal = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.Uncommon, "Jackal", ETile.Jackal, 0,
                    1, MonsterSize.Small, MAX_DUNGEON_LEVEL / 4, MOVE_SPEED_NORMAL, 300, new NutritionInfo(250, ComestibleFlags.None),
                    MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.NoHands, Resistance.None, Groups.Small,
                    Attack.DogAttack(DmgFunc.D2), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// NutritionInfo takes any number of food effects after its flags; Kobold Zombie passes
            /// one, Monster.FoodEffects.Poisonous. Across the table the count runs from none, as in
            /// Jackal, to three, as in Gray Ooze and Brown Pudding. The ninth argument here is 6,
            /// where many entries pass MOVE_SPEED_NORMAL.
            /// </summary>
            public static readonly MonsterInfo KoboldZombie = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.Rare,
                    "Kobold Zombie", ETile.KoboldZombie, 0, 1, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 6, 400,
                    new NutritionInfo(50, ComestibleFlags.None, Monster.FoodEffects.Poisonous),
                    MonsterFlags.Infra | MonsterFlags.Hostile | MonsterFlags.NoBreath | MonsterFlags.Mindless | MonsterFlags.Undead,
                    Resistance.None, Groups.None, Attack.UndeadAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// The tenth argument is MAX_TRIAL_DUNGEON_LEVEL, so 10, in a position many entries
            /// fill with a literal such as 300 or 400. Its NutritionInfo combines Yummy and NoRot
            /// with | and adds Monster.FoodEffects.GainEnergy as an effect.
            /// </summary>
            public static readonly MonsterInfo Newt = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.VeryCommon, "Newt", ETile.Newt,
                    0, 1, MonsterSize.Tiny, 8, 6, MAX_TRIAL_DUNGEON_LEVEL, new NutritionInfo(20, ComestibleFlags.Yummy | ComestibleFlags.NoRot, 
                    Monster.FoodEffects.GainEnergy), MonsterFlags.Animal | MonsterFlags.CanSwim | MonsterFlags.NoHands,
                    Resistance.None, Groups.None, Attack.BiteAttack(DmgFunc.D2), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo SewerRat = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.VeryRare, "Sewer Rat", ETile.SewerRat,
                    0, 4, MonsterSize.Tiny, 7, MOVE_SPEED_NORMAL, 20, new NutritionInfo(12, ComestibleFlags.None), 
                    MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.NoHands,
                    Resistance.None, Groups.Small, Attack.RatAttack(DmgFunc.D3), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// Takes the same numbers, flags, nutrition, group and attack as Sewer Rat. It differs
            /// only in name, tile and GenerationRarity.NotGenerated, and the last of these still
            /// leaves it in MonsterChanceTable.
            /// </summary>
            public static readonly MonsterInfo BlackRat = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.NotGenerated, "Black Rat", ETile.BlackRat,
                    0, 4, MonsterSize.Tiny, 7, MOVE_SPEED_NORMAL, 20, new NutritionInfo(12, ComestibleFlags.None), 
                    MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.NoHands,
                    Resistance.None, Groups.Small, Attack.RatAttack(DmgFunc.D3), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Fox = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.VeryRare, "Fox", ETile.Fox, 0,
                    4, MonsterSize.Small, 7, 15, 300, new NutritionInfo(250, ComestibleFlags.None), 
                    MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.NoHands,
                    Resistance.None, Groups.Small, Attack.DogAttack(DmgFunc.D3), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// Passes null just before its attack, one argument more than entries such as Jackal.
            /// The call therefore binds to a MonsterInfo constructor that takes that extra
            /// parameter. Acid Blob, Gas Spore, Floating Eye and Blue Jelly use the same form, each
            /// with null in the same place.
            /// </summary>
            public static readonly MonsterInfo Lichen = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.Common, "Lichen", ETile.Lichen,
                0, 4, MonsterSize.Small, 9, 1, 29, new NutritionInfo(200, ComestibleFlags.Yummy | ComestibleFlags.NoRot), 
                    MonsterFlags.Hostile | MonsterFlags.NoBreath | MonsterFlags.Mindless | MonsterFlags.NoEyes | MonsterFlags.NoLimbs |
                    MonsterFlags.NoHead | MonsterFlags.NotMF, Resistance.None, Groups.None, null,
                    new Melee(DamageType.Sticky, DmgFunc.One), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Goblin = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.Rare, "Goblin", ETile.Goblin, 0,
                6, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 9, 400, new NutritionInfo(100, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Infra | MonsterFlags.Orc, Resistance.None, Groups.None, 
                Attack.WeaponAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Kobold = MonsterInfoAdd(new MonsterInfo(1, GenerationRarity.VeryRare, "Kobold", ETile.Kobold, 0,
                6, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 6, 400, new NutritionInfo(100, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Infra | MonsterFlags.Hostile, Resistance.Poison,
                Groups.None, Attack.WeaponAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Bat = MonsterInfoAdd(new MonsterInfo(2, GenerationRarity.VeryRare, "Bat", ETile.Bat, 0, 
                6, MonsterSize.Tiny, 8, 22, 20, new NutritionInfo(20, ComestibleFlags.None), 
                MonsterFlags.Wanders | MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.CanFly | MonsterFlags.NoHands,
                Resistance.None, Groups.Small, Attack.BiteAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Coyote = MonsterInfoAdd(new MonsterInfo(2, GenerationRarity.VeryRare, "Coyote", ETile.Coyote, 
                1, 11, MonsterSize.Small, 7, MOVE_SPEED_NORMAL, 300, new NutritionInfo(250, ComestibleFlags.None),
                MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.NoHands, Resistance.None, Groups.Small,
                Attack.DogAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Gecko = MonsterInfoAdd(new MonsterInfo(2, GenerationRarity.Common, "Gecko", ETile.Gecko,
                1, 8, MonsterSize.Tiny, 8, 6, MAX_TRIAL_DUNGEON_LEVEL, new NutritionInfo(20, ComestibleFlags.Yummy),
                MonsterFlags.Animal | MonsterFlags.Hostile | MonsterFlags.NoHands, Resistance.None,
                Groups.None, Attack.BiteAttack(DmgFunc.D3), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// new[] takes its element type from one of the listed elements. Adding an attack that
            /// converts to neither element's type would stop this line compiling, whereas Raven
            /// spells out new Attack[] and only needs each element to convert to Attack. The
            /// NutritionInfo amount is MOVE_SPEED_NORMAL, so 12, tied to that constant.
            /// </summary>
            public static readonly MonsterInfo PackRat = MonsterInfoAdd(new MonsterInfo(2, GenerationRarity.NotGenerated, "Pack Rat", 
                ETile.PackRat, 0, 4, MonsterSize.Tiny, 7, MOVE_SPEED_NORMAL, 20, new NutritionInfo(MOVE_SPEED_NORMAL, ComestibleFlags.None),
                MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.NoHands,
                Resistance.None, Groups.None, new[]{Attack.RatAttack(DmgFunc.D3), 
                                       new Stealing(Stealing.StealingType.Items)}, new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo GiantRat = MonsterInfoAdd(new MonsterInfo(2, GenerationRarity.QuiteRare, "Giant Rat",
                ETile.GiantRat, 1, 8, MonsterSize.Tiny, 7, MAX_TRIAL_DUNGEON_LEVEL, 30, new NutritionInfo(30, ComestibleFlags.None), 
                MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.NoHands, Resistance.None, Groups.Small,
                Attack.RatAttack(DmgFunc.D3), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo GnomeZombie = MonsterInfoAdd(new MonsterInfo(2, GenerationRarity.Rare, "Gnome Zombie",
                ETile.GnomeZombie, 1, 8, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 6, 650, new NutritionInfo(50, ComestibleFlags.None,
                Monster.FoodEffects.Poisonous), MonsterFlags.Infra | MonsterFlags.Hostile | MonsterFlags.Gnome | MonsterFlags.NoBreath | 
                MonsterFlags.Mindless | MonsterFlags.Undead | MonsterFlags.FollowStairs, Resistance.None, Groups.None, 
                Attack.UndeadAttack(DmgFunc.D5), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// Uses the null-before-attack form described at Lichen. Its factory builds an AcidBlob
            /// object rather than a plain Enemy, and its Melee attack pairs DamageType.Acid with
            /// DmgFunc.Zero.
            /// </summary>
            public static readonly MonsterInfo AcidBlob = MonsterInfoAdd(new MonsterInfo(3, GenerationRarity.Uncommon, "Acid Blob",
                ETile.AcidBlob, 1, 9, MonsterSize.Tiny, 8, 3, 30, new NutritionInfo(10, ComestibleFlags.None, 
                Monster.FoodEffects.BurningAcidic), MonsterFlags.Wanders | MonsterFlags.Hostile | MonsterFlags.NoBreath | MonsterFlags.Mindless |
                MonsterFlags.NoEyes | MonsterFlags.NoLimbs | MonsterFlags.NoHead | MonsterFlags.NotMF, Resistance.Poison | Resistance.Sleep | 
                Resistance.Acid | Resistance.Petrification, Groups.None, null, 
                new Melee(DamageType.Acid, DmgFunc.Zero), new MonCon((info, id, level) => new AcidBlob(info, id, level)), 0, 
                                            "Acid blob's may corrode your weapon when attacked.", null));
            /// <summary>
            /// MAX_TRIAL_DUNGEON_LEVEL fills both the eighth and the tenth arguments, so both are
            /// 10. The factory passes ETile.GasSporeExposion and true to ExplodingEnemy in addition
            /// to info, id and level. The attack is an ExplodingEnemy.ExplodeAttack with D6x4 and
            /// MagicResLevel.Unblockable; Yellow Light uses the same attack type with DmgFunc.Zero.
            /// </summary>
            public static readonly MonsterInfo GasSpore = MonsterInfoAdd(new MonsterInfo(2, GenerationRarity.Common, "Gas Spore", 
                ETile.GasSpore, 1, 12, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 1, MAX_TRIAL_DUNGEON_LEVEL, new NutritionInfo(10, ComestibleFlags.None),
                MonsterFlags.NeverCorpse | MonsterFlags.CanFly | MonsterFlags.Hostile | MonsterFlags.NoBreath | MonsterFlags.Mindless | 
                MonsterFlags.NoLimbs | MonsterFlags.NoHead | MonsterFlags.NotMF, Resistance.None, Groups.None, null, 
                new ExplodingEnemy.ExplodeAttack(DamageType.Physical, DmgFunc.D6x4, MagicResLevel.Unblockable), 
                new MonCon((info,id,level) => new ExplodingEnemy(info, ETile.GasSporeExposion, id, level, true)), 0,
                "Careful, these things have a habit of exploding.", null));
            public static readonly MonsterInfo Hobbit = MonsterInfoAdd(new MonsterInfo(2, GenerationRarity.QuiteRare, "Hobbit", ETile.Hobbit,
                1, 23, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 9, 500, new NutritionInfo(200, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Infra, Resistance.None, Groups.None,
                Attack.WeaponAttack(DmgFunc.D6), new MonCon((info, id, level) => new Hobbit(info, id, level)), 0, "", null));
            public static readonly MonsterInfo LargeKobold = MonsterInfoAdd(new MonsterInfo(2, GenerationRarity.VeryRare, "Large Kobold",
                ETile.LargeKobold, 1, 13, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 6, 450, new NutritionInfo(150, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Infra | MonsterFlags.Hostile, Resistance.Poison, Groups.None,
                Attack.WeaponAttack(DmgFunc.D6), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo CaveSpider = MonsterInfoAdd(new MonsterInfo(3, GenerationRarity.Rare, "Cave Spider", 
                ETile.CaveSpider, 1, 8, MonsterSize.Tiny, 3, MOVE_SPEED_NORMAL, 50, new NutritionInfo(50, ComestibleFlags.None),
                MonsterFlags.Spider, Resistance.None, Groups.Small, Attack.BiteAttack(DmgFunc.D2), new MonCon(HidingEnemyCon), 
                0, "", null));
            public static readonly MonsterInfo GarterSnake = MonsterInfoAdd(new MonsterInfo(3, GenerationRarity.VeryRare, "Garter Snake",
                ETile.GarterSnake, 1, 8, MonsterSize.Tiny, 8, 8, 50, new NutritionInfo(60, ComestibleFlags.None), MonsterFlags.None, Resistance.None,
                Groups.Large, Attack.BiteAttack(DmgFunc.D2), new MonCon(HidingEnemyCon), 0, "", null));
            /// <summary>
            /// One of the entries with its own factory, building a Gnome object. The number passed
            /// after the factory is 4 here, where most entries pass 0.
            /// </summary>
            public static readonly MonsterInfo Gnome = MonsterInfoAdd(new MonsterInfo(3, GenerationRarity.VeryRare, "Gnome", ETile.Gnome,
                1, 13, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 6, 650, new NutritionInfo(100, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Infra |  MonsterFlags.Gnome | MonsterFlags.OutOfDepth,
                Resistance.None, Groups.Small, Attack.WeaponAttack(DmgFunc.D6), new MonCon((info, id, level) => new Gnome(info, id, level)), 4, "", null));
            /// <summary>
            /// NotGenerated, so it enters MonsterChanceTable like the rest. The number after its
            /// KeystoneKop factory is MAX_TRIAL_DUNGEON_LEVEL, which is 10.
            /// </summary>
            public static readonly MonsterInfo KeystoneKop = MonsterInfoAdd(new MonsterInfo(3, GenerationRarity.NotGenerated, "Keystone Kop", 
                ETile.KeystoneKop, 1, 13, MonsterSize.Medium, MAX_TRIAL_DUNGEON_LEVEL, 6, 1450, new NutritionInfo(200, ComestibleFlags.None),
                MonsterFlags.UsesWeapons | MonsterFlags.Wanders | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.Human, Resistance.None, 
                Groups.Large, Attack.WeaponAttack(DmgFunc.D6), new MonCon((info, id, level) => new KeystoneKop(info, id, level)), MAX_TRIAL_DUNGEON_LEVEL, "", null));
            /// <summary>
            /// MAX_TRIAL_DUNGEON_LEVEL fills three slots here: the tenth argument, the
            /// NutritionInfo amount and the number after the factory, all 10. The attack is a
            /// MeleeGaze wrapping a new Slowing object, passed in the null-before-attack form.
            /// </summary>
            public static readonly MonsterInfo FloatingEye = MonsterInfoAdd(new MonsterInfo(3, GenerationRarity.VeryCommon, 
                 "Floating Eye", ETile.FloatingEye, 2, 17, MonsterSize.Small, 9, 1, MAX_TRIAL_DUNGEON_LEVEL, new NutritionInfo(MAX_TRIAL_DUNGEON_LEVEL, 
                 ComestibleFlags.None, Monster.FoodEffects.GainTelepathy), MonsterFlags.None, Resistance.None,
                 Groups.None, null, new MeleeGaze(new Slowing()), new MonCon(EnemyCon), MAX_TRIAL_DUNGEON_LEVEL, 
                 "The floating eye's gaze may temporarily slow you.", null));
            public static readonly MonsterInfo Iguana = MonsterInfoAdd(new MonsterInfo(3, GenerationRarity.Common, "Iguana", ETile.Iguana, 
                2, 17, MonsterSize.Tiny, 7, 6, MAX_DUNGEON_LEVEL, new NutritionInfo(MAX_DUNGEON_LEVEL, ComestibleFlags.None), MonsterFlags.None,
                Resistance.None, Groups.None, Attack.BiteAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo GiantBat = MonsterInfoAdd(new MonsterInfo(3, GenerationRarity.Rare, "Giant Bat", ETile.GiantBat, 
                2, 22, MonsterSize.Small, 7, 22, MAX_DUNGEON_LEVEL, new NutritionInfo(MAX_DUNGEON_LEVEL, ComestibleFlags.None), MonsterFlags.Wanders,
                Resistance.None, Groups.None, Attack.BiteAttack(DmgFunc.D6), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// The display name is "Rabbit Rat" while the field and the tile are RabidRat. The
            /// tenth argument is MAX_DUNGEON_LEVEL, so 30. The description contains \n\n, two
            /// newline characters, which appear wherever the text is shown.
            /// </summary>
            public static readonly MonsterInfo RabidRat = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.Rare, "Rabbit Rat",
                ETile.RabidRat, 2, 17, MonsterSize.Tiny, 6, MOVE_SPEED_NORMAL, MAX_DUNGEON_LEVEL, new NutritionInfo(12, ComestibleFlags.None, 
                Monster.FoodEffects.Poisonous), 
                MonsterFlags.None, Resistance.Poison, Groups.None, new Melee(DamageType.Poison_Constitution, DmgFunc.D4x2, ESoundSet.RatAttack, ESoundSet.RatAttack),
                new MonCon(EnemyCon), 0, "Beware of its potentially poisonous bite.\n\nA rabbit rat is what you get when you misspell Rabid as Rabit in the art list. =)", null));
            public static readonly MonsterInfo Rothe = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.Common, "Rothe", ETile.Rothe, 
                2, 17, MonsterSize.Large, 7, 9, 400, new NutritionInfo(100, ComestibleFlags.None), MonsterFlags.None, Resistance.None,
                Groups.Small, new[]{Attack.ClawAttack(DmgFunc.D3), Attack.BiteAttack(DmgFunc.D3), Attack.BiteAttack(DmgFunc.D8)}, 
                new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo GiantAnt = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.Uncommon, "Giant Ant", ETile.GiantAnt,
                2, 22, MonsterSize.Tiny, 3, 18, MAX_TRIAL_DUNGEON_LEVEL, new NutritionInfo(MAX_TRIAL_DUNGEON_LEVEL, ComestibleFlags.None), 
                MonsterFlags.None, Resistance.None, Groups.Small, Attack.BiteAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo HillOrc = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.Rare, "Hill Orc", ETile.HillOrc,
                2, 22, MonsterSize.Medium, MAX_TRIAL_DUNGEON_LEVEL, 9, 1000, new NutritionInfo(200, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.LovesGold | MonsterFlags.LovesGems | MonsterFlags.OutOfDepth, Resistance.None, Groups.Large,
                Attack.WeaponAttack(DmgFunc.D6), new MonCon((info, id, level) => new HillOrc(info, id, level)), 0, "", null));
            public static readonly MonsterInfo BabyCrocodile = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.NotGenerated,
                "Baby Crocodile", ETile.BabyCrocodile, 3, 28, MonsterSize.Medium, 7, 6, 200, new NutritionInfo(200, ComestibleFlags.Yummy), 
                MonsterFlags.None, Resistance.None, Groups.None, Attack.BiteAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// The four naga hatchlings share their numbers (3, 28, Large, 6, 10, 500) and a D4
            /// bite. They differ in name, tile, resistances, and the PercentChanceGainResistance
            /// effects given to NutritionInfo. Each of those effects takes a resistance, then 100,
            /// then a third number, which is 5 for this entry.
            /// </summary>
            public static readonly MonsterInfo BlackNagaHatchling = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.VeryRare, 
                                        "Black Naga Hatchling", ETile.BabyBlackNaga, 3, 28, MonsterSize.Large, 
                                        6, MAX_TRIAL_DUNGEON_LEVEL, 500, new NutritionInfo(100, ComestibleFlags.None, 
                                        Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5)),
                                        MonsterFlags.UsesWeapons, Resistance.Poison | Resistance.Acid | Resistance.Stoning, Groups.None, 
                Attack.BiteAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo GoldenNagaHatchling = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.VeryRare, 
                    "Golden Naga Hatchling", ETile.GoldenNagaHatchling, 3, 28, MonsterSize.Large, 6, MAX_TRIAL_DUNGEON_LEVEL, 500, 
                    new NutritionInfo(100, ComestibleFlags.None, Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5)),
                    MonsterFlags.UsesWeapons, Resistance.Poison, Groups.None, Attack.BiteAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo GrayOoze = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.Uncommon, "Gray Ooze",
                ETile.GrayOoze, 3, 28, MonsterSize.Medium, 8, 1, 500, new NutritionInfo(250, ComestibleFlags.None,
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 3),
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Cold, 100, 5),
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Fire, 100, 5)), MonsterFlags.None, 
                Resistance.Fire | Resistance.Cold | Resistance.Poison | Resistance.Acid | Resistance.Petrification, 
                Groups.None, Attack.CorrosionAttack(DmgFunc.D8x2), new MonCon(EnemyCon), 0, "May rust your armor.", null));
            public static readonly MonsterInfo GuardianNagaHatchling = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.VeryRare,
                 "Guardian Naga Hatchling", ETile.GuardianNagaHatchling, 3, 28, MonsterSize.Large, 6, MAX_TRIAL_DUNGEON_LEVEL, 500, 
                 new NutritionInfo(100, ComestibleFlags.None, 
                 Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, MAX_TRIAL_DUNGEON_LEVEL)), MonsterFlags.UsesWeapons, Resistance.None,
                 Groups.None, Attack.BiteAttack(DmgFunc.D4), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo RedNagaHatchling = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.VeryRare, 
                    "Red Naga Hatchling", ETile.RedNagaHatchling, 3, 28, MonsterSize.Large, 6, MAX_TRIAL_DUNGEON_LEVEL, 500,
                    new NutritionInfo(100, ComestibleFlags.None,
                    Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5),
                    Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Fire, 100, MAX_TRIAL_DUNGEON_LEVEL)), 
                    MonsterFlags.UsesWeapons, Resistance.Fire | Resistance.Poison, Groups.None, Attack.BiteAttack(DmgFunc.D4), new MonCon(EnemyCon), 0,
                    "", null));
            public static readonly MonsterInfo Imp = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.VeryRare, "Imp", ETile.Imp,
                    3, 32, MonsterSize.Tiny, 2, 15, 20, new NutritionInfo(MAX_TRIAL_DUNGEON_LEVEL, ComestibleFlags.None), 
                    MonsterFlags.Wanders | MonsterFlags.FollowStairs | MonsterFlags.OutOfDepth, Resistance.None, Groups.None,
                    Attack.ClawAttack(DmgFunc.D4), new MonCon(EnemyCon), 20, "", null));
            public static readonly MonsterInfo Leprechaun = MonsterInfoAdd(new MonsterInfo(4, GenerationRarity.Common, "Leprechaun", 
                ETile.Leprechaun, 5, 59, MonsterSize.Tiny, 8, 15, 60, new NutritionInfo(MAX_DUNGEON_LEVEL, ComestibleFlags.None), 
                MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.CanTeleport | MonsterFlags.LovesGold | MonsterFlags.GenAsleep, 
                Resistance.None, Groups.None, new [] {new Stealing(Stealing.StealingType.Gold),
                                                 Attack.ClawAttack(DmgFunc.D2)}, new MonCon(EnemyCon), 20, "", null));
            /// <summary>
            /// The eighth argument may be negative: Killer Bee −1, Gargoyle −4, Queen Bee −4, Lord
            /// Solsavex −2, Green Dragon −1.
            /// </summary>
            public static readonly MonsterInfo KillerBee = MonsterInfoAdd(new MonsterInfo(5, GenerationRarity.Uncommon, "Killer Bee",
                ETile.KillerBee, 1, 19, MonsterSize.Tiny, -1, 18, 1, new NutritionInfo(5, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 1), Monster.FoodEffects.Poisonous), MonsterFlags.None, 
                Resistance.Poison, Groups.Large, Attack.PoisonousStingAttack(DmgFunc.D3), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo WaterNymph = MonsterInfoAdd(new MonsterInfo(5, GenerationRarity.Rare, "Water Nymph", 
                ETile.WoodNymph, 3, 28, MonsterSize.Medium, 9, MOVE_SPEED_NORMAL, 600, new NutritionInfo(300, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.CanTeleport | MonsterFlags.GenAsleep, 
                Resistance.None, Groups.None, new Stealing(Stealing.StealingType.ItemsAndSeduces), new MonCon(EnemyCon), 20, 
                              "This enchanting lady might run off with more than your heart.", null));
            public static readonly MonsterInfo WoodNymph = MonsterInfoAdd(new MonsterInfo(5, GenerationRarity.Rare, "Wood Nymph", 
                ETile.WoodNymph, 3, 28, MonsterSize.Medium, 9, MOVE_SPEED_NORMAL, 600, new NutritionInfo(300, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Hostile | MonsterFlags.CanTeleport | MonsterFlags.GenAsleep, 
                Resistance.None, Groups.None, new Stealing(Stealing.StealingType.ItemsAndSeduces), new MonCon(EnemyCon), 20, 
                              "This enchanting lady might run off with more than your heart.", null));
            public static readonly MonsterInfo MordorOrc = MonsterInfoAdd(new MonsterInfo(5, GenerationRarity.VeryRare, "Mordor Orc",
                ETile.MordorOrc, 3, 33, MonsterSize.Medium, MAX_TRIAL_DUNGEON_LEVEL, 5, 1200, new NutritionInfo(200, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.LovesGold | MonsterFlags.LovesGems | MonsterFlags.OutOfDepth, Resistance.None,
                Groups.Large, Attack.WeaponAttack(DmgFunc.D6), new MonCon((info, id, level) => new MordorOrc(info, id, level)), 0, "", null));
            public static readonly MonsterInfo OrcShaman = MonsterInfoAdd(new MonsterInfo(5, GenerationRarity.VeryRare, "Orc Shaman",
                ETile.OrcShaman, 3, 38, MonsterSize.Medium, 5, 9, 1000, new NutritionInfo(300, ComestibleFlags.None), 
                MonsterFlags.CBSTI | MonsterFlags.Infra | MonsterFlags.Strong | MonsterFlags.Orc | MonsterFlags.LovesGold | 
                MonsterFlags.LovesGems | MonsterFlags.SpellCaster | MonsterFlags.OutOfDepth
                , Resistance.None, Groups.None, new Melee(DamageType.Physical, DmgFunc.One), new MonCon(EnemyCon), MAX_TRIAL_DUNGEON_LEVEL, "", null));
            public static readonly MonsterInfo GnomeMummy = MonsterInfoAdd(new MonsterInfo(5, GenerationRarity.Rare, "Gnome Mummy",
                ETile.GnomeMummy, 4, 41, MonsterSize.Small, 6, MAX_TRIAL_DUNGEON_LEVEL, 650, new NutritionInfo(50, ComestibleFlags.None,
                Monster.FoodEffects.Poisonous), MonsterFlags.Undead, Resistance.Cold | Resistance.Poison | Resistance.Sleep, Groups.None, 
                Attack.UndeadAttack(DmgFunc.D6), new MonCon(EnemyCon), 20, "", null));
            /// <summary>
            /// Passes 0 for its eighth and tenth arguments and for its NutritionInfo amount,
            /// together with NeverCorpse. The factory passes ETile.YellowLight to YellowLight in
            /// addition to info, id and level.
            /// </summary>
            public static readonly MonsterInfo YellowLight = MonsterInfoAdd(new MonsterInfo(5, GenerationRarity.Common, "Yellow Light", ETile.YellowLight,
                3, 43, MonsterSize.Small, 0, 15, 0, new NutritionInfo(0, ComestibleFlags.None), MonsterFlags.NeverCorpse, 
                Resistance.Fire | Resistance.Cold | Resistance.Poison | Resistance.Sleep | Resistance.Shock | Resistance.Acid | Resistance.Stoning | 
                Resistance.Disintegration, Groups.None, new ExplodingEnemy.ExplodeAttack(DamageType.Unblockable, DmgFunc.Zero, 
                MagicResLevel.Unblockable), new MonCon((info, id, level) => new YellowLight(info, ETile.YellowLight, id, level)), 0, 
                                                  "Explodes in a blinding flash of light.", null));
            public static readonly MonsterInfo BlueJelly = MonsterInfoAdd(new MonsterInfo(5, GenerationRarity.Uncommon, "Blue Jelly",
                ETile.BlueJelly, 4, 45, MonsterSize.Medium, 8, 0, 50, new NutritionInfo(20, ComestibleFlags.Yummy,
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Cold, 100, 5), 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 2)), 
                MonsterFlags.None, Resistance.Cold | Resistance.Poison, Groups.None, null, 
                new Melee(DamageType.Cold, DmgFunc.D6x4), new MonCon(EnemyCon), MAX_TRIAL_DUNGEON_LEVEL, "", null));
            public static readonly MonsterInfo FireAnt = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Rare, "Fire Ant",
                ETile.FireAnt, 3, 36, MonsterSize.Tiny, 3, 18, MAX_DUNGEON_LEVEL, new NutritionInfo(MAX_TRIAL_DUNGEON_LEVEL, 
                ComestibleFlags.None, Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Fire, 100, 5)), 
                MonsterFlags.None, Resistance.Fire, Groups.Small, new[]{Attack.BiteAttack(DmgFunc.D4x2), 
                                                  new Melee(DamageType.Fire, DmgFunc.D4x2)}, new MonCon(EnemyCon), MAX_TRIAL_DUNGEON_LEVEL, "", null));
            public static readonly MonsterInfo SoldierAnt = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Uncommon, "Soldier Ant",
                ETile.SoldierAnt, 3, 39, MonsterSize.Tiny, 3, 18, 20, new NutritionInfo(5, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 3), Monster.FoodEffects.Poisonous),
                MonsterFlags.None, Resistance.Poison, Groups.Small, new []{Attack.BiteAttack(DmgFunc.D3x2), Attack.PoisonousStingAttack(DmgFunc.D3x3)},
                new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// Spells out new Attack[], so each of the three elements (bite, claw and a Blinding
            /// built with the text "claws") only has to convert to Attack.
            /// </summary>
            public static readonly MonsterInfo Raven = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Uncommon, "Raven", ETile.Raven,
                4, 46, MonsterSize.Small, 6, 20, 40, new NutritionInfo(20, ComestibleFlags.None), MonsterFlags.Wanders,
                Resistance.None, Groups.None, new Attack[]{Attack.BiteAttack(DmgFunc.D6), Attack.ClawAttack(DmgFunc.D6), new Blinding("claws")},
                new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Snake = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Uncommon, "Snake", ETile.Snake,
                4, 48, MonsterSize.Small, 3, 15, 100, new NutritionInfo(80, ComestibleFlags.None, 
                            Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 7), Monster.FoodEffects.Poisonous), 
                MonsterFlags.None, Resistance.Poison, Groups.None, Attack.PoisonousBiteAttack(DmgFunc.D6), new MonCon(HidingEnemyCon), 0, "", null));
            public static readonly MonsterInfo PlainsCentaur = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Rare,
                        "Plains Centaur", ETile.PlainsCentaur, 4, 51, MonsterSize.Large, 4, 18, 2500, new NutritionInfo(500, ComestibleFlags.None),
                        MonsterFlags.UsesWeapons | MonsterFlags.LovesGold | MonsterFlags.OutOfDepth, Resistance.None, Groups.None, 
                        new []{Attack.WeaponAttack(DmgFunc.D6), Attack.KickAttack(DmgFunc.D6)}, 
                        new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// The three unicorn entries pass identical arguments except name and tile. They share
            /// the single Attacks_Unicorn array object, the Unicorn factory, and 70 as the number
            /// after the factory.
            /// </summary>
            public static readonly MonsterInfo BlackUnicorn = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Rare, "Black Unicorn", 
                ETile.BlackUnicorn, 4, 52, MonsterSize.Large, 2, 24, 1300, 
                new NutritionInfo(300, ComestibleFlags.None, Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5)), 
                MonsterFlags.Wanders, Resistance.Poison, Groups.None, Attacks_Unicorn, new MonCon((info, id, level) => new Unicorn(info, id, level)), 70,
                              "These magical creatures will defend themselves when they feel threatened, but prefer to live free.", null));
            public static readonly MonsterInfo GrayUnicorn = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Rare, "Gray Unicorn",
                 ETile.GrayUnicorn, 4, 52, MonsterSize.Large, 2, 24, 1300,
                new NutritionInfo(300, ComestibleFlags.None, Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5)),
                MonsterFlags.Wanders, Resistance.Poison, Groups.None, Attacks_Unicorn, new MonCon((info, id, level) => new Unicorn(info, id, level)), 70,
                              "These magical creatures will defend themselves when they feel threatened, but prefer to live free.", null));
            public static readonly MonsterInfo WhiteUnicorn = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Rare, "White Unicorn",
                ETile.WhiteUnicorn, 4, 52, MonsterSize.Large, 2, 24, 1300,
                new NutritionInfo(300, ComestibleFlags.None, Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5)),
                MonsterFlags.Wanders, Resistance.Poison, Groups.None, Attacks_Unicorn, new MonCon((info, id, level) => new Unicorn(info, id, level)), 70,
                              "These magical creatures will defend themselves when they feel threatened, but prefer to live free.", null));
            /// <summary>
            /// Builds a SplittingEnemy rather than a plain Enemy, and its attack is an
            /// ErosionWithAttachments created with ErosionType.Rotting. Three
            /// PercentChanceGainResistance effects are passed, each with 1 as the third number.
            /// </summary>
            public static readonly MonsterInfo BrownPudding = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Rare, "Brown Pudding",
                ETile.BrownPudding, 5, 56, MonsterSize.Medium, 8, 3, 500, new NutritionInfo(250, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 1), 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Cold, 100, 1),
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Shock, 100, 1)), MonsterFlags.None, 
                Resistance.Cold | Resistance.Poison | Resistance.Shock | Resistance.Acid | Resistance.Petrification, Groups.None,
                new ErosionWithAttachments(ErosionType.Rotting), new MonCon((info, id, level) => new SplittingEnemy(info, id, level)), 0, 
                              "May rot your armor.  May split in two when hit with iron.", null));
            public static readonly MonsterInfo GiantBeetle = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Uncommon, "Giant Beetle",
                 ETile.GiantBeetle, 5, 56, MonsterSize.Large, 4, 6, MAX_TRIAL_DUNGEON_LEVEL, 
                new NutritionInfo(MAX_TRIAL_DUNGEON_LEVEL, ComestibleFlags.None, Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5),
                Monster.FoodEffects.Poisonous), MonsterFlags.None, Resistance.Poison, Groups.None, Attack.BiteAttack(DmgFunc.D6x3), 
                new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo OrcMummy = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.Rare, "Orc Mummy",
                ETile.OrcMummy, 5, 56, MonsterSize.Medium, 5, MAX_TRIAL_DUNGEON_LEVEL, 850, new NutritionInfo(75, ComestibleFlags.None,
                Monster.FoodEffects.Poisonous), MonsterFlags.Infra | MonsterFlags.Hostile | MonsterFlags.Orc | MonsterFlags.NoBreath |
                MonsterFlags.Mindless | MonsterFlags.Undead | MonsterFlags.LovesGold | MonsterFlags.LovesGems,
                Resistance.Cold | Resistance.Poison | Resistance.Sleep, Groups.None, Attack.UndeadAttack(DmgFunc.D6), 
                new MonCon(EnemyCon), 20, "", null));
            public static readonly MonsterInfo Wolf = MonsterInfoAdd(new MonsterInfo(6, GenerationRarity.QuiteRare, "Wolf", ETile.Wolf,
                5, 59, MonsterSize.Medium, 4, MOVE_SPEED_NORMAL, 500, new NutritionInfo(250, ComestibleFlags.None), MonsterFlags.None, Resistance.None, 
                Groups.Small, Attack.DogAttack(DmgFunc.D4x2), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Yeti = MonsterInfoAdd(new MonsterInfo(7, GenerationRarity.QuiteRare, "Yeti", ETile.Yeti,
                5, 59, MonsterSize.Large, 6, 15, 1600, new NutritionInfo(700, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Cold, 100, 5)), 
                MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Strong | MonsterFlags.Hostile,
                Resistance.Cold, Groups.None, new[]{Attack.ClawAttack(DmgFunc.D6), Attack.ClawAttack(DmgFunc.D6), 
                                     Attack.BiteAttack(DmgFunc.D4)}, new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Horse = MonsterInfoAdd(new MonsterInfo(7, GenerationRarity.QuiteRare, "Horse", ETile.Horse,
                5, 61, MonsterSize.Large, 5, 20, 1500, new NutritionInfo(300, ComestibleFlags.None), 
                MonsterFlags.Wanders, Resistance.None, Groups.None, new []{Attack.KickAttack(DmgFunc.D8), Attack.BiteAttack(DmgFunc.D3)},
                new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// The weapon attack is wrapped in KnockBack, so the object handed to MonsterInfo is
            /// the KnockBack holding the D5x2 weapon attack, not the weapon attack itself. The
            /// factory builds an Ogre object.
            /// </summary>
            public static readonly MonsterInfo Ogre = MonsterInfoAdd(new MonsterInfo(7, GenerationRarity.VeryRare, "Ogre", ETile.Ogre, 
                5, 61, MonsterSize.Large, 5, MAX_TRIAL_DUNGEON_LEVEL, 1600, new NutritionInfo(500, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.LovesGold | MonsterFlags.LovesGems, Resistance.None, Groups.Small,
                new KnockBack(Attack.WeaponAttack(DmgFunc.D5x2)), new MonCon((info, id, level) => new Ogre(info, id, level)), 0, "", null));
            public static readonly MonsterInfo GiantSpider = MonsterInfoAdd(new MonsterInfo(7, GenerationRarity.Rare, "GiantSpider", ETile.GiantSpider,
                5, 64, MonsterSize.Large, 4, 15, 100, new NutritionInfo(100, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5), Monster.FoodEffects.Poisonous),
                MonsterFlags.Spider, Resistance.Poison, Groups.None, Attack.PoisonousBiteAttack(DmgFunc.D4x2), new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// The BreathingEnemyExtraInfo holds a cold MagicDamage of D8, then false, 6,
            /// ETile.Cold, MAX_TRIAL_DUNGEON_LEVEL (10) and a SquareAffect wrapping
            /// Freeze.SquareAffect. Each entry whose factory builds a BreathingEnemy passes such an
            /// object as its last argument. The player classes pass their class's ExtraInfo there,
            /// and the remaining entries pass null.
            /// </summary>
            public static readonly MonsterInfo WinterWolfCub = MonsterInfoAdd(new MonsterInfo(7, GenerationRarity.QuiteRare, "Winter Wolf Cub", 
                ETile.WinterWolfCub, 5, 67, MonsterSize.Small, 4, MOVE_SPEED_NORMAL, 250, new NutritionInfo(200, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Cold, 100, 5)), MonsterFlags.Animal, Resistance.Cold, Groups.Small,
                Attack.DogAttack(DmgFunc.D8), new MonCon((info,id,level) => new BreathingEnemy(info,id,level)), 0, "Has a very icy breath.",
                              new BreathingEnemyExtraInfo(new MagicDamage(DamageType.Cold,DmgFunc.D8), false, 6, ETile.Cold, MAX_TRIAL_DUNGEON_LEVEL,
                                            new SquareAffect(Freeze.SquareAffect))));
            /// <summary>
            /// Builds its objects with the MordorOrc type, the same one the Mordor Orc entry uses,
            /// and takes the tile ETile.Orc. Its array holds two separate D4x2 weapon attacks.
            /// </summary>
            public static readonly MonsterInfo OrcCaptain = MonsterInfoAdd(new MonsterInfo(7, GenerationRarity.Rare, "Orc Captain",
                ETile.Orc, 5, 66, MonsterSize.Medium, MAX_TRIAL_DUNGEON_LEVEL, 5, 1350, new NutritionInfo(350,ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.LovesGold | MonsterFlags.LovesGems | MonsterFlags.OutOfDepth, 
                Resistance.None, Groups.None, new []{ Attack.WeaponAttack(DmgFunc.D4x2), Attack.WeaponAttack(DmgFunc.D4x2)}, 
                                              new MonCon((info,id,level) => new MordorOrc(info, id, level)), 0, "", null));
            /// <summary>
            /// The number after the factory is MAX_DUNGEON_LEVEL, so 30. That constant also fills
            /// the tenth argument of Rabbit Rat and Fire Ant and the NutritionInfo amount of
            /// Leprechaun, so all of these move with it.
            /// </summary>
            public static readonly MonsterInfo ElfMummy = MonsterInfoAdd(new MonsterInfo(7, GenerationRarity.Rare, "Elf Mummy", 
                ETile.ElfMummy, 6, 73, MonsterSize.Medium, 4, MOVE_SPEED_NORMAL, 800, new NutritionInfo(175, ComestibleFlags.None, 
                Monster.FoodEffects.Poisonous), MonsterFlags.Infra| MonsterFlags.NoBreath |MonsterFlags.Mindless |MonsterFlags.Undead,
                Resistance.Cold | Resistance.Poison | Resistance.Sleep, Groups.None, Attack.UndeadAttack(DmgFunc.D4x2), new MonCon(EnemyCon), 
                MAX_DUNGEON_LEVEL, "", null));
            public static readonly MonsterInfo Scorpion = MonsterInfoAdd(new MonsterInfo(8, GenerationRarity.QuiteRare, "Scorpion", ETile.Scorpion,
                5, 67, MonsterSize.Small, 3, 15 , 50, new NutritionInfo(100, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 3), Monster.FoodEffects.Poisonous), 
                MonsterFlags.None, Resistance.Poison, Groups.None, new[]{Attack.ClawAttack(DmgFunc.D2), Attack.ClawAttack(DmgFunc.D2),
                                                   Attack.PoisonousStingAttack(DmgFunc.D4)}, new MonCon(HidingEnemyCon), 0, "", null));
            /// <summary>
            /// Attacks.Erosion resolves to the Dungeon.Attacks namespace, because this code sits
            /// inside namespace Dungeon and no member of Constants is named Attacks. Two separate
            /// Erosion objects are created, one per array slot.
            /// </summary>
            public static readonly MonsterInfo RustMonster = MonsterInfoAdd(new MonsterInfo(8, GenerationRarity.QuiteRare, "Rust Monster",
                ETile.RustMonster, 5, 68, MonsterSize.Medium, 2, 18, 1000, new NutritionInfo(250, ComestibleFlags.None), MonsterFlags.None,
                Resistance.None, Groups.None, new[]{new Attacks.Erosion(ErosionType.Rust), new Attacks.Erosion(ErosionType.Rust)}, new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// Builds its eat effect from a text through NutritionInfo.BasicEatEffect, the same
            /// helper the comestibles call with "great" and "sweet". Here it is reached without the
            /// Dungeon.Monsters prefix that the comestibles write.
            /// </summary>
            public static readonly MonsterInfo Tiger = MonsterInfoAdd(new MonsterInfo(8, GenerationRarity.QuiteRare, "Tiger", ETile.Tiger,
                       6, 73, MonsterSize.Large, 6, MOVE_SPEED_NORMAL, 600, new NutritionInfo(300, ComestibleFlags.None, 
                       NutritionInfo.BasicEatEffect("grr-rr-eat")), MonsterFlags.None, Resistance.None, Groups.None,
                new [] {Attack.ClawAttack(DmgFunc.D4x2), Attack.ClawAttack(DmgFunc.D4x2), Attack.BiteAttack(DmgFunc.D10)}, new MonCon(EnemyCon), 
                0, "", null));
            /// <summary>
            /// Writes Dungeon.Affects.Fire.SquareAffect in full because a bare Fire would be
            /// ambiguous. Types named Fire are also constructed from Dungeon.Items.Wands and
            /// Dungeon.Items.Scrolls, and both namespaces are imported at the top. Freeze and Acid
            /// have no such clash and are written bare.
            /// </summary>
            public static readonly MonsterInfo RedNaga = MonsterInfoAdd(new MonsterInfo(8, GenerationRarity.Rare, "Red Naga",
                 ETile.RedNaga, 6, 82, MonsterSize.Huge, 4, MOVE_SPEED_NORMAL, 2600, 
                new NutritionInfo(400, ComestibleFlags.None, Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Fire, 100, 
                MAX_TRIAL_DUNGEON_LEVEL), Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 50, 1)), 
                MonsterFlags.CBSTI | MonsterFlags.CanSwim | MonsterFlags.Strong | MonsterFlags.NoLimbs | MonsterFlags.OutOfDepth, 
                Resistance.Fire | Resistance.Poison, Groups.None, 
                                             new[]{Attack.BiteAttack(DmgFunc.D4x2)}, new MonCon((info,id,level) => new BreathingEnemy(info,id,level)), 0, "",
                              new BreathingEnemyExtraInfo(new MagicDamage(DamageType.Fire, DmgFunc.D6x2), false, 6, ETile.Fire, MAX_TRIAL_DUNGEON_LEVEL,
                                            new SquareAffect(Dungeon.Affects.Fire.SquareAffect))));
            public static readonly MonsterInfo Gargoyle = MonsterInfoAdd(new MonsterInfo(8, GenerationRarity.QuiteRare, "Gargoyle", 
                ETile.Gargoyle, 6, 79, MonsterSize.Medium, -4, MAX_TRIAL_DUNGEON_LEVEL, 1000, new NutritionInfo(200, ComestibleFlags.None),
                MonsterFlags.Strong | MonsterFlags.Hostile | MonsterFlags.NoBreath, 
                Resistance.Stoning, Groups.None, new []{Attack.ClawAttack(DmgFunc.D6x2), Attack.ClawAttack(DmgFunc.D6x2), 
                                                Attack.BiteAttack(DmgFunc.D4x2)}, new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo HellHoundPup = MonsterInfoAdd(new MonsterInfo(9, GenerationRarity.Rare, "Hell Hound Pup",  
                ETile.HellHoundPup, 7, 102, MonsterSize.Small, 4, MOVE_SPEED_NORMAL, 200, new NutritionInfo(200, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Fire, 100, 4)), MonsterFlags.Animal | MonsterFlags.CBSTI, Resistance.Fire,
                Groups.Small, new[]{Attack.DogAttack(DmgFunc.D6x2)}, new MonCon((info,id,level) => new BreathingEnemy(info,id,level)), 20, "", 
                              new BreathingEnemyExtraInfo(new MagicDamage(DamageType.Fire,DmgFunc.D6x2), false, 6, ETile.Fire, MAX_TRIAL_DUNGEON_LEVEL,
                                            new SquareAffect(Dungeon.Affects.Fire.SquareAffect))));
            public static readonly MonsterInfo WinterWolf = MonsterInfoAdd(new MonsterInfo(9, GenerationRarity.Rare, "Winter Wolf", 
                ETile.WinterWolf, 7, 102, MonsterSize.Large, 4, MOVE_SPEED_NORMAL, 700, new NutritionInfo(300, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Cold, 100, 7)), 
                MonsterFlags.Animal | MonsterFlags.Strong | MonsterFlags.Hostile, Resistance.Cold, Groups.None, 
                Attack.DogAttack(DmgFunc.D6x2), new MonCon((info,id,level) => new BreathingEnemy(info,id,level)), 20, 
                              "Has a very icy breath.", new BreathingEnemyExtraInfo(new MagicDamage(DamageType.Cold,DmgFunc.D6x2), false, 6, 
                                                ETile.Cold, MAX_TRIAL_DUNGEON_LEVEL, new SquareAffect(Freeze.SquareAffect))));
            public static readonly MonsterInfo Wumpus = MonsterInfoAdd(new MonsterInfo(9, GenerationRarity.VeryRare, "Wumpus", ETile.Wumpus,
                8, 118, MonsterSize.Large, 2, 3, 2500, new NutritionInfo(500, ComestibleFlags.None), 
                MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Strong | MonsterFlags.Hostile | MonsterFlags.NoHands | MonsterFlags.OutOfDepth, Resistance.None, Groups.None, Attack.BiteAttack(DmgFunc.D6x3), new MonCon(EnemyCon), MAX_TRIAL_DUNGEON_LEVEL, "", null));
            public static readonly MonsterInfo BlackNaga = MonsterInfoAdd(new MonsterInfo(10, GenerationRarity.Rare, "Black Naga", 
                ETile.BlackNaga, 8, 132, MonsterSize.Huge, 2, MAX_PLAYER_LEVEL, 2600, new NutritionInfo(400, ComestibleFlags.None, 
                 Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5)), 
                              MonsterFlags.CBSTI | MonsterFlags.CanSwim | MonsterFlags.Strong | MonsterFlags.NoLimbs | MonsterFlags.OutOfDepth, 
                Resistance.Poison | Resistance.Acid | Resistance.Stoning, 
                Groups.None, new[]{Attack.BiteAttack(DmgFunc.D6x2)}, new MonCon((info,id,level) => new BreathingEnemy(info,id,level)), 0, "",
                              new BreathingEnemyExtraInfo(new MagicDamage(DamageType.Acid, DmgFunc.Zero), false, 6, ETile.Gas, MAX_TRIAL_DUNGEON_LEVEL,
                                            new SquareAffect(Acid.SquareAffect))));
            public static readonly MonsterInfo FireGiant = MonsterInfoAdd(new MonsterInfo(11, GenerationRarity.Rare, "Fire Giant", 
                ETile.FireGiant, 9, 254, MonsterSize.Huge, 4, MOVE_SPEED_NORMAL, 2250, 
                new NutritionInfo(750, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Fire, 100, 5), Monster.FoodEffects.GainStrength), 
                              MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Infra | 
                MonsterFlags.Strong | MonsterFlags.OutOfDepth, Resistance.Fire, Groups.Small, Attack.WeaponAttack(DmgFunc.D10x2),
                                              new MonCon(EnemyCon), 5, "", null));
            /// <summary>
            /// The first argument is MOVE_SPEED_NORMAL (12), and the ninth argument is that
            /// constant too. ComestibleFlags.Revives is the only flag in its NutritionInfo.
            /// </summary>
            public static readonly MonsterInfo RockTroll = MonsterInfoAdd(new MonsterInfo(MOVE_SPEED_NORMAL, GenerationRarity.Rare, "Rock Troll", 
                ETile.RockTroll, 9, 198, MonsterSize.Large, 0, MOVE_SPEED_NORMAL, 1200, new NutritionInfo(300, ComestibleFlags.Revives), 
                              MonsterFlags.UsesWeapons | MonsterFlags.Scavenger | MonsterFlags.CBSTI | MonsterFlags.Infra | MonsterFlags.Strong | 
                              MonsterFlags.FollowStairs | MonsterFlags.OutOfDepth, Resistance.None, Groups.None, new []{Attack.WeaponAttack(DmgFunc.D6x3), Attack.ClawAttack(DmgFunc.D8x2), 
                                                 Attack.BiteAttack(DmgFunc.D6x2)}, new MonCon(EnemyCon), 0, 
                                            "Like that annoying childhood friend, its just hard to lose him", null));
            public static readonly MonsterInfo QueenBee = MonsterInfoAdd(new MonsterInfo(MOVE_SPEED_NORMAL, GenerationRarity.NotGenerated, "Queen Bee", 
                ETile.QueenBee, 9, 225, MonsterSize.Tiny, -4, 24, 1, new NutritionInfo(5, ComestibleFlags.None, Monster.FoodEffects.Poisonous, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5)), MonsterFlags.Animal | MonsterFlags.Hostile, Resistance.Poison, 
                Groups.None, Attack.PoisonousStingAttack(DmgFunc.D8), new MonCon((info,id,level) => new QueenBee(info,id,level)), 0,
                              "", null));
            /// <summary>
            /// Unlike its neighbours, this field is not readonly, so code may assign a different
            /// MonsterInfo to it. MonsterChanceTable keeps the object created here either way, so
            /// after such an assignment the field and the table entry are different objects.
            /// </summary>
            public static MonsterInfo GoldenNaga = MonsterInfoAdd(new MonsterInfo(8, GenerationRarity.Rare, "Golden Naga",
                 ETile.GoldenNaga, MAX_TRIAL_DUNGEON_LEVEL, 239, MonsterSize.Huge, 2, MOVE_SPEED_NORMAL, 2600, 
                new NutritionInfo(400, ComestibleFlags.None, Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5)), 
                MonsterFlags.CBSTI | MonsterFlags.CanSwim | MonsterFlags.Strong | MonsterFlags.NoLimbs | MonsterFlags.SpellCaster, Resistance.Poison, Groups.None, 
                new[]{Attack.BiteAttack(DmgFunc.D6x2), new Melee(DamageType.Magic, DmgFunc.D6x4)}, new MonCon(EnemyCon), 70, "", null));
            public static readonly MonsterInfo RatKing = MonsterInfoAdd(new MonsterInfo(8, GenerationRarity.NotGenerated, "The Rat King", ETile.RatKing,
               MOVE_SPEED_NORMAL, 359, MonsterSize.Medium, 7, 15, 200, new NutritionInfo(120, ComestibleFlags.None), 
                                                 MonsterFlags.UsesWeapons | MonsterFlags.Animal | MonsterFlags.CBSTI | MonsterFlags.Strong | 
                                                 MonsterFlags.Hostile | MonsterFlags.NoHands | MonsterFlags.FollowStairs | MonsterFlags.LovesGold | 
                                                 MonsterFlags.LovesGems | MonsterFlags.NoAName, Resistance.Stoning, Groups.None, 
                new []{Attack.WeaponAttack(DmgFunc.D4x2), Attack.RatAttack(DmgFunc.D3x2)}, new MonCon((info,id,level) => new RatKing(info,id,level)), 0, "", null));
            public static readonly MonsterInfo Solsavex = MonsterInfoAdd(new MonsterInfo(99, GenerationRarity.NotGenerated, "Lord Solsavex",
                 ETile.LordSolsavex, MAX_DUNGEON_LEVEL, 1000, MonsterSize.Large, -2, 24, 1450, new NutritionInfo(400, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.NeverCorpse | MonsterFlags.CBSTI | MonsterFlags.Strong | 
                MonsterFlags.Hostile | MonsterFlags.FollowStairs | MonsterFlags.CanTeleport | MonsterFlags.NoAName, Resistance.None, Groups.None, 
                Attack.ClawAttack(DmgFunc.D10x2), new MonCon((info,id,level) => new Solsavex(info,id,level)), 50, "Casts Spells!", null));
            public static readonly MonsterInfo ShopKeeper = MonsterInfoAdd(new MonsterInfo(15, GenerationRarity.NotGenerated, "Shopkeeper",
                 ETile.ShopKeeper, MOVE_SPEED_NORMAL, 287, MonsterSize.Medium, 0, 18, 1450, new NutritionInfo(400, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Strong | MonsterFlags.FollowStairs | MonsterFlags.Human |
                MonsterFlags.NoAName, Resistance.None, Groups.None, new []{Attack.WeaponAttack(DmgFunc.D4x4), Attack.WeaponAttack(DmgFunc.D4x4)}, 
                new MonCon((info,id,level) => new ShopKeeper(info,id,level)), 50, "", null));
            /// <summary>
            /// Declared after Shopkeeper, so it lands late in MonsterChanceTable even though its
            /// first argument, 3, matches early entries such as Cave Spider. Table position follows
            /// the source text, not that number.
            /// </summary>
            public static readonly MonsterInfo KoboldLord = MonsterInfoAdd(new MonsterInfo(3, GenerationRarity.VeryRare, "Kobold Lord", 
                ETile.KoboldLord, 2, 22, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 6, 500, new NutritionInfo(200, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.CBSTI, Resistance.Poison, Groups.None, 
                Attack.WeaponAttack(DmgFunc.D4x2), new MonCon(EnemyCon), 0, "", null));
            public static readonly MonsterInfo Ghoul = MonsterInfoAdd(new MonsterInfo(5, GenerationRarity.Rare, "Ghoul", ETile.Ghoul, 3,
                28, MonsterSize.Small, MAX_TRIAL_DUNGEON_LEVEL, 6, 400, new NutritionInfo(50, ComestibleFlags.None, 
                Monster.FoodEffects.Poisonous), MonsterFlags.NeverCorpse | MonsterFlags.Wanders | MonsterFlags.Undead,
                Resistance.Cold | Resistance.Poison | Resistance.Sleep, Groups.None, 
                new[]{new Melee(DamageType.Paralysis, DmgFunc.D2), Attack.UndeadAttack(DmgFunc.D3)}, new MonCon(EnemyCon), 0, "", null));
            /// <summary>
            /// Its BreathingEnemyExtraInfo passes 20 where the other breathing entries pass
            /// MAX_TRIAL_DUNGEON_LEVEL, and null where they pass a SquareAffect delegate. The
            /// breath damage is a Poison_Strength MagicDamage of D6.
            /// </summary>
            public static readonly MonsterInfo GuardianNaga = MonsterInfoAdd(new MonsterInfo(16, GenerationRarity.Rare, "Guardian Naga", 
                ETile.GuardianNaga, MOVE_SPEED_NORMAL, 295, MonsterSize.Huge, 0, 16, 2600, 
                new NutritionInfo(400, ComestibleFlags.None, Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Poison, 100, 5), 
                Monster.FoodEffects.Poisonous), MonsterFlags.UsesWeapons | MonsterFlags.Strong,
                Resistance.Poison, Groups.None, new []{new Melee(DamageType.Paralysis, DmgFunc.D6), Attack.ClawAttack(DmgFunc.D4x2)}, 
                new MonCon((info,id,level) => new BreathingEnemy(info,id,level)), 50, "", 
                              new BreathingEnemyExtraInfo(new MagicDamage(DamageType.Poison_Strength, DmgFunc.D6), false, 6, ETile.Gas, 20, null)));
            /// <summary>
            /// Registered through PlayerInfoAdd after all monster entries, so it follows Paladin in
            /// PlayerClassTable. Its description contains \n, a newline, between the two sentences.
            /// </summary>
            public static readonly MonsterInfo Priest = PlayerInfoAdd(new MonsterInfo(0, GenerationRarity.NotGenerated, "Priest", ETile.Priest, 
                1, 0, MonsterSize.Medium, MAX_TRIAL_DUNGEON_LEVEL, MOVE_SPEED_NORMAL, 1200, new NutritionInfo(1200, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.Human, Resistance.None, Groups.None, Attack.WeaponAttack(DmgFunc.D4), 
                              new MonCon((info,id,level) => new Priest(info,id,level)), 0, "Spellcaster trained in holy arts.\nAuto identifies Cursed/Blessed", Dungeon.Monsters.Priest.ExtraInfo));
            /// <summary>
            /// The last PlayerInfoAdd call, so it is the final entry of PlayerClassTable.
            /// </summary>
            public static readonly MonsterInfo Ranger = PlayerInfoAdd(new MonsterInfo(0, GenerationRarity.NotGenerated, "Ranger", ETile.Ranger, 
                1, 0, MonsterSize.Medium, MAX_TRIAL_DUNGEON_LEVEL, MOVE_SPEED_NORMAL, 1200, new NutritionInfo(1200, ComestibleFlags.None), 
                MonsterFlags.UsesWeapons | MonsterFlags.Human, Resistance.None, Groups.None, Attack.WeaponAttack(DmgFunc.D4), 
                              new MonCon((info,id,level) => new Ranger(info,id,level)), 0, "Ranged Fighter.", Dungeon.Monsters.Ranger.ExtraInfo));
            public static readonly MonsterInfo FrostGiant = MonsterInfoAdd(new MonsterInfo(13, GenerationRarity.Rare, "Frost Giant", ETile.FrostGiant, 
                MAX_TRIAL_DUNGEON_LEVEL, 296, MonsterSize.Huge, 3, MOVE_SPEED_NORMAL, 2250, new NutritionInfo(750, ComestibleFlags.None, 
                Monster.FoodEffects.PercentChanceGainResistance(Resistances.ERes.Cold, 100, 5), Monster.FoodEffects.GainStrength), 
                              MonsterFlags.UsesWeapons | MonsterFlags.CBSTI | MonsterFlags.Infra | MonsterFlags.Strong | MonsterFlags.OutOfDepth, 
                Resistance.Cold, Groups.Small, Attack.WeaponAttack(DmgFunc.D12x2), new MonCon(EnemyCon), MAX_TRIAL_DUNGEON_LEVEL, "", null));
            /// <summary>
            /// The first argument is MAX_TRIAL_DUNGEON_LEVEL (10), the ninth is MAX_PLAYER_LEVEL
            /// (14), and the number after the factory is again 10. All three follow those constants
            /// if they change.
            /// </summary>
            public static readonly MonsterInfo GiantMummy = MonsterInfoAdd(new MonsterInfo(MAX_TRIAL_DUNGEON_LEVEL, GenerationRarity.Rare, 
                    "Giant Mummy", ETile.GiantMummy, 8, 116, MonsterSize.Huge, 3, MAX_PLAYER_LEVEL, 2050, new NutritionInfo(375, ComestibleFlags.None, 
                    Monster.FoodEffects.Poisonous), MonsterFlags.Infra | MonsterFlags.Strong | MonsterFlags.Hostile | MonsterFlags.Undead, 
                    Resistance.Cold | Resistance.Poison | Resistance.Sleep, Groups.None, 
                    new[]{Attack.UndeadAttack(DmgFunc.D4x3), Attack.UndeadAttack(DmgFunc.D4x3)}, new MonCon(EnemyCon), MAX_TRIAL_DUNGEON_LEVEL, "", null));
            public static readonly MonsterInfo GiantZombie = MonsterInfoAdd(new MonsterInfo(9, GenerationRarity.Rare, "Giant Zombie", 
                ETile.GiantZombie, 8, 113, MonsterSize.Huge, 6, 8, 2050, new NutritionInfo(375, ComestibleFlags.None, 
                Monster.FoodEffects.Poisonous), MonsterFlags.Infra | MonsterFlags.Strong | MonsterFlags.Hostile | MonsterFlags.Undead, 
                Resistance.Cold | Resistance.Poison | Resistance.Sleep, Groups.None, 
                new[]{Attack.UndeadAttack(DmgFunc.D8x2), Attack.UndeadAttack(DmgFunc.D8x2)}, new MonCon(EnemyCon), MAX_TRIAL_DUNGEON_LEVEL, "", null));
            /// <summary>
            /// NotGenerated, with its own Dragon factory and NoAName among its flags; NoAName is
            /// also set on The Rat King, Lord Solsavex and Shopkeeper. The eighth argument is -1.
            /// </summary>
            public static readonly MonsterInfo GreenDragon = MonsterInfoAdd(new MonsterInfo(20, GenerationRarity.NotGenerated, "Green Dragon", 
                ETile.GreenDragon, 18, 535, MonsterSize.Huge, -1, 9, 4500, new NutritionInfo(1500, ComestibleFlags.None), 
                MonsterFlags.CBSTI | MonsterFlags.Strong | MonsterFlags.Hostile | MonsterFlags.NoHands | MonsterFlags.FollowStairs | 
                MonsterFlags.LovesGold | MonsterFlags.LovesGems | MonsterFlags.NoAName, Resistance.None, Groups.None, 
                new []{Attack.BiteAttack(DmgFunc.D8x3), Attack.ClawAttack(DmgFunc.D4x3), Attack.ClawAttack(DmgFunc.D4x3)}, 
                new MonCon((info,id,level) => new Dragon(info,id,level)), 20, "", null));
            #endregion

        }
        #region Items
        /// <summary>
        /// Inside Constants the name Items means this class, so every type from the Dungeon.Items
        /// namespaces is written as Dungeon.Items..., as in the Gold factory below. Each nested
        /// class here initialises separately, the first time one of its own fields is used.
        /// </summary>
        public static class Items
        {
            /// <summary>
            /// A plain ItemInfo takes its arguments as name, tile, material, two numbers, flags,
            /// factory, and extra info last. Gold passes null for the extra info; Bow and Elven Bow
            /// pass a BowExtraInfo there.
            /// </summary>
            public static readonly ItemInfo Gold = new ItemInfo("Gold", ETile.Gold, Material.Gold, 0,
                0, ItemFlags.NoSForPlural, new ItemCon((info, id, level) => new Dungeon.Items.Gold(info, id, level)), null);

            #region Potions
            /// <summary>
            /// Each PotionInfo takes a name, one number, flags and a factory lambda, and no tile.
            /// The lambdas are passed bare and convert to the delegate type of PotionInfo's
            /// constructor, without a wrapper like MonCon or ItemCon.
            /// </summary>
            public static class Potions
            {
                public static readonly PotionInfo GainAbility = new PotionInfo("Potion of Gain Ability", 300, 
                    ItemFlags.None, (info, id, level) => new Dungeon.Items.Potions.GainAbility(info, id, level));
                public static readonly PotionInfo RestoreAbility = new PotionInfo("Potion of Restore Ability", 
                    100, ItemFlags.None, (info, id, level) => new Dungeon.Items.Potions.RestoreAbility(info, id, level));
                public static readonly PotionInfo Confusion = new PotionInfo("Potion of Confusion", 100, ItemFlags.EnemyUsesOnPlayer, 
                    (info, id, level) => new Dungeon.Items.Potions.Confusion(info, id, level));
                public static readonly PotionInfo Blindness = new PotionInfo("Potion of Blindness", 150, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Potions.Blindness(info, id, level));
                public static readonly PotionInfo Paralysis = new PotionInfo("Poion of Paralysis", 300, ItemFlags.EnemyUsesOnPlayer, 
                    (info, id, level) => new Dungeon.Items.Potions.Paralysis(info, id, level));
                /// <summary>
                /// The only potion flagged EnemyUsesOnSelf, combined here with
                /// EnemyUsesDefensivelyOnSelf. The three healing potions carry only the defensive
                /// flag, while Confusion, Paralysis, Sleeping and Sickness carry EnemyUsesOnPlayer.
                /// </summary>
                public static readonly PotionInfo Speed = new PotionInfo("Potion of Speed", 200, ItemFlags.EnemyUsesOnSelf | ItemFlags.EnemyUsesDefensivelyOnSelf, 
                    (info, id, level) => new Dungeon.Items.Potions.Speed(info, id, level));
                public static readonly PotionInfo Levitation = new PotionInfo("Potion of Levitation", 200, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Potions.Levitation(info, id, level));
                public static readonly PotionInfo Hallucination = new PotionInfo("Potion of Hallucination", 100, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Potions.Hallucination(info, id, level));
                public static readonly PotionInfo Healing = new PotionInfo("Potion of Healing", 100, 
                    ItemFlags.EnemyUsesDefensivelyOnSelf, (info, id, level) => new Dungeon.Items.Potions.Healing(info, id, level));
                public static readonly PotionInfo ExtraHealing = new PotionInfo("Potion of Extra Healing", 100, 
                    ItemFlags.EnemyUsesDefensivelyOnSelf, (info, id, level) => new Dungeon.Items.Potions.ExtraHealing(info, id, level));
                public static readonly PotionInfo GainLevel = new PotionInfo("Potion of Gain Level", 300, ItemFlags.None,
                    (info, id, level) => new Dungeon.Items.Potions.GainLevel(info, id, level));
                public static readonly PotionInfo GainEnergy = new PotionInfo("Potion of Gain Energy", 150, ItemFlags.None,
                    (info, id, level) => new Dungeon.Items.Potions.GainEnergy(info, id, level));
                public static readonly PotionInfo Sleeping = new PotionInfo("Potion of Sleeping", 100, ItemFlags.EnemyUsesOnPlayer, 
                    (info, id, level) => new Dungeon.Items.Potions.Sleeping(info, id, level));
                public static readonly PotionInfo FullHealing = new PotionInfo("Potion of Full Healing", 200, 
                    ItemFlags.EnemyUsesDefensivelyOnSelf, (info, id, level) => new Dungeon.Items.Potions.FullHealing(info, id, level));
                public static readonly PotionInfo Booze = new PotionInfo("Potion of Booze", 50, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Potions.Booze(info, id, level));
                public static readonly PotionInfo Sickness = new PotionInfo("Potion of Sickness", 50, ItemFlags.EnemyUsesOnPlayer, 
                    (info, id, level) => new Dungeon.Items.Potions.Sickness(info, id, level));
                public static readonly PotionInfo FruitJuice = new PotionInfo("Potion of Fruit Juice", 50, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Potions.FruitJuice(info, id, level));
                public static readonly PotionInfo Water = new PotionInfo("Potion of Water", 100, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Potions.Water(info, id, level));
            }
            #endregion
            #region Wands
            /// <summary>
            /// WandInfo takes a name, two numbers, flags and a factory. Light, Fire, Teleport and
            /// CreateMonster exist as types in both Dungeon.Items.Wands and Dungeon.Items.Scrolls,
            /// and both namespaces are imported. These factories must therefore name the namespace,
            /// since a bare Fire or Light would be ambiguous and fail to compile.
            /// </summary>
            public static class Wands
            {
                #region Wands
                public static readonly WandInfo Fire = new WandInfo("Wand of Fire", 8, 175, ItemFlags.EnemyUsesOnPlayer, 
                    (info, id, level) => new Dungeon.Items.Wands.Fire(info, id, level));
                public static readonly WandInfo Cold = new WandInfo("Wand of Cold", 8, 175, ItemFlags.EnemyUsesOnPlayer, 
                    (info, id, level) => new Dungeon.Items.Wands.Cold(info, id, level));
                public static readonly WandInfo Light = new WandInfo("Wand of Light", 15, 100, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Wands.Light(info, id, level));
                public static readonly WandInfo Lightning = new WandInfo("Wand of Lightning", 8, 175, ItemFlags.EnemyUsesOnPlayer, 
                    (info, id, level) => new Dungeon.Items.Wands.Lightning(info, id, level));
                public static readonly WandInfo MagicMissile = new WandInfo("Wand of Magic Missile", 8, 150, ItemFlags.EnemyUsesOnPlayer, 
                    (info, id, level) => new Dungeon.Items.Wands.MagicMissile(info, id, level));
                /// <summary>
                /// Together with the Teleportation scroll, this is the only entry marked
                /// EscapeItem. Both pair it with EnemyUsesDefensivelyOnSelf.
                /// </summary>
                public static readonly WandInfo Teleport = new WandInfo("Wand of Teleport", 8, 200,
                    ItemFlags.EnemyUsesDefensivelyOnSelf | ItemFlags.EscapeItem, (info, id, level) => new Dungeon.Items.Wands.Teleport(info, id, level));
                /// <summary>
                /// Flagged EnemyUsesOnSelf, while the Create Monster scroll is flagged
                /// EnemyUsesOnPlayer. The two build different types, one from each namespace.
                /// </summary>
                public static readonly WandInfo CreateMonster = new WandInfo("Wand of Create Monster", 15, 200, ItemFlags.EnemyUsesOnSelf,
                    (info, id, level) => new Dungeon.Items.Wands.CreateMonster(info, id, level));
                public static readonly WandInfo Sleep = new WandInfo("Wand of Sleep", 8, 175, ItemFlags.EnemyUsesOnPlayer, 
                    (info, id, level) => new Dungeon.Items.Wands.Sleep(info, id, level));
                #endregion
            }
            #endregion
            #region Scrolls
            /// <summary>
            /// ScrollInfo takes the same arguments as PotionInfo: name, one number, flags and
            /// factory.
            /// </summary>
            public static class Scrolls
            {
                public static readonly ScrollInfo EnchantArmor = new ScrollInfo("Scroll of Enchant Armor", 60, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Scrolls.EnchantArmor(info, id, level));
                public static readonly ScrollInfo DestroyArmor = new ScrollInfo("Scroll of Destroy Armor", 100, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Scrolls.DestroyArmor(info, id, level));
                public static readonly ScrollInfo RemoveCurse = new ScrollInfo("Scroll of Remove Curse", 80, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Scrolls.RemoveCurse(info, id, level));
                public static readonly ScrollInfo EnchantWeapon = new ScrollInfo("Scroll of Enchant Weapon", 60, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Scrolls.EnchantWeapon(info, id, level));
                public static readonly ScrollInfo CreateMonster = new ScrollInfo("Scroll of Create Monster", 200, ItemFlags.EnemyUsesOnPlayer,
                    (info, id, level) => new Dungeon.Items.Scrolls.CreateMonster(info, id, level));
                public static readonly ScrollInfo Light = new ScrollInfo("Scroll of Light", 50, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Scrolls.Light(info, id, level));
                /// <summary>
                /// The field is named Teleportation but builds Dungeon.Items.Scrolls.Teleport, so
                /// the type and the field do not share a name.
                /// </summary>
                public static readonly ScrollInfo Teleportation = new ScrollInfo("Scroll of Teleportation", 100, 
                    ItemFlags.EnemyUsesDefensivelyOnSelf | ItemFlags.EscapeItem, (info, id, level) => new Dungeon.Items.Scrolls.Teleport(info, id, level));
                public static readonly ScrollInfo Identify = new ScrollInfo("Scroll of Identify", 20, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Scrolls.Identify(info, id, level));
                public static readonly ScrollInfo MagicMapping = new ScrollInfo("Scroll of Magic Mapping", 100, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Scrolls.MagicMapping(info, id, level));
                public static readonly ScrollInfo Amnesia = new ScrollInfo("Scroll of Amnesia", 200, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Scrolls.Amnesia(info, id, level));
                public static readonly ScrollInfo Fire = new ScrollInfo("Scroll of Fire", 100, ItemFlags.None, 
                    (info, id, level) => new Dungeon.Items.Scrolls.Fire(info, id, level));
            }
            #endregion
            #region Books
            /// <summary>
            /// BookInfo takes only a name, a number and a SpellType; unlike the other descriptors
            /// in Items, no factory is passed. Each of the fifteen fields carries the SpellType of
            /// the same name.
            /// </summary>
            public static class Books
            {
                public static readonly BookInfo CreateMonster = new BookInfo("Book of Create Monster", 200, SpellType.CreateMonster);
                public static readonly BookInfo Cold = new BookInfo("Book of Cold",400, SpellType.Cold);
                public static readonly BookInfo CureBlindness = new BookInfo("Book of Cure Blindness", 200, SpellType.CureBlindness);
                public static readonly BookInfo Fire = new BookInfo("Book of Fire", 400, SpellType.Fire);
                public static readonly BookInfo ForceBolt = new BookInfo("Book of Force Bolt", 100, SpellType.ForceBolt);
                public static readonly BookInfo Healing = new BookInfo("Book of Healing", 100, SpellType.Healing);
                public static readonly BookInfo MagicMissile = new BookInfo("Book of Magic Missile", 200, SpellType.MagicMissile);
                public static readonly BookInfo Light = new BookInfo("Book of Light", 100, SpellType.Light);
                public static readonly BookInfo SelfHaste = new BookInfo("Book of Self Haste", 300, SpellType.SelfHaste);
                public static readonly BookInfo RemoveCurse = new BookInfo("Book of Remove Curse", 300, SpellType.RemoveCurse);
                public static readonly BookInfo ExtraHealing = new BookInfo("Book of Extra Healing", 300, SpellType.ExtraHealing);
                public static readonly BookInfo CureSickness = new BookInfo("Book of Cure Sickness", 300, SpellType.CureSickness);
                public static readonly BookInfo Identify = new BookInfo("Book of Identify", 300, SpellType.Identify);
                public static readonly BookInfo Protection = new BookInfo("Book of Protection", 100, SpellType.Protection);
                public static readonly BookInfo Blink = new BookInfo("Book of Blink", 100, SpellType.Blink);
            }
            #endregion
            #region Weapons
            /// <summary>
            /// WeaponInfo arguments run: name, tile, material, two numbers, skill, HitBonus, two
            /// WeaponDamageInfo values, ItemFlags, WeaponFlags, an optional base ItemInfo, then the
            /// factory. Most fields are typed ItemInfo, so reading WeaponInfo members through them
            /// needs a cast; only the three arrows are typed WeaponInfo.
            /// </summary>
            public class Weapons
            {
                /// <summary>
                /// The daggers and the knife are flagged ThrowingItem, without NeverStacks. The
                /// other plain melee weapons carry NeverStacks instead, and so do Sting and
                /// Magicbane even though they use the dagger skill.
                /// </summary>
                public static readonly ItemInfo OrcishDagger =  new WeaponInfo("Orcish Dagger", ETile.OrcishDagger, 
                    Material.Iron, 10, 4, ESkill.WeaponDagger, HitBonus.C2, new WeaponDamageInfo(DmgFunc.D3),
                    new WeaponDamageInfo(DmgFunc.D3), ItemFlags.ThrowingItem, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo Dagger = new WeaponInfo("Dagger", 
                    ETile.Dagger, Material.Iron, 10, 4, ESkill.WeaponDagger, HitBonus.C2, new WeaponDamageInfo(DmgFunc.D4),
                    new WeaponDamageInfo(DmgFunc.D3), ItemFlags.ThrowingItem, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo SilverDagger = new WeaponInfo("Silver Dagger", 
                    ETile.SilverDagger, Material.Silver, 12, 40, ESkill.WeaponDagger, HitBonus.C2, new WeaponDamageInfo(DmgFunc.D4),
                    new WeaponDamageInfo(DmgFunc.D3), ItemFlags.ThrowingItem, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo ElvenDagger = new WeaponInfo("Elven Dagger", 
                    ETile.ElvenDagger, Material.Wood, 10, 4, ESkill.WeaponDagger, HitBonus.C2, new WeaponDamageInfo(DmgFunc.D5),
                    new WeaponDamageInfo(DmgFunc.D3), ItemFlags.ThrowingItem, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo Knife = new WeaponInfo("Knife", 
                    ETile.Knife, Material.Iron, 5, 4, ESkill.WeaponKnife, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D3),
                    new WeaponDamageInfo(DmgFunc.D2), ItemFlags.ThrowingItem, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo Axe = new WeaponInfo("Axe", 
                    ETile.Axe, Material.Iron, 60, 8, ESkill.WeaponAxe, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D6),
                    new WeaponDamageInfo(DmgFunc.D4), ItemFlags.NeverStacks, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo BattleAxe = new WeaponInfo("Battle Axe", 
                    ETile.BattleAxe, Material.Iron, 120, 40, ESkill.WeaponAxe, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D8PlusD4),
                    new WeaponDamageInfo(DmgFunc.D8PlusD4x2), ItemFlags.NeverStacks, WeaponFlags.TwoHanded,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo OrcishShortSword = new WeaponInfo("Orcish Short Sword",
                    ETile.OrcishShortSword, Material.Iron, 30, 10, ESkill.WeaponShortSword, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D5),
                    new WeaponDamageInfo(DmgFunc.D8), ItemFlags.NeverStacks, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo ShortSword = new WeaponInfo("Short Sword",
                    ETile.ShortSword, Material.Iron, 30, 10, ESkill.WeaponShortSword, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D6),
                    new WeaponDamageInfo(DmgFunc.D8), ItemFlags.NeverStacks, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo LongSword = new WeaponInfo("Long Sword", 
                    ETile.LongSword, Material.Iron, 40, 15, ESkill.WeaponLongSword, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D8),
                    new WeaponDamageInfo(DmgFunc.D10), ItemFlags.NeverStacks, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo Club = new WeaponInfo("Club", ETile.Club, 
                    Material.Wood, 30, 3, ESkill.WeaponClub, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D6),
                    new WeaponDamageInfo(DmgFunc.D3), ItemFlags.NeverStacks, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo Mace = new WeaponInfo("Mace", ETile.Mace, 
                    Material.Iron, 30, 5, ESkill.WeaponMace, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D6Plus1),
                    new WeaponDamageInfo(DmgFunc.D6), ItemFlags.NeverStacks, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo WarHammer = new WeaponInfo("War Hammer", 
                    ETile.WarHammer, Material.Iron, 50, 5, ESkill.WeaponHammer, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D4_plus1),
                    new WeaponDamageInfo(DmgFunc.D4), ItemFlags.NeverStacks, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                public static readonly ItemInfo Scimitar = new WeaponInfo("Scimitar", 
                    ETile.Scimitar, Material.Iron, 40, 15, ESkill.WeaponScimitar, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D8),
                    new WeaponDamageInfo(DmgFunc.D8), ItemFlags.NeverStacks, WeaponFlags.None,
                    (info, id, level) => new Weapon(info, id, level));
                /// <summary>
                /// Builds a Staff object rather than a plain Weapon and uses the tile ETile.Staff.
                /// Along with Battle Axe and Cleaver, it is one of the three weapons marked
                /// TwoHanded.
                /// </summary>
                public static readonly ItemInfo QuarterStaff = new WeaponInfo("QuarterStaff", 
                    ETile.Staff, Material.Wood, 30, 5, ESkill.WeaponQuarterStaff, HitBonus.C0, new WeaponDamageInfo(DmgFunc.D6),
                    new WeaponDamageInfo(DmgFunc.D6), ItemFlags.NeverStacks, WeaponFlags.TwoHanded,
                    (info, id, level) => new Staff(info, id, level));
                public static readonly ItemInfo UnicornHorn = new WeaponInfo("Unicorn Horn", 
                    ETile.UnicornHorn, Material.Bone, 20, 100, ESkill.WeaponUnicornHorn, HitBonus.C1, new WeaponDamageInfo(DmgFunc.D12),
                    new WeaponDamageInfo(DmgFunc.D12), ItemFlags.NeverStacks, WeaponFlags.None,
                    (info, id, level) => new UnicornHorn(info, id, level));
                /// <summary>
                /// Passes BattleAxe as its base item, so BattleAxe must be declared above. A field
                /// whose initialiser has not yet run would be passed as null. The object
                /// initialiser sets ErodeProof on every weapon this factory creates, right after
                /// the Weapon constructor returns, so it overrides any value the constructor set.
                /// </summary>
                public static readonly ItemInfo Cleaver = new WeaponInfo("Cleaver", ETile.Cleaver, Material.Iron, 120, 40, ESkill.WeaponAxe, 
                                    HitBonus.D3, new WeaponDamageInfo(DmgFunc.D8PlusD4PlusD6), new WeaponDamageInfo(DmgFunc.D6x2PlusD4x2), 
                                    ItemFlags.NeverStacks | ItemFlags.NoAPrefix, WeaponFlags.TwoHanded,
                                    BattleAxe, (info, id, level) => new Weapon(info, id, level){ErodeProof = true});
                /// <summary>
                /// Uses ElvenDagger as its base item, as Magicbane does, so ElvenDagger must stay
                /// above both. The factory builds a Sting object and sets ErodeProof in the same
                /// way as Cleaver.
                /// </summary>
                public static readonly ItemInfo Sting = new WeaponInfo("Sting", ETile.Sting, Material.Wood, 10, 4, ESkill.WeaponDagger, HitBonus.D5,
                                    new WeaponDamageInfo(DmgFunc.D5), new WeaponDamageInfo(DmgFunc.D3),
                                    ItemFlags.NeverStacks | ItemFlags.NoAPrefix, WeaponFlags.None, ElvenDagger, 
                                    (info,id,level) => new Sting(info,id,level){ErodeProof = true});
                public static readonly ItemInfo Magicbane = new WeaponInfo("Magicbane", ETile.Magicbane, Material.Iron, 10, 3500, ESkill.WeaponDagger, 
                                    HitBonus.D3_plus2, new WeaponDamageInfo(DmgFunc.D4), new WeaponDamageInfo(DmgFunc.D4),
                                    ItemFlags.NeverStacks | ItemFlags.NoAPrefix, WeaponFlags.None, ElvenDagger, 
                                    (info,id,level) => new Magicbane(info,id,level){ErodeProof = true});
                /// <summary>
                /// Uses LongSword as its base item and a plain Weapon factory with ErodeProof set.
                /// Ogresmasher follows the same pattern with WarHammer as its base and its own
                /// Ogresmasher type.
                /// </summary>
                public static readonly ItemInfo Excalibur = new WeaponInfo("Excalibur", ETile.Excalibur, Material.Iron, 40, 4000, ESkill.WeaponLongSword,
                                    HitBonus.D5, new WeaponDamageInfo(DmgFunc.D10PlusD8), new WeaponDamageInfo(DmgFunc.D12PlusD10),
                                    ItemFlags.NeverStacks | ItemFlags.NoAPrefix, WeaponFlags.None, LongSword, 
                                    (info,id,level) => new Weapon(info,id,level){ErodeProof = true});
                public static readonly ItemInfo Ogresmasher = new WeaponInfo("Ogresmasher", ETile.Ogresmasher, Material.Iron, 50, 4000, ESkill.WeaponHammer,
                                    HitBonus.D5, new WeaponDamageInfo(DmgFunc.D4_plus1), new WeaponDamageInfo(DmgFunc.D4),
                                    ItemFlags.NeverStacks | ItemFlags.NoAPrefix, WeaponFlags.None, WarHammer, 
                                    (info,id,level) => new Ogresmasher(info,id,level){ErodeProof = true});
                /// <summary>
                /// Each arrow factory passes a second tile, the matching *Shot value, to Arrow in
                /// addition to info, id and level. The tile in the WeaponInfo and the one handed to
                /// Arrow are separate values. All three arrows are flagged Ammo.
                /// </summary>
                public static readonly WeaponInfo Arrow = new WeaponInfo("Arrow", ETile.Arrow, Material.Iron, 1, 2, 
                                    ESkill.WeaponBow, HitBonus.C0, 
                                    new WeaponDamageInfo(DmgFunc.D6), new WeaponDamageInfo(DmgFunc.D6), ItemFlags.Ammo, WeaponFlags.None, 
                                    (info, id, level) => new Arrow(info, id, level, ETile.ArrowShot));
                public static readonly WeaponInfo ElvenArrow = new WeaponInfo("Elven Arrow", ETile.ElvenArrow, Material.Wood, 1, 2, 
                                    ESkill.WeaponBow,
                                    HitBonus.C0, new WeaponDamageInfo(DmgFunc.D7), new WeaponDamageInfo(DmgFunc.D6), ItemFlags.Ammo, WeaponFlags.None, 
                                    (info, id, level) => new Arrow(info, id, level, ETile.ElvenArrowShot));
                public static readonly WeaponInfo SilverArrow = new WeaponInfo("Silver Arrow", ETile.SilverArrow, Material.Silver, 1, 2, 
                                    ESkill.WeaponBow,
                                    HitBonus.C0, new WeaponDamageInfo(DmgFunc.D6), new WeaponDamageInfo(DmgFunc.D6), ItemFlags.Ammo, WeaponFlags.None,
                                    (info, id, level) => new Arrow(info, id, level, ETile.SilverArrowShot));
            }
            #endregion
            #region Armor
            /// <summary>
            /// Inside this class the name Armor means the class itself. Every plain armor factory
            /// therefore writes Dungeon.Items.Armor.Armor, since a bare Armor would name this class
            /// rather than the item type.
            /// </summary>
            public class Armor
            {
                #region Boots
                /// <summary>
                /// The armor descriptors share one argument order: name, tile, material, four
                /// numbers, then the factory. The third number is 10 for Speed Boots, -10 for Boots
                /// of Molasses and 0 for the other boots, so it can be negative.
                /// </summary>
                public static class Boots
                {
                    /// <summary>
                    /// The field is LowBoots, while the display name is "Cowboy Boots" and the tile
                    /// is ETile.Boots5, so searching for either text finds only one of the two.
                    /// </summary>
                    public static readonly ItemInfo LowBoots = new BootsInfo("Cowboy Boots", ETile.Boots5, Material.Leather, 10, 1, 0, 8, 
                                                                      (info, id, level) => new Dungeon.Items.Armor.Armor(info, id, level));
                    public static readonly ItemInfo IronShoes = new BootsInfo("Iron Shoes", ETile.IronShoes, Material.Iron, 50, 2, 0, 16, 
                                                                       (info, id, level) => new Dungeon.Items.Armor.Armor(info, id, level));
                    public static readonly ItemInfo HighBoots = new BootsInfo("High Boots", ETile.HighBoots, Material.Leather, 20, 2, 0, 12, 
                                                                       (info, id, level) => new Dungeon.Items.Armor.Armor(info, id, level));
                    public static readonly ItemInfo SpeedBoots = new BootsInfo("Speed Boots", ETile.Boots1, Material.Leather, 20, 1, 10, 50, 
                                                                       (info, id, level) => new SpeedBoots(info, id, level));
                    public static readonly ItemInfo ElvenBoots = new BootsInfo("Elven Boots", ETile.Boots2, Material.Leather, 15, 1, 0, 8, 
                                                                        (info, id, level) => new ElvenBoots(info, id, level));
                    public static readonly ItemInfo LevitationBoots = new BootsInfo("Levitation Boots", ETile.Boots3, Material.Leather, 15, 1, 0, 30, 
                                                                        (info, id, level) => new LevitationBoots(info, id, level));
                    public static readonly ItemInfo BootsOfMolasses = new BootsInfo("Boots of Molasses", ETile.Boots4, Material.Leather, 15, 1, -10, 30, 
                                                                        (info, id, level) => new BootsOfMolasses(info, id, level));
                }
                #endregion
                #region Helm
                /// <summary>
                /// Several helms share a tile value. Helmet, Helm of Brilliance and Helm of
                /// Telepathy all use ETile.DwarvishIronHelm, and Cornuthaum and Dunce Hat both use
                /// ETile.ConicalHat. An ETile value therefore does not pick out one item; the
                /// descriptor field does.
                /// </summary>
                public static class Helm
                {
                    public static readonly ItemInfo ElvenLeatherHelm = new HelmInfo("Elven Leather Helm", 
                        ETile.ElvenLeatherHelm, Material.Leather, 3, 1, 0, 8,(info, id, level) => new Dungeon.Items.Armor.Armor(info, id, level));
                    public static readonly ItemInfo OrcishHelm = new HelmInfo("Orcish Helm", ETile.OrcishHelm,
                        Material.Iron, 30, 1, 0, 10, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo DwarvishIronHelm = new HelmInfo("Dwarvish Iron Helm", ETile.DwarvishIronHelm,
                        Material.Iron, 40, 2, 0, 20, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo Fedora = new HelmInfo("Fedora", ETile.Fedora, Material.Cloth, 3, 0, 0, 1,
                                                                                    (info, id, level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo Cornuthaum = new HelmInfo("Cornuthaum", ETile.ConicalHat, Material.Cloth, 4, 0, 0, 80,
                                                                                    (info, id, level) => new Cornuthaum(info,id,level));
                    public static readonly ItemInfo DunceCap = new HelmInfo("Dunce Hat", ETile.ConicalHat, Material.Cloth, 4, 0, 0, 1,
                                                                                    (info, id, level) => new DunceCap(info,id,level));
                    public static readonly ItemInfo Helmet = new HelmInfo("Helmet", ETile.DwarvishIronHelm,
                        Material.Iron, 30, 1, 0, 10, (info,id,level) => new Helmet(info,id,level));
                    public static readonly ItemInfo HelmOfBrilliance = new HelmInfo("Helm of Brilliance", ETile.DwarvishIronHelm,
                        Material.Iron, 50, 1, 0, 50, (info,id,level) => new HelmOfBrilliance(info, id, level));
                    public static readonly ItemInfo HelmOfTelepathy = new HelmInfo("Helm of Telepathy", ETile.DwarvishIronHelm,
                        Material.Iron, 50, 1, 0, 50, (info, id, level) => new HelmOfTelepathy(info, id, level));
                }
                #endregion
                #region Body Armor
                public static class BodyArmor
                {
                    /// <summary>
                    /// GreenDragonScales builds DragonScales. The next field, GreenDragonScale, one
                    /// letter shorter, is the scalemail and builds DragonArmor with tile
                    /// ETile.DragonScale.
                    /// </summary>
                    public static readonly ItemInfo GreenDragonScales = new BodyArmorInfo("Green Dragon Scales",
                        ETile.GreenDragonScales, Material.DragonScale, 40, 3, 0, 500, (info, id, level) => new DragonScales(info, id, level));
                    public static readonly ItemInfo GreenDragonScale = new BodyArmorInfo("Green Dragon Scalemail",
                        ETile.DragonScale, Material.DragonScale, 40, 9, 0, 900, (info,id,level) => new DragonArmor(info,id,level));
                    public static readonly ItemInfo PlateMail = new BodyArmorInfo("Platemail",
                        ETile.Platemail, Material.Iron, 450, 7, 0, 600, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo BronzePlateMail = new BodyArmorInfo("Bronze Platemail",
                        ETile.BronzePlatemail, Material.Copper, 450, 6, 0, 400, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo DwarvishMithrilCoat = new BodyArmorInfo("Dwarvish Mithril Coat",
                        ETile.DwarvishMithrilCoat, Material.Mithril, 150, 6, 0, 240, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo ElvenMithrilCoat = new BodyArmorInfo("Elven Mithril Coat",
                        ETile.ElvenMithrilCoat, Material.Mithril, 150, 5, 0, 240, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo Chainmail = new BodyArmorInfo("Chainmail",
                        ETile.Chainmail, Material.Iron, 300, 5, 0, 75, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo OrcishChainmail = new BodyArmorInfo("Orcish Chainmail",
                        ETile.OrcishChainmail, Material.Iron, 300, 4, 0, 75, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo Scalemail = new BodyArmorInfo("Scalemail", 
                        ETile.Scalemail, Material.Iron, 250, 4, 0, 45, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo StuddedLeather = new BodyArmorInfo("Studded Leather Armor",
                        ETile.StuddedLeather, Material.Leather, 200, 3, 0, 15, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo RingMail = new BodyArmorInfo("Ring mail", ETile.RingMail, Material.Iron, 250, 3, 0, 250,
                        (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo LeatherArmor = new BodyArmorInfo("Leather Armor", ETile.LeatherArmor,
                        Material.Leather, 150, 2, 0, 5, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                }
                #endregion
                #region Cloak
                /// <summary>
                /// The three magic cloaks share ETile.MagicCloak. Their third number is 2 for
                /// Protection and 10 for Magic Resistance and Displacement, while the plain cloaks
                /// pass 0.
                /// </summary>
                public static class Cloak
                {
                    public static readonly ItemInfo Orcish = new CloakInfo("Orcish Cloak", 
                        ETile.OrcishCloak, Material.Cloth, 10, 0, 0, 40, (info, id, level) => new Dungeon.Items.Armor.Armor(info, id, level));
                    public static readonly ItemInfo Dwarvish = new CloakInfo("Dwarvish Cloak",
                        ETile.DwarvishCloak, Material.Cloth, 10, 0, 0, 50, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo Robe = new CloakInfo("Robe", ETile.Robe,
                        Material.Cloth, 15, 2, 0, 50, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo Leather = new CloakInfo("Leather Cloak",
                        ETile.LeatherCloak, Material.Leather, 15, 1, 0, 40, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo Protection = new CloakInfo("Cloak of Protection",
                        ETile.MagicCloak, Material.Cloth, 10, 1, 2, 50, (info,id,level) => new CloakOfProtection(info,id,level));
                    public static readonly ItemInfo MagicResistance = new CloakInfo("Cloak of Magic Resistance",
                        ETile.MagicCloak, Material.Cloth, 10, 1, 10, 60, (info,id,level) => new CloakOfMagicResistance(info,id,level));
                    public static readonly ItemInfo Displacement = new CloakInfo("Cloak of Displacement",
                        ETile.MagicCloak, Material.Cloth, 10, 1, 10, 50, (info,id,level) => new CloakOfDisplacement(info,id,level));
                }
                #endregion
                #region Gloves
                public static class Gloves
                {
                    public static readonly ItemInfo Leather = new GlovesInfo("Leather Gloves",
                        ETile.LeatherGloves, Material.Leather, 10, 1, 0, 8, (info, id, level) => new Dungeon.Items.Armor.Armor(info, id, level));
                    /// <summary>
                    /// The field and display name say Power, but the factory builds a
                    /// GlovesOfStrength object. Dexterity builds GlovesOfDexterity, and both pass 1
                    /// as their third number.
                    /// </summary>
                    public static readonly ItemInfo Power = new GlovesInfo("Gauntlets of Power", ETile.MagicGloves1,
                        Material.Iron, 30, 1, 1, 50, (info,id,level) => new GlovesOfStrength(info,id,level));
                    public static readonly ItemInfo Dexterity = new GlovesInfo("Gauntlets of Dexterity",
                        ETile.MagicGloves2, Material.Leather, 10, 1, 1, 50, (info,id,level) => new GlovesOfDexterity(info,id,level));
                }
                #endregion
                #region Shields
                public static class Shields
                {
                    public static readonly ItemInfo SmallShield = new ShieldInfo("Small Shield", ETile.RoundShield,
                        Material.Wood, 30, 1, 0, 3, (info, id, level) => new Dungeon.Items.Armor.Armor(info, id, level));
                    public static readonly ItemInfo OrcishShield = new ShieldInfo("Orcish Shield", ETile.OrcishShield,
                        Material.Wood, 50, 1, 0, 7, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                    public static readonly ItemInfo LargeShield = new ShieldInfo("Large Shield", ETile.LargeShield,
                        Material.Iron, 100, 2, 0, 10, (info,id,level) => new Dungeon.Items.Armor.Armor(info,id,level));
                }
                #endregion
            }
            #endregion
            #region Comestibles
            /// <summary>
            /// ComestibleInfo takes the tile before the name, the reverse of ItemInfo and
            /// WeaponInfo. A swap would fail to compile because the two types differ. After the
            /// name come three numbers, the flags, an eat effect and the factory.
            /// </summary>
            public static class Comestibles
            {
                public static readonly ComestibleInfo FoodRation = new ComestibleInfo(ETile.FoodRation, "Food Ration", 20, 45, 800, 
                    ComestibleFlags.HumanFood, Dungeon.Monsters.NutritionInfo.BasicEatEffect("great"), 
                    (info, id, level) => new Comestible(info, id, level));
                public static readonly ComestibleInfo Cherry = new ComestibleInfo(ETile.Cherry, "Cherry", 2, 7, 150, 
                    ComestibleFlags.HumanFood, Dungeon.Monsters.NutritionInfo.BasicEatEffect("sweet"), (info, id, level) => new Comestible(info, id, level));
                public static readonly ComestibleInfo Cheese = new ComestibleInfo(ETile.Cheese, "Cheese", 2, 10, 250, 
                    ComestibleFlags.HumanFood, Dungeon.Monsters.NutritionInfo.BasicEatEffect("great"), (info, id, level) => new Comestible(info, id, level));
                /// <summary>
                /// Unlike the three foods above, it passes 0 for its first and third numbers,
                /// ComestibleFlags.None instead of HumanFood, and NutritionInfo.EmptyEatingEffects
                /// instead of a BasicEatEffect text. Its factory builds a Corpse object rather than
                /// a Comestible.
                /// </summary>
                public static readonly ComestibleInfo Corpse = new ComestibleInfo(ETile.Corpse, "Corpse", 0, 5, 0, 
                    ComestibleFlags.None, Dungeon.Monsters.NutritionInfo.EmptyEatingEffects, (info, id, level) => new Corpse(info, id, level));
            }
            #endregion
            #region Tools
            public static class Tools
            {
                public static readonly ItemInfo Container = new ItemInfo("Chest", ETile.Chest, Material.Wood, 600, 16, ItemFlags.NeverStacks,
                    (info,id,level) => new Dungeon.Items.Tools.Container(info, id, level), null);
                /// <summary>
                /// BowExtraInfo is filled with an object initialiser, so only UsageRanking is set
                /// here and every other property keeps its BowExtraInfo default. UsageRanking is 3
                /// for Bow, 2 for Elven Bow and 1 for Brahmastra.
                /// </summary>
                public static readonly ItemInfo Bow = new ItemInfo("Bow", ETile.Bow, Material.Wood, 30, 60, ItemFlags.NeverStacks, 
                    (info, id, level) => new Dungeon.Items.Tools.Bow(info, id, level),
                    new BowExtraInfo{UsageRanking = 3});
                public static readonly ItemInfo ElvenBow = new ItemInfo("Elven Bow", ETile.ElvenBow, Material.Wood, 30, 60, ItemFlags.NeverStacks,
                    (info, id, level) => new Dungeon.Items.Tools.Bow(info, id, level),
                    new BowExtraInfo {ElvenDamageBonus = DmgFunc.One, ElvenMultishotBonus = 1, HitBonus = HitBonus.C1, UsageRanking = 2});
                /// <summary>
                /// Passes ElvenBow as a base item before its factory, so ElvenBow must be
                /// initialised first, which its earlier declaration ensures. Its BowExtraInfo sets
                /// ElvenDamageBonus and ElvenMultishotBonus to the same values ElvenBow's
                /// initialiser uses, raises HitBonus from C1 to C5 and adds DamageBonus Seven.
                /// These are separate values, so editing ElvenBow's initialiser does not change
                /// them.
                /// </summary>
                public static readonly ItemInfo Brahmastra = new ItemInfo("Brahmastra", ETile.Brahmastra, 
                                      Material.Wood, 30, 4000, ItemFlags.NeverStacks | ItemFlags.NoAPrefix, ElvenBow,
                    (info,id,level) => new Dungeon.Items.Tools.Bow(info,id,level),
                    new BowExtraInfo { ElvenDamageBonus = DmgFunc.One, ElvenMultishotBonus = 1, HitBonus = HitBonus.C5, 
                        DamageBonus = DmgFunc.Seven, UsageRanking = 1 });
            }
            #endregion
        }
        #endregion
        #region Mogade
        /// <summary>
        /// Holds int codes, one per platform and edition named in each field, running from 1 to 9.
        /// Nothing in this class reads them, and as consts they are used without initialising
        /// anything.
        /// </summary>
        public static class Mogade
        {
            public const int Log_State_NewWorld_WP7_Free = 1;
            public const int Log_State_NewWorld_WP8_Free = 2;
            public const int Log_State_NewWorld_Win8_Free = 3;
            public const int Log_State_NewWorld_Win8_Premium = 4;
            public const int Log_State_NewWorld_Win8_Trial = 5;
            public const int Log_State_NewWorld_WP7_Premium = 6;
            public const int Log_State_NewWorld_WP7_Trial = 7;
            public const int Log_State_NewWorld_WP8_Premium = 8;
            public const int Log_State_NewWorld_WP8_Trial = 8;
            public const int Log_State_NewWorld_Droid = 9;
        }
        #endregion
    }
}
