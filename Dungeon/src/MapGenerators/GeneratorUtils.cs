/*
 * Holds shared steps that map generators run on a finished Level layout: seeding the random
 * generator, placing stairs, and scattering items, monsters, traps, fountains and orb columns.
 * Most steps choose a square with level.RandomNonWallRoomSquareWithConditions and a predicate, and
 * skip the placement when it returns null. The GlobalSettings flags force extra content for
 * testing. The placers reject squares that already hold a Feature. LoadRandomMonsters finds the
 * starting room on depth 1 by looking for Stairs features, so it relies on
 * GenerateNonAdjacentStairs having run earlier.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Dungeon.Features;
using Dungeon.Monsters;

namespace Dungeon.MapGenerators
{
    /// <summary>
    /// Pairs a level-loading delegate with how many times to call it and a text description. Type
    /// is always typeof(Delegate). The count-based constructor leaves Description null, and the
    /// description-based one sets NumberCalls to 1.
    /// </summary>
    public class LevelLoaderFuncDescription
    {
        public Type Type;
        public LevelLoaderFunc Call;
        public int NumberCalls;
        public string Description;

        public LevelLoaderFuncDescription(LevelLoaderFunc loader, string Description)
        {
            this.Description = Description;
            Call = loader;
            Type = typeof(Delegate);
            NumberCalls = 1;
        }

        public LevelLoaderFuncDescription(LevelLoaderFunc loader, int numberCalls)
        {
            Call = loader;
            Type = typeof(Delegate);
            NumberCalls = numberCalls;
        }
    }

    public static class GeneratorUtils
    {
        /// <summary>
        /// Reseeds only when a debugger is attached, using the hash of the level's ID string;
        /// otherwise the shared generator state is left as it is.
        /// </summary>
        public static void SeedRandom(Level level)
        {
            if(Debugger.IsAttached)
                Util.SeedRandom(level.ID.GetHashCode());
        }

        /// <summary>
        /// Places one Stairs feature per level link. Each placed stairs becomes a Feature that
        /// later iterations see, which keeps each new stairs out of the Circle5 area around earlier
        /// ones. The chosen square is used without a null check, so the level must have a
        /// qualifying square for every link.
        /// </summary>
        public static void GenerateNonAdjacentStairs(Level level)
        {
            Square sqStair = null;
            foreach (LevelLink stairs in level.LevelLinks)
            {
                sqStair = level.RandomNonWallRoomSquareWithConditions(sq2 =>
                {
                    if (sq2.Feature != null)
                        return false;
                    bool fInvalidStairsPos = false;
                    // The pattern callback returns false to stop the scan as soon as a stairs or
                    // shop square is found, and it records the rejection in fInvalidStairsPos.
                    Patterns.FindInSquares(level, sq2, Patterns.Pattern_Circle5, Patterns.Options.Default,
                        sq3 =>
                        {
                            if (sq3.Feature is Stairs)
                            {
                                fInvalidStairsPos = true;
                                return false;
                            }
                            if (sq3.IsShop)
                            {
                                fInvalidStairsPos = true;
                                return false;
                            }
                            return true;
                        });
                    if (fInvalidStairsPos)
                        return false;
                    return true;
                });
                var stairFeature = new Stairs(sqStair, stairs, level);
                sqStair.Feature = stairFeature;
            }
        }

        /// <summary>
        /// Each item, food or gold piece whose random square lookup returns null is dropped rather
        /// than retried.
        /// </summary>
        public static void LoadItems(Level level)
        {
            //Load random number of items
            int numItems = UnitTests.IsRunning ? 15 : Util.RandomBetween(5,6);
            for (; numItems > 0; numItems--)
            {
                Item item = Dungeon.Items.ItemGenerator.CreateRandomItem(level, Item.ItemGenerationType.RandomBUCEnchant);
                Square sqItem = RandomSquareToGenerateItem(level);
                if(sqItem != null)
                    sqItem.AddItem(item, level);
            }

            //Load food items
            while (Util.PercentChance(20))
            {
                Item item = Dungeon.Items.ItemGenerator.Instance.CreateRandomFood(level, Item.ItemGenerationType.RandomBUCEnchant);
                Square sqItem = RandomSquareToGenerateItem(level);
                if (sqItem != null)
                    sqItem.AddItem(item, level);
            }

            //Load gold items
            for (int percent = 95; Util.PercentChance(percent); percent -= 5)
            {
                Item item = Item.CreateItem(Constants.Items.Gold, level, Item.ItemGenerationType.UncursedZeroEnchant);
                Square sqItem = RandomSquareToGenerateItem(level);
                if (sqItem != null)
                    sqItem.AddItem(item, level);
            }
        }

        static bool ValidSquareToGenerateItem(Square sq)
        {
            // Item squares must be walkable, free of items and outside shops, which also keeps two
            // random items from stacking.
            return sq.CanMoveInto && !sq.HasItems && !sq.IsShop;
        }

        static Square RandomSquareToGenerateItem(Level level)
        {
            return level.RandomNonWallRoomSquareWithConditions(ValidSquareToGenerateItem);
        }

        /// <summary>
        /// The chosen square is not null-checked, so the condition must match at least one
        /// non-empty square.
        /// </summary>
        public static void AddRandomlyPlacedMonsters(Level level, MonsterInfo type, Monster.MonsterGenerationType generationType, int number, Func<Square, bool> condition)
        {
            for (int i = 0; i < number; i++)
            {
                Monster monster = level.MonsterLookup.CreateMonster(type, level).GetMonster(level);
                Square square = level.RandomNonEmptySquareWithConditions(condition);
                monster.Create(square.Coord, level, generationType);
            }
        }

        public static void AddRandomlyPlacedMonsters(Level level, MonsterInfo type, Monster.MonsterGenerationType generationType, int number)
        {
            AddRandomlyPlacedMonsters(level, type, generationType, number, sq => sq.CanMoveInto);
        }

        /// <summary>
        /// Unless CreateExtraNamedMobs is set, this runs only from depth 3 and then only 15% of the
        /// time. It adds one boosted named monster chosen from a higher difficulty.
        /// </summary>
        public static void LoadOutOfDepthMonster(Level level)
        {
            if(!GlobalSettings.CreateExtraNamedMobs)
            {
                if (level.ID.Depth < 3)
                    return;
                if (Util.PercentChance(85))
                    return;
            }

            // Difficulty above 12 is capped and the excess becomes extra experience levels; for
            // example difficulty 14 becomes 16, giving levelBoost 9 and difficulty 12. Values
            // below 3 are raised to 3.
            int difficulty = level.CurrentDifficulty + 2;
            int levelBoost = 1;
            if(difficulty > 12)
            {
                levelBoost = difficulty - 7;
                difficulty = 12;
            }
            if (difficulty < 3)
                difficulty = 3;

            var id = MonsterGenerator.GetRandomMonster(difficulty, level, true);
            Monster monster = id.GetMonster(level);
            if (monster == null)
                return;

            Square sq = level.RandomCanMoveIntoSquare();
            monster.NamedMobInfo = new NamedMobInfo();
            // The cast assumes the generated monster is an Enemy and throws InvalidCastException
            // otherwise.
            var enemy = (Enemy) monster;
            enemy.GenerateNamedMobInventory();
            monster.SetExperinceLevel(monster.ExperienceLevel + levelBoost);
            monster.Create(sq.Coord, level, Monster.MonsterGenerationType.AllowGroups);
        }

        public static void LoadMonsters(Level level, IEnumerable<Room> rooms)
        {
            // End game takes precedence (10 monsters), then depth 1 (5), then deeper than 20 (7);
            // every other level gets 6.
            int numMonsters = 6;
            if (level.World.IsInEndGame)
                numMonsters = 10;
            else if (level.ID.Depth == 1)
                numMonsters = 5;
            else if (level.ID.Depth > 20)
                numMonsters = 7;
            LoadRandomMonsters(level, numMonsters, rooms);
        }

        public static void LoadRandomMonsters(Level level, int totalMonsters, IEnumerable<Room> rooms)
        {
            // Depth 1 forbids groups, so a group roll cannot flood the first level.
            Monster.MonsterGenerationType generationType = level.ID.Depth == 1 ? Monster.MonsterGenerationType.NoGroups : Monster.MonsterGenerationType.AllowGroups;

            // Use the rooms to put in some monsters
            if (rooms != null)
            {
                // Places at most one monster per room and decrements the budget. Whatever remains
                // after the rooms is placed by the loop below.
                foreach (Room room in rooms)
                {
                    if (totalMonsters == 0)
                        break;
                    // Skip the starting room
                    if (level.ID.Depth == 1)
                    {
                        bool skip = false;
                        foreach (Square sq in room.InternalSquares)
                        {
                            // A stairs whose link has no ToLevel marks the room to skip.
                            if (sq.Feature is Stairs && ((Stairs)sq.Feature).LevelLink.ToLevel == null)
                            {
                                skip = true;
                                break;
                            }
                        }
                        if (skip)
                            continue;
                    }


                    //Try X times to find a square in this room with no monster or feature
                    for (int i = 0; i < 10; i++)
                    {
                        Square square = room.GetRandomInternalSquareInRoom();
                        // Accepts any walkable square that does not hold stairs; after 10 failed
                        // draws the room gets no monster.
                        if (square.CanMoveInto && (square.Feature == null || ! (square.Feature is Stairs)))
                        {
                            level.NewRandomMonster().Create(square.Coord, level, generationType);
                            totalMonsters--;
                            break;
                        }
                    }

                }
            }

            // Rooms didnt have enough so just randomly put them in
            for(int i = 0;i < totalMonsters; i++)
            {
                level.NewRandomMonster();
                Square square = level.RandomNonWallRoomSquareWithConditions(sq2 => sq2.CanMoveInto);
                if(square != null)
                    level.NewRandomMonster().Create(square.Coord, level, generationType);
            }
        }

        /// <summary>
        /// No webs above depth 6, one for depths 6-11 and two from 12 down; CreateExtraTraps forces
        /// 10.
        /// </summary>
        public static void LoadTraps(Level level)
        {
            int numTraps;
            if (level.ID.Depth < 6)
                numTraps = 0;
            else if (level.ID.Depth < 12)
                numTraps = 1;
            else
                numTraps = 2;
            if (GlobalSettings.CreateExtraTraps)
                numTraps = 10;
            for (int i = 0; i < numTraps; i++)
            {
                Square square = level.RandomNonWallRoomSquareWithConditions(sq2 => sq2.Feature == null && !sq2.IsShop && sq2.CanMoveInto);
                if (square != null)
                {
                    var trap = new Web(square, level);
                    square.Feature = trap;
                }
            }
        }

        public static void LoadFountains(Level level)
        {
            // Without the extra flag, 70% of levels get no fountain, and 10% of the rest get two,
            // so 3% of levels get two.
            if (!GlobalSettings.CreateExtraFountains && Util.PercentChance(70))
                return;

            int fountains = GlobalSettings.CreateExtraFountains || Util.PercentChance(10) ? 2 : 1;
            for (int i = 0; i < fountains; i++)
            {
                Square square = level.RandomNonWallRoomSquareWithConditions(sq2 => sq2.Feature == null && !sq2.IsShop && sq2.CanMoveInto);
                if (square != null)
                {
                    var fountain = new Fountain(square, level);
                    square.Feature = fountain;
                }
            }
        }

        /// <summary>
        /// Returns true while no orb exists yet, which a deepestOrbDepth of 0 stands for. Otherwise
        /// it refuses with chance 100 - 10×(levels since the deepest orb). For example depth 7 with
        /// the deepest orb at 4 gives a 70% refusal, and from 10 levels on it never refuses.
        /// </summary>
        public static bool ShouldCreateOrb(int depth, int deepestOrbDepth)
        {
            if (!GlobalSettings.CreateExtraOrbs)
            {
                // The closer to the final orb you get,
                // the more likely you are to see another
                int diff = depth - deepestOrbDepth;
                if (deepestOrbDepth != 0 && Util.PercentChance(100 - (diff * 10)))
                {    
                    return false;
                }
            }
            return true;
        }

        public static void LoadOrbColumns(Level level)
        {
            if (!ShouldCreateOrb(level.LevelId.Depth, level.World.DeepestOrb))
                return;

            Square square = level.RandomNonWallRoomSquareWithConditions(sq2 => sq2.Feature == null && !sq2.IsShop && sq2.CanMoveInto);
            if (square != null)
            {
                var column = new OrbColumn(square, level);
                square.Feature = column;
                // Passes the depth back to the world that supplies DeepestOrb for the next
                // ShouldCreateOrb check; this happens only when a column was actually placed.
                level.World.NotifyOrbGenerated(level.ID.Depth);
            }
        }

        /// <summary>
        /// Visits every coordinate of the fixed level size so each square's tile type is chosen.
        /// </summary>
        public static void GenerateTiles(Level level)
        {
            for (int x = 0; x < Constants.LEVEL_X_SIZE; x++)
            {
                for (int y = 0; y < Constants.LEVEL_Y_SIZE; y++)
                {
                    level.GenerateSquareTileType(x, y);
                }
            }
        }

        public static void ExploreIfDebugging(Level level)
        {
            if (GlobalSettings.ShowWholeMap)
            {
                level.MapWholeLevel();
            }  
        }

        public static void BasicLevelTests(Level level)
        {
        }

        public static void TestAllStairsConnected(Level level)
        {
        }

        public static void TestAllRoomsConnected(Level level, IList<Room> rooms)
        {
        }
    }
}
