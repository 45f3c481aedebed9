/*
 * Static helpers shared across the game: error reporting and assertions, direction and throwing
 * geometry, dice and chance rolls on one shared random generator, erosion rules, beam tracing,
 * message and UI hooks, and wording of game text. UI-facing operations go through static delegate
 * fields and one event that the host assigns or subscribes to, so ShowMessage, the info screens
 * and the item pickers depend on those being set first. Every random helper here draws from the
 * Random property, so SeedRandom makes later rolls repeatable. Failed assertions feed LogError,
 * which limits reports per session and per move. The Strings class builds player-versus-monster
 * phrasing for messages.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Dungeon.Items.Armor;
using Dungeon.Items.Scrolls;
using Dungeon.Items.Wands;
using Dungeon.Items.Potions;
using Dungeon.Items.Equipment.Weapons;
using Dungeon.Platform;
using Dungeon.Model;

namespace Dungeon
{
    /// <summary>
    /// Holds only static members, so its state (the generator, the game log, the report counters
    /// and the UI hooks) is shared by the whole process.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Counts calls that passed the session cap in LogError. After five counted calls, nothing
        /// more is sent this session.
        /// </summary>
        static int ErrorsReportedThisSession = 0;
        /// <summary>
        /// Set by the first report of a move. While it is set, later LogError calls send nothing.
        /// It is only ever set here, never cleared here.
        /// </summary>
        public static bool ErroredThisMove = false;

        /// <summary>
        /// Sends one error to both the platform logger and the REST service, with the player name,
        /// the version the world was started on, the crash log and a stack trace. Once the session
        /// is marked tampered it returns at once, without counting.
        /// </summary>
        public static void LogError(string title, string details)
        {
            if (World.IsTamperedThisSession) return;

            bool postToS3 = false;
            bool uploadSaveFile = false;
            postToS3 = true;
            // Save files are attached only for non-premium players.
            uploadSaveFile = ! GlobalSettings.Premium;
            // The cap check comes before the increment, so only counts 0 through 4 get past it,
            // giving at most five reports per session. A call then stopped by the per-move flag
            // below has still used up one of the five.
            if (ErrorsReportedThisSession > 4) return;
            ErrorsReportedThisSession++;
            if (ErroredThisMove) return;
            ErroredThisMove = true;            

            // In both calls below, a null name becomes an empty string and a missing world becomes
            // "noworld".
            var name = Platform.Platform.Instance.GetName();
            Platform.Platform.Instance.LogError(
                name == null ? "" : name.Name, 
                World.CurrentWorld == null ? "noworld" : World.CurrentWorld.VersionStartedOn, 
                title, 
                details,
                Logging.GetCompleteCrashLog(), 
                postToS3, 
                uploadSaveFile
            );
            // The call is not awaited, so LogError does not wait for this report to finish.
            RestService.ReportErrorAsync(
                name == null ? "" : name.Name, 
                104, 
                World.CurrentWorld == null ? "noworld" : World.CurrentWorld.VersionStartedOn, 
                Platform.Platform.Instance.PlatformID(), 
                title, 
                details, 
                Logging.GetCompleteCrashLog(),  
                postToS3, 
                uploadSaveFile, 
                Platform.Platform.Instance.GetStackTrace()
            );
        }

        /// <summary>
        /// When set, failed assertions go to this hook instead of being reported through LogError.
        /// </summary>
        public static Action<string> AssertFunc = null;

        public static void Assert(bool assertion)
        {
            Assert(assertion, null);
        }

        /// <summary>
        /// Does nothing for a true assertion. On failure, the description (null from the
        /// one-argument overload) becomes the error title and the current stack trace becomes the
        /// details.
        /// </summary>
        public static void Assert(bool assertion, string desc)
        {
            if (assertion) return;

            if (AssertFunc == null)
                LogError(desc, Platform.Platform.Instance.GetStackTrace());
            else
                AssertFunc(desc);
            
        }
        
        public delegate void ShowMessageDelegate(string str);

        /// <summary>
        /// Host-supplied sink for on-screen messages. ShowMessage asserts that it is set.
        /// </summary>
        public static ShowMessageDelegate ShowMessageFunc;

        /// <summary>
        /// Declares short namespace prefixes on the element currently being written, so
        /// data-contract serialized game types such as monsters, items and features can use them.
        /// XmlWriter only accepts these attributes while the start tag is still open, right after
        /// WriteStartElement and before any content.
        /// </summary>
        public static void WriteNamspaces(XmlWriter xmlWriter)
        {

            xmlWriter.WriteAttributeString("xmlns", "ar", null, "http://schemas.microsoft.com/2003/10/Serialization/Arrays");
            xmlWriter.WriteAttributeString("xmlns", "mo", null, "http://schemas.datacontract.org/2004/07/Dungeon.Monsters");
            xmlWriter.WriteAttributeString("xmlns", "it", null, "http://schemas.datacontract.org/2004/07/Dungeon.Items");
            xmlWriter.WriteAttributeString("xmlns", "fe", null, "http://schemas.datacontract.org/2004/07/Dungeon.Features");
            xmlWriter.WriteAttributeString("xmlns", "po", null, "http://schemas.datacontract.org/2004/07/Dungeon.Items.Potions");
            xmlWriter.WriteAttributeString("xmlns", "wa", null, "http://schemas.datacontract.org/2004/07/Dungeon.Items.Wands");
            xmlWriter.WriteAttributeString("xmlns", "sc", null, "http://schemas.datacontract.org/2004/07/Dungeon.Items.Scrolls");
            xmlWriter.WriteAttributeString("xmlns", "am", null, "http://schemas.datacontract.org/2004/07/Dungeon.Items.Armor");
            xmlWriter.WriteAttributeString("xmlns", "we", null, "http://schemas.datacontract.org/2004/07/Dungeon.Items.Equipment.Weapons");
            xmlWriter.WriteAttributeString("xmlns", "se", null, "http://schemas.microsoft.com/2003/10/Serialization/");
        }

        /// <summary>
        /// Converts a direction to degrees by stepping one square from a fixed coordinate and
        /// measuring the angle of that step.
        /// </summary>
        public static double DirectionToAngle(Direction dir)
        {
            var c1 = new Coord(2, 2);
            var c2 = c1.GetCoordInDir(dir);
            return AngleBetweenCoord(c1, c2);
        }

        public static double AngleBetweenCoord(Coord posFrom, Coord posTo)
        {
            // Angle in degrees, measured from the negative-Y axis toward positive X, in the range
            // -180 to 180. From (2,2), the point (2,1) gives 0, (3,2) gives 90, (2,3) gives 180
            // and (1,2) gives -90.
            return Math.Atan2(posTo.X - posFrom.X, posFrom.Y - posTo.Y) * (180 / Math.PI);
        }

        /// <summary>
        /// Pool for RandomMonsterTile. Raven is listed twice, so it is drawn twice as often as each
        /// other tile.
        /// </summary>
        static ETile[] RandomMonsterTiles = new ETile[] {
            ETile.Newt, ETile.SewerRat, ETile.GasSpore, ETile.KillerBee, ETile.Raven, ETile.GiantBat, ETile.SoldierAnt, ETile.FireAnt, ETile.GarterSnake, 
         ETile.BabyGoldenNaga, ETile.MordorOrc, ETile.Raven, ETile.Bat, ETile.Tiger , ETile.Gargoyle, ETile.KoboldZombie, ETile.FireGiant, ETile.RockTroll };

        public static ETile RandomMonsterTile()
        {
            return RandomMonsterTiles[Random.Next(RandomMonsterTiles.Length)];
        }
        

        #region Directions

        /// <summary>
        /// The clockwise order starting at UpLeft matters, because AdjacentDirections takes the
        /// next and previous entries of this array as a direction's neighbours.
        /// </summary>
        public static Direction[] AllDirections = new Direction[] { Direction.UpLeft, Direction.Up, Direction.UpRight, Direction.Right, Direction.DownRight, Direction.Down, Direction.DownLeft, Direction.Left };
        public static Direction[] AllNonDiagonalDirections = new Direction[] { Direction.Up, Direction.Right, Direction.Down,  Direction.Left};
        

        public static void AdjacentDirections(Direction dir, out Direction one, out Direction two)
        {
            // two adajecent directions directions respectivly clock and anti clockwise to the direction

            one = Direction.None;
            two = Direction.None;

            // None has no neighbours, so both outputs stay None.
            if (dir == Direction.None) return;

            // Adding Length before subtracting keeps the index non-negative at the wrap. For
            // UpLeft (index 0), one is Up and two is (0+8-1)%8 = 7, Left. For Left (7), one wraps
            // to (7+1)%8 = 0, UpLeft.
            int index = Array.IndexOf(AllDirections, dir);
            one = AllDirections[(index + 1) % AllDirections.Length];
            two = AllDirections[(index + AllDirections.Length - 1) % AllDirections.Length];
        }

        public static bool IsEqualOrAdjacent(Direction dir1, Direction dir2)
        {
            return dir1 == dir2 || IsAdjacent(dir1, dir2);
        }

        /// <summary>
        /// With dir1 None, both neighbours are None, so this is true only when dir2 is also None.
        /// </summary>
        public static bool IsAdjacent(Direction dir1, Direction dir2)
        {
            Direction d1, d2;
            AdjacentDirections(dir1, out d1, out d2);
            return dir2 == d1 || dir2 == d2;
        }

        public static Direction RandomDirection()
        {
            return AllDirections[Random.Next(AllDirections.Length)];
        }


        public static Direction RandomNoDiagonalDirection(Random random)
        {
            return AllNonDiagonalDirections[Random.Next(AllNonDiagonalDirections.Length)];
        }

        /// <summary>
        /// Maps each of the eight directions to its reverse. Any other value, such as None, fails
        /// an assertion and then throws.
        /// </summary>
        public static Direction OpositeDir(Direction dir)
        {
            switch (dir)
            {
                case Direction.Up:
                    return Direction.Down;
                case Direction.Down:
                    return Direction.Up;
                case Direction.Left:
                    return Direction.Right;
                case Direction.Right:
                    return Direction.Left;
                case Direction.UpLeft:
                    return Direction.DownRight;
                case Direction.UpRight:
                    return Direction.DownLeft;
                case Direction.DownLeft:
                    return Direction.UpRight;
                case Direction.DownRight:
                    return Direction.UpLeft;
                default:
                    Assert(false, "Invalid direction");
                    throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Walks square by square from sqFrom in dir and requires CanThrowInto on every square,
        /// including both ends. dir must lead straight to sqTo, as ThrowableDirectionFromPos
        /// ensures through IsDirectionFromPos, because reaching coordTo is how the loop ends unless
        /// a blocked square comes first.
        /// </summary>
        public static bool IsInThrowableLineOfSight(Square sqFrom, Square sqTo, Direction dir)
        {
            var coordFrom = sqFrom.Coord;
            var coordTo = sqTo.Coord;
            var coord = coordFrom;
            while(true)
            {
                // The start square is tested too, so throwing from a square that fails
                // CanThrowInto is refused.
                if(!sqFrom.Level.GetExistingSquare(coord).CanThrowInto) 
                        return false;
                if(coord.Equals(coordTo)) return true;
                coord = coord.GetCoordInDir(dir);
            }
        }

        /// <summary>
        /// Finds which of the eight straight lines leads from coordFrom to coordTo. Diagonals are
        /// tested first, then the axes; a positive Y difference maps to Up and a positive X
        /// difference to Right. From (5,5): (8,8) gives UpRight, (3,7) gives UpLeft, (5,2) gives
        /// Down, and (7,6) lies on no line, so the result is false with dir None.
        /// </summary>
        public static bool IsDirectionFromPos(Coord coordFrom, Coord coordTo, out Direction dir)
        {
            dir = Direction.None;
            // A zero DumbDistance is treated as the same square and yields false.
            if (coordFrom.DumbDistance(coordTo) == 0) return false;
            var diffX = coordTo.X - coordFrom.X;
            var diffY = coordTo.Y - coordFrom.Y;
            if (diffX == diffY)
            {
                if (diffX > 0)
                {
                    dir = Direction.UpRight;
                    return true;
                }
                else
                {
                    dir = Direction.DownLeft;
                    return true;
                }
            }
            if (diffX == -diffY)
            {
                if (diffX > 0)
                {
                    dir = Direction.DownRight;
                    return true;
                }
                else
                {
                    dir = Direction.UpLeft;
                    return true;
                }
            }
            if (diffX == 0)
            {
                if (diffY > 0)
                {
                    dir = Direction.Up;
                    return true;
                }
                else
                {
                    dir = Direction.Down;
                    return true;
                }
            }
            if (diffY == 0)
            {
                if (diffX > 0)
                {
                    dir = Direction.Right;
                    return true;
                }
                else
                {
                    dir = Direction.Left;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks, in order, that the target is within range by DumbDistance, that it lies on a
        /// straight line, and that every square on that line is open to throwing. If only the last
        /// check fails, dir is still left holding the line that was found.
        /// </summary>
        public static bool ThrowableDirectionFromPos(Square sqFrom, Square sqTo, int range, out Direction dir)
        {
            var coordFrom = sqFrom.Coord;
            var coordTo = sqTo.Coord;
            dir = Direction.None;
            if (coordFrom.DumbDistance(coordTo) > range) return false;
            if(!IsDirectionFromPos(coordFrom, coordTo, out dir))
                return false;
            if (!IsInThrowableLineOfSight(sqFrom, sqTo, dir))
                return false;
            return true;
        }

        #endregion

        #region Randomness

        private static Random _Random = null;
        /// <summary>
        /// Created lazily with a default seed on first use, unless SeedRandom has already set one.
        /// </summary>
        public static Random Random
        {
            get
            {
                if (_Random == null)
                {
                    _Random = new Random();
                }
                return _Random;
            }
        }

        /// <summary>
        /// Replaces the shared generator, so every later roll from this class repeats for the same
        /// seed.
        /// </summary>
        public static void SeedRandom(int seed)
        {
            _Random = new Random(seed);
        }

        public static int RandomBetween(int from, int to)
        {
            Assert(from <= to);
            // Inclusive on both ends: 3 to 5 calls Next(3), which gives 0 to 2, so the result is
            // 3, 4 or 5. With from greater than to the assertion fails first, and a bound below
            // zero then makes Next throw ArgumentOutOfRangeException.
            return from + Random.Next((to - from) + 1);
        }

        public static double RandomPlusMinusDouble(double amount)
        {
            // Uniform over [-amount, amount). With amount 2, NextDouble 0.25 gives 0.25*4-2 = -1.
            return Random.NextDouble() * amount * 2 - amount;
        }

        /// <summary>
        /// Returns a level from 1 up to a cap of expLevel/3 clamped to 2..4, climbing one step each
        /// time a 1-in-rate roll misses. For expLevel 9 the cap is 3, and with rate 4 each step
        /// continues with chance 3/4, so P(1)=1/4, P(2)=3/16 and P(3)=9/16. Rate 1 always returns
        /// 1.
        /// </summary>
        public static int RandomWeightedByExp(int rate, int expLevel)
        {
            var level = 1;
            var requiredCheck = Math.Min(4, expLevel / 3);
            requiredCheck = Math.Max(2, requiredCheck);
            while (level < requiredCheck && Random.Next(rate) != 0)
            {
                level++;
            }
            return level;
        }

        public static bool IsOdd(int i)
        {
            // Integer division truncates, so the two halves differ only for odd i: i=3 gives 2
            // versus 1 (odd), and i=4 gives 2 versus 2 (even).
            return !((i + 1) / 2 == i / 2);
        }

        // DX, http://en.wikipedia.org/wiki/Dice_notation
        public static int D20() { return DX(20); }
        public static int D0() { return 0; }
        public static int D1() { return 1; }
        public static int D2() { return DX(2); }
        public static int D3() { return DX(3); }
        public static int D3_x3() { return XDX(3, 3); }
        public static int D4() { return DX(4); }
        public static int D5() { return DX(5); }        
        public static int D6() { return DX(6); }
        public static int D6Plus1(){ return DX(6) + 1; }
        public static int D8() { return DX(8); }
        public static int D8PlusD4() { return DX(8) + DX(4); }
        public static int D8PlusD4x2() { return DX(8) + DX(4) + DX(4); }
        public static int D9() { return DX(9); }
        public static int D12() { return DX(12); }
        public static int D6_x2() { return XDX(2, 6); }
        public static int D6_x3() { return XDX(3, 6); }
        public static int D6_x4() { return XDX(4, 6); }
        public static int D4_x2() { return XDX(2, 4); }
        public static int D4_x3() { return XDX(3, 4); }

        public static int D8_x2() { return XDX(2, 8); }

        /// <summary>
        /// One die with faces 1 to x. An x of zero or less yields 0 without drawing.
        /// </summary>
        public static int DX(int x)
        {
            if (x <= 0) return 0;
            return Random.Next(x) + 1;
        }

        /// <summary>
        /// Sum of nRolls dice: XDX(3, 6) ranges from 3 to 18. Zero or negative nRolls gives 0.
        /// </summary>
        public static int XDX(int nRolls, int x)
        {
            int ret = 0;
            for (int i = 0; i < nRolls; i++)
            {
                ret += DX(x);
            }
            return ret;
        }

        /// <summary>
        /// Values of 100 or more and 0 or less return without consuming a random number. Otherwise
        /// Next(100) gives 0..99, so a percent of 17 succeeds on 17 of the 100 outcomes.
        /// </summary>
        public static bool PercentChance(int percent)
        {
            if (percent >= 100)
                return true;
            else
                if (percent <= 0)
                    return false;
                else
                    return Random.Next(100) < percent;
        }

        /// <summary>
        /// Picks uniformly among the worn armor pieces, or returns null when the monster wears
        /// none.
        /// </summary>
        public static Dungeon.Items.Armor.Armor GetRandomWornArmor(Monster monster)
        {
            var armors = monster.Equipment.OfType<Dungeon.Items.Armor.Armor>().ToArray();
            if (armors.Length == 0) return null;
            return armors[Random.Next(armors.Length)];
        }


        #endregion

        #region - Erosion -

        /// <summary>
        /// Which materials each erosion affects: rust hits iron only; corrosion hits iron, copper
        /// and bronze; rotting hits cloth, flesh, food and leather; burning hits those four plus
        /// paper, wax, plastic and wood. An unlisted type asserts and throws.
        /// </summary>
        public static bool IsErodable(ErosionType type, Material material)
        {
            switch (type)
            {
                case ErosionType.Rust:
                    return material == Material.Iron;
                case ErosionType.Burning:
                    return material == Material.Cloth || material == Material.Flesh ||
                        material == Material.Food || material == Material.Leather ||
                        material == Material.Paper || material == Material.Wax ||
                        material == Material.Plastic || material == Material.Wood;
                case ErosionType.Corrosion:
                    return material == Material.Iron || material == Material.Copper ||
                        material == Material.Bronze;
                case ErosionType.Rotting:
                    return material == Material.Cloth || material == Material.Flesh ||
                        material == Material.Food || material == Material.Leather;
                default:
                    Assert(false, "Unknown Erosiontype");
                    throw new NotImplementedException("Unknown Erosiontype");
            }
        }

        public static ErosionType RandomErosionType()
        {
            // Draws an underlying value from 0 to 3 and casts it to ErosionType.
            return (ErosionType)Util.Random.Next(4);
        }

        /// <summary>
        /// Erode stuff on the monster. Its armor, cloak, its main weapon, all that jazz.
        /// </summary>
        public static void AttemptCorrodeErosionOn(Monster monster, ErosionType type)
        {            
            // Each equipped item gets its own 17% roll. When the chosen item is in the armor slot
            // and a cloak is worn, the cloak erodes instead and the loop moves on.
            foreach (var eqp in monster.Equipment)
            {
                if (PercentChance(17))
                {
                    if (eqp.Slot == EquipmentSlot.Armor)
                    {
                        var cloak = monster.Cloak;
                        if (cloak != null)
                        {
                            cloak.Erode(type, null);
                            continue;
                        }
                    }

                    eqp.Erode(type, null);
                }
            }

            // The main weapon gets a separate 17% roll after the equipment loop.
            if (PercentChance(17) && monster.MainWeapon != null)
                monster.MainWeapon.Erode(type, null);
        }

        #endregion

        /// <summary>
        /// Traces a beam one square per call, recursing until range runs out, a square cannot be
        /// zapped into, or a bounce is not allowed. Each call adds its coordinate and direction to
        /// coorddirs before any check, so the list ends with the square where the beam stopped.
        /// action runs on every zappable square reached with range left; for example, range 3 over
        /// empty squares acts on three squares and records four pairs.
        /// </summary>
        public static void DoBeam(Monster monsterSource, Coord coord, Direction dir, int range, bool canBounce, Action<Monster, Square> action, List<CoordDirPair> coorddirs)
        {
            coorddirs.Add(new CoordDirPair(coord, dir));

            if (range <= 0) return;
            var sq = monsterSource.Level.GetExistingSquare(coord);
            if (!sq.CanZapInto)
                return;
            // A monster in the path costs two extra range and has its automatic movement
            // interrupted before the action reaches it.
            if (sq.Monster != null)
            {
                range -= 2;
                sq.Monster.InteruptAutoMove();
            }
            action(monsterSource, sq);
            // A bounce ends the beam here if bouncing is off or the square returns None. Otherwise
            // it costs one extra range, on top of the one that each step costs.
            var newdir = sq.BeamBounceDirection(dir);
            if (newdir != dir)
            {
                if (newdir == Direction.None || !canBounce)
                    return;
                range--;
            }

            // Each step costs one range, so from range 5 a square with a monster (three in total)
            // passes 2 to the next call.
            DoBeam(monsterSource, coord.GetCoordInDir(newdir), newdir, (range - 1), canBounce, action, coorddirs);
        }

        



        /// <summary>
        /// Backing field for GameLog, created on first access with 30 passed to CircularStringLog.
        /// </summary>
        public static CircularStringLog _gameLog;
        public static CircularStringLog GameLog
        {
            get
            {
                if (_gameLog == null)
                    _gameLog = new CircularStringLog(30);
                return _gameLog;
            }
        }

        /// <summary>
        /// A null message is ignored. Otherwise the message goes to the UI hook when one is set and
        /// always goes into the game log. A missing hook is reported through Assert, but the
        /// message is still logged.
        /// </summary>
        public static void ShowMessage(string str)
        {
            if (str == null) return;
            Assert(ShowMessageFunc != null, "ShowMsgFunc null");
            if (ShowMessageFunc != null)
            {
                ShowMessageFunc(str);
            }
            GameLog.AddLog(str);
        }

        public static void GameLogMessage(string str)
        {
            // Log-only variant: unlike ShowMessage, it also skips empty strings and never touches
            // the UI hook.
            if (string.IsNullOrEmpty(str)) return;
            GameLog.AddLog(str);                
        }

        public static void GameLogMessage(string str, params object[] args)
        {
            GameLogMessage(string.Format(str, args)); 
        }

        /// <summary>
        /// string.Format runs first and throws FormatException when the placeholders and args do
        /// not match.
        /// </summary>
        public static void ShowMessage(string str, params object[] args)
        {
            ShowMessage(string.Format(str, args));
        }

        public delegate void ShowMonsterInfoScreenDelegate(Monster monster);

        public static ShowMonsterInfoScreenDelegate ShowMonsterInfoFunc;

        /// <summary>
        /// Calls the hook without a null check, so it must be assigned first or this throws
        /// NullReferenceException; the same holds for ShowItemInfoScreen.
        /// </summary>
        public static void ShowMonsterInfoScreen(Monster monster)
        {
            ShowMonsterInfoFunc(monster);
        }

        public static Action<Item> ShowItemInfoFunc;

        public static void ShowItemInfoScreen(Item item)
        {
            ShowItemInfoFunc(item);
        }

        public static event EventHandler PlayerCommandSelected;

        /// <summary>
        /// Raises the static event with a null sender.
        /// </summary>
        public static void OnPlayerCommandSelected()
        {
            if (PlayerCommandSelected != null)
            {
                PlayerCommandSelected(null, EventArgs.Empty);
            }
        }

        public delegate void PerformActionOnUserChosenItemDelegate(ItemCollection items, Action<Item> itemAction, string title, string commandName);
        public static PerformActionOnUserChosenItemDelegate PerformActionOnUserChosenItemFunc;

        public delegate void PerformActionOnUserChosenItemsDelegate(ItemCollection items, Action<IEnumerable<Item>> itemsAction, string title, string commandName);
        public static PerformActionOnUserChosenItemsDelegate PerformActionOnUserChosenItemsFunc;

        /// <summary>
        /// Turns the callback-based picker into a Task. tcs.SetResult is handed over as the action,
        /// so the task completes when the picker calls it with the chosen item. If the picker never
        /// calls it, the task never completes, and calling it twice throws
        /// InvalidOperationException.
        /// </summary>
        public static Task<Item> UserChosenItemAsync(ItemCollection items, string title, string commandName = null)
        { 
            var tcs = new TaskCompletionSource<Item>();
            PerformActionOnUserChosenItemFunc(items, tcs.SetResult, title, commandName);
            return tcs.Task;
        }

        /// <summary>
        /// Same bridging for the multi-item picker; the task's result is whatever sequence the
        /// picker passes back.
        /// </summary>
        public static Task<IEnumerable<Item>> UserChosenItemsAsync(ItemCollection items, string title, string commandName)
        {
            var tcs = new TaskCompletionSource<IEnumerable<Item>>();
            PerformActionOnUserChosenItemsFunc(items, tcs.SetResult, title, commandName);
            return tcs.Task;
        }

        /// <summary>
        /// Asks only when adding the items' total weight to the current load would reach Burdened
        /// or worse. It returns true without asking otherwise, and false only when the player
        /// answers no. An empty sequence adds no weight but can still prompt if the monster is
        /// already burdened.
        /// </summary>
        public static async Task<bool> ConfirmPickupIfStressed(IEnumerable<Item> items, Monster monster)
        {
            var weight = items.Sum(a => a.Weight);
            if (monster.Encumbrance.StateForWeight(monster.Encumbrance.Weight + weight) >= Monsters.Encumbrance.State.Burdened)
            {
                if (!await Platform.Platform.Instance.ShowYesNoMessageAsync(string.Format("You are having trouble lifting {0}.  Are you sure you wish to continue?", Util.ListToString(items.Select(a => a.FullItemName).ToArray()))))
                {
                    return false;
                }
            }
            return true;
        }

        #region Names

        /// <summary>
        /// Every type returns its enum name except Gaze and PassiveGaze, which share the label
        /// "Gaze".
        /// </summary>
        public static string AttackTypeToString(AttackType attackType)
        {
            switch (attackType)
            {
                case AttackType.Breath:
                case AttackType.Explosion:
                case AttackType.MagicSpell:
                case AttackType.Sting:
                case AttackType.Tentacle:
                case AttackType.Holding:
                case AttackType.Melee:
                case AttackType.Weapon:
                case AttackType.RangedWeapon:
                case AttackType.Unblockable:
                default:
                    return attackType.ToString();
                case AttackType.Gaze:
                case AttackType.PassiveGaze:
                    return "Gaze";
            }
        }


        /// <summary>
        /// Only DragonScale gets a spaced label; every other material uses its enum name.
        /// </summary>
        public static string MaterialToString(Material material)
        {
            switch (material)
            {
                case Material.DragonScale:
                    return "Dragon Scale";
                case Material.Cloth:
                case Material.Iron:
                case Material.Mithril:
                case Material.Wood:
                case Material.Flesh:
                case Material.Food:
                case Material.Gold:
                case Material.Paper:
                case Material.Glass:
                case Material.Copper:
                case Material.Silver:
                case Material.Wax:
                case Material.Plastic:
                case Material.Bronze:
                case Material.Bone:
                default:
                    return material.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Returns whether the monster is magic immune and, only when it is, triggers the level's
        /// immune effect at the monster's position.
        /// </summary>
        public static bool IsMagicImmuneCheckWithEffect(Monster monster)
        {
            if (!monster.IsMagicImmune)
            {
                return false;
            }

            monster.Level.TriggerImmune(monster.Coord);
            return true;
        }

        /// <summary>
        /// Joins with commas and a final "and": {"a","b","c"} gives "a, b and c" and {"a","b"}
        /// gives "a and b". A single item is returned alone, and an empty array gives an empty
        /// string.
        /// </summary>
        public static string ListToString(string[] list)
        {
            if (list.Length == 0) return "";
            if (list.Length == 1) return list[0];
            return String.Format("{0} and {1}", String.Join(", ", list, 0, list.Length - 1), list.Last());
        }

        /// <summary>
        /// Contact and area attacks are reduced by AC unless the damage is acid, cold, fire,
        /// disenchanting or magic. Gaze, spell and unblockable attacks are reduced only for
        /// physical damage. An unlisted attack type asserts and defaults to reduced.
        /// </summary>
        public static bool IsDamageReducedByAC(Damage damage)
        {
            switch (damage.AttackType)
            {
                case AttackType.Breath:
                case AttackType.Explosion:
                case AttackType.Weapon:
                case AttackType.RangedWeapon:
                case AttackType.Sting:
                case AttackType.Tentacle:
                case AttackType.Holding:
                case AttackType.Melee:
                    switch (damage.DamageType)
                    {
                        case DamageType.Acid:
                        case DamageType.Cold:
                        case DamageType.Fire:
                        case DamageType.Disenchanting:
                        case DamageType.Magic: // flaming hands having no effect on naga
                            return false;
                    }
                    return true;
                case AttackType.Gaze:
                case AttackType.PassiveGaze:
                case AttackType.MagicSpell:
                case AttackType.Unblockable:
                    return damage.DamageType == DamageType.Physical;
                default:
                    Assert(false, "Unknown attack type, should it be reduced by AC?");
                    return true;
            }
        }

        /// <summary>
        /// The values are powers of two, so resistances combine with bitwise OR and are tested with
        /// AND.
        /// </summary>
        [Flags]
        public enum Resistance { None = 0, Fire = 1, Cold = 2, Poison = 4, Sleep = 8, Shock = 16, Acid = 32, Petrification = 64, Stoning = 128, Electricity = 256, Disintegration = 512, Magic = 1024, Last = 1025 };


        #region Inventory Description

        /// <summary>
        /// Display heading for each inventory category. Invalid, or any unlisted value, asserts and
        /// throws.
        /// </summary>
        public static string InventoryCategoryToString(InventoryCategory category)
        {
            switch (category)
            {
                case InventoryCategory.Armor:
                    return "Armor";
                case InventoryCategory.Food:
                    return "Food";
                case InventoryCategory.Gold:
                    return "Gold";
                case InventoryCategory.Necklace:
                    return "Necklaces";
                case InventoryCategory.Potion:
                    return "Potions";
                case InventoryCategory.Scroll:
                    return "Scrolls";
                case InventoryCategory.Weapon:
                    return "Weapons";
                case InventoryCategory.Wand:
                    return "Wands";
                case InventoryCategory.Book:
                    return "Books";
                case InventoryCategory.Invalid:
                default:
                    Assert(false);
                    throw new InvalidOperationException();
            }
        }

        #endregion // Inv desc

        /// <summary>
        /// Present-tense verb for messages. This helper and the two below share the same
        /// assert-then-throw handling of unknown types.
        /// </summary>
        public static string ErosionTypeVerb(ErosionType type)
        {
            switch (type)
            {
                case ErosionType.Rust:
                    return "rusts";
                case ErosionType.Burning:
                    return "burns";
                case ErosionType.Rotting:
                    return "rots";
                case ErosionType.Corrosion:
                    return "corrodes";
            }
            Assert(false);
            throw new NotImplementedException("Unknown ErosionType");
        }

        public static string ErosionTypePastVerb(ErosionType type)
        {
            switch (type)
            {
                case ErosionType.Rust:
                    return "rusted";
                case ErosionType.Burning:
                    return "burned";
                case ErosionType.Rotting:
                    return "rotted";
                case ErosionType.Corrosion:
                    return "corroded";
            }
            Assert(false);
            throw new NotImplementedException("Unknown ErosionType");
        }

        /// <summary>
        /// Adjective form. It matches the past verb except that Burning gives "burnt".
        /// </summary>
        public static string ErosionAdverb(ErosionType type)
        {
            switch (type)
            {
                case ErosionType.Rust:
                    return "rusted";
                case ErosionType.Burning:
                    return "burnt";
                case ErosionType.Rotting:
                    return "rotted";
                case ErosionType.Corrosion:
                    return "corroded";
            }
            Assert(false);
            throw new NotImplementedException("Unknown ErosionType ErosionAdverb");
        }


        /// <summary>
        /// Possessive for messages: "your" for the player, otherwise the monster description
        /// followed by "'s". Your is the form for the start of a sentence.
        /// </summary>
        public static string your(Monster monster)
        {
            return monster.IsPlayer ? "your" : String.Format("{0}'s", monster.Description);
        }

        public static string Your(Monster monster)
        {
            return monster.IsPlayer ? "Your" : String.Format("{0}'s", monster.Description);
        }
    }

    internal static class Strings
    {
        #region string desc

        /// <summary>
        /// For monsters the verb gets an "s": verb "hit" gives "You hit" or "&lt;description&gt;
        /// hits". Unlike You, no "The" is added.
        /// </summary>
        public static string YouVerb(Monster monster, string verb)
        {
            return monster.IsPlayer ? String.Format("You {0}", verb) : String.Format("{0} {1}s", monster.Description, verb);
        }

        public static string You(Monster monster)
        {
            return monster.IsPlayer ? "You" : String.Format("The {0}", monster.Description);
        }

        public static string You(Monster monster, string str)
        {
            return monster.IsPlayer ? String.Format("You {0}", str) : String.Format("The {0} {1}", monster.Description, str);
        }

        /// <summary>
        /// Always signed: 3 gives "+3", 0 gives "+0" and -2 gives "-2".
        /// </summary>
        public static string PlusMinus(int i)
        {
            return (i >= 0 ? "+" : "") + i;
        }


        /// <summary>
        /// Possessive prefix followed by the items joined through ListToString, each with its count
        /// and plural form.
        /// </summary>
        public static string YourItems(Monster monster, IEnumerable<Item> items)
        {
            var sb = new StringBuilder();
            if (monster.IsPlayer)
                sb.Append("Your ");
            else
            {
                sb.Append(monster.Description);
                sb.Append("'s ");
            }
            sb.Append(Util.ListToString(items.Select(a => ItemDescriptionWithoutPrefix(a)).ToArray()));
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// A single item uses the core name. Stacks put the count first and add "s" unless the
        /// item's flags include NoSForPlural, so a stack of 3 with core name arrow becomes "3
        /// arrows".
        /// </summary>
        private static string ItemDescriptionWithoutPrefix(Item item)
        {
            if (item.Count == 1)
                return item.GetItemNameCore();
            else
            {
                string extraS = ((item.Info.Flags & ItemFlags.NoSForPlural) == ItemFlags.NoSForPlural) ? "" : "s";
                return string.Format("{0} {1}{2}", item.Count.ToString(), item.GetItemNameCore(), extraS);
            }
        }
    }
}
