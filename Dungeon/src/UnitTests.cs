/*
 * Drives an automated self-play test of the game. A serialization pass builds one of every monster
 * and item in a unit-test world and saves them. Then, if TestAllMaps is set, a loop creates
 * several worlds and plays each through 30 levels. Each level runs the world's game loop and waits
 * on a TaskCompletionSource, which completes when the world reports a CurrentLevel change. Player
 * moves come from AddPlayerMove, which consumes the head of the static PlayerTurns list and pushes
 * the next choice in front of it, so InitLevelPlayerTurns must run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon
{
    public class UnitTests : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private bool _testAllMaps = true;
        private bool _saveRestorePerLevel = true;
        private int _maxWorldsToTest = 5;
        private int _currentLevel;
        private int _currentWorld;
        private Action _testLevelCompleted;

        public UnitTests()
        {
            this.StartTests = new Model.DelgateCommand(BeginRunUnitTests, null);
        }

        public static bool PauseBetweenMoves { get; set; }
        public static bool RunningSerialization { get; set; }
        public static bool IsRunning { get; set; }
        /// <summary>
        /// Instance wrapper over the static IsRunning that also raises a change notification;
        /// assigning IsRunning directly, as RunQuickTestsAsync does, raises none.
        /// </summary>
        public bool Running
        {
            get { return IsRunning; }
            private set { IsRunning = value; NotifyPropertyChanged("Running"); }
        }
        public bool TestAllMaps { get { return _testAllMaps; } set { _testAllMaps = value; NotifyPropertyChanged("TestAllMaps"); } }
        public bool DoMovesPerLevel { get { return _doMovesPerLevel; } set { _doMovesPerLevel = value; NotifyPropertyChanged("DoMovesPerLevel"); } }
        public bool SaveRestorePerLevel { get { return _saveRestorePerLevel; } set { _saveRestorePerLevel = value; NotifyPropertyChanged("SaveRestorePerLevel"); } }
        public int MaxWorldsToTest { get { return _maxWorldsToTest; } set { _maxWorldsToTest = value; NotifyPropertyChanged("MaxWorldsToTest"); } }
        public int CurrentLevel { get { return _currentLevel; } private set { _currentLevel = value; NotifyPropertyChanged("CurrentLevel"); } }
        public int CurrentWorld { get { return _currentWorld; } private set { _currentWorld = value; NotifyPropertyChanged("CurrentWorld"); } }

        public Model.DelgateCommand StartTests { get; private set; }

        public void BeginRunUnitTests()
        {
            RunUnitTestsAsync().LogErrors();
        }

        public async Task RunUnitTestsAsync()
        {
            
            Running = true;

            await TestSerializationAsync();

            if (TestAllMaps == true)
            {
                // Not awaited, so RunUnitTestsAsync returns once the world tests start and their
                // errors go to LogErrors; Running stays true until TestWorlds calls StopUnitTests.
                TestWorlds().LogErrors();
            }
        }

        public void StopUnitTests()
        {
            Util.Assert(IsRunning);
            Running = false;
        }

        public async static Task RunQuickTestsAsync()
        {
            // Keeps the previous IsRunning so that a quick run inside a full run restores it
            // rather than clearing it.
            var old = IsRunning;
            IsRunning = true;
            // Asserts that this is not nested inside another serialization run.
            Util.Assert(!RunningSerialization);
            RunningSerialization = true;
            await TestSerializationAsync();            
            Util.Assert(RunningSerialization);
            RunningSerialization = false;
            IsRunning = old;            
        }

        /// <summary>
        /// Container saved in one call, so every monster and item goes through data-contract
        /// serialization together.
        /// </summary>
        [DataContract]
        public class TestSerializeClass
        {
            [DataMember]
            public List<Monster> Monsters;
            [DataMember]
            public List<Item> Items;

        }

        private static async Task TestSerializationAsync()
        {            
            World w = await World.NewWorldUnitTestAsync();

            var t = new TestSerializeClass();
            t.Monsters = new List<Monster>();
            t.Items = new List<Item>();
            // Creates one monster per chance-table entry, each built against the world's current
            // level.
            foreach (var d in Constants.Monsters.MonsterChanceTable)
            {
                t.Monsters.Add(w.CurrentLevel.MonsterLookup.CreateMonster(d,w.CurrentLevel).GetMonster(w.CurrentLevel));
            }

            foreach (var d in Items.ItemGenerator.Instance.AllItemsEnum())
            {
                // Creates one item per generator entry, each uncursed with zero enchantment.
                t.Items.Add(w.CurrentLevel.ItemLookup.CreateItem(d,w.CurrentLevel, Item.ItemGenerationType.UncursedZeroEnchant).GetItem(w.CurrentLevel));
            }
            // First throws if no created monster is the player.
            var pl = t.Monsters.First(mon => mon.IsPlayer);
            // Index 0 is skipped and End is excluded, so the player learns every spell type
            // between them before the save.
            for (int i = 1; i < (int)Monsters.Spells.SpellType.End; i++)
            {
                pl.Spells.LearnSpell((Monsters.Spells.SpellType)i);
            }

            await Platform.Platform.SaveObjectAsync("UnitText_MonstersAndItems", t);
        }

        private async Task TestWorlds()
        {
            // CurrentWorld and CurrentLevel are themselves the loop counters, so each step raises
            // PropertyChanged.
            for (CurrentWorld = 0; CurrentWorld < MaxWorldsToTest; ++CurrentWorld)
            {
                World world = await World.NewWorldAsync();
                await world.CurrentLevel.LoadAsync();

                for (CurrentLevel = 0; CurrentLevel < 30; ++CurrentLevel)
                {
                    // Passes CurrentLevel + 1, so counter 0 maps to levelId 1.
                    await TestLevelAsync(world, CurrentLevel + 1);
                }

            }

            StopUnitTests();
        }

        private void CurrentWorld_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Unsubscribes before completing so that a later CurrentLevel change does not reach a
            // source that is already finished; SetResult on a completed source throws.
            if (e.PropertyName.Equals("CurrentLevel"))
            {
                ((World)sender).PropertyChanged -= CurrentWorld_PropertyChanged;
                this._testLevelCompleted();
            }
        }

        /// <summary>
        /// Resets the move queue to two entries; must run before AddPlayerMove, which reads
        /// PlayerTurns[0].
        /// </summary>
        public static void InitLevelPlayerTurns()
        {
            PlayerTurns = new List<PlayerTurnType>();
            PlayerTurns.Add(PlayerTurnType.UseItemRandomly);
            PlayerTurns.Add(PlayerTurnType.MoveToStairs);            
        }

        private async Task TestLevelAsync(World world, int levelId)
        {
            // Completed from CurrentWorld_PropertyChanged, so this await ends when the world
            // reports a CurrentLevel change.
            var tcs = new TaskCompletionSource<bool>();

            // Subscribes before starting the loop so that a level change raised during it is not
            // missed.
            world.PropertyChanged += CurrentWorld_PropertyChanged;
            this._testLevelCompleted = () => tcs.SetResult(true);

            await world.CurrentLevel.LoadAsync();

            // The game loop is not awaited; this method waits on tcs instead.
            world.BeginLevelGameLoop(World.GameLoopType.NeverBeginInvoke).LogErrors();

            await tcs.Task;
        }

        enum PlayerTurnType
        {
            Rest,
            Stairs,
            MoveToStairs,
            UseItemRandomly,
        }

        private static List<PlayerTurnType> PlayerTurns;

        /// <summary>
        /// True only for stairs linked to a main-dungeon level deeper than the square's own level,
        /// so up-stairs and stairs into other branches are ignored.
        /// </summary>
        private static bool ContainsNextLevelStairs(Square sq)
        {
            if (sq.Feature is Features.Stairs)
            {
                var stairs = ((Features.Stairs)sq.Feature);
                return (stairs.LevelLink != null && stairs.LevelLink.ToLevel != null &&
                     stairs.LevelLink.ToLevel.Branch == WorldMap.DungeonBranch.MainDungeon &&
                     stairs.LevelLink.ToLevel.Depth > sq.Level.ID.Depth);
            }
            return false;
        }
        private static bool fUseTimer = false;
        /// <summary>
        /// DelayedInvoke target that re-enters AddPlayerMove, whose toggle of fUseTimer then lets
        /// the move through.
        /// </summary>
        private static void AddPlayerMoveCallback(object param) {
            AddPlayerMove((World)param);
        }
        /// <summary>
        /// Pushes the next turn in front of the queue: Stairs when standing on down-stairs, else a
        /// 25% chance of UseItemRandomly, else MoveToStairs.
        /// </summary>
        private static void AddNextMove(World world)
        {            
            if (ContainsNextLevelStairs(world.Player.Square))
            {
                PlayerTurns.Insert(0, PlayerTurnType.Stairs);
            }
            else if (Util.PercentChance(25))
            {
                PlayerTurns.Insert(0, PlayerTurnType.UseItemRandomly);
            }
            else
            {
                PlayerTurns.Insert(0, PlayerTurnType.MoveToStairs);
            }
        }
        public static void AddPlayerMove(World world)
        {
            
            // The toggle makes every other call defer itself. The first call sets fUseTimer true
            // and schedules a retry with delay 20; the retry sets it false and runs the move.
            if (PauseBetweenMoves) {
                fUseTimer = !fUseTimer;
                if (fUseTimer) {
                    Platform.Platform.Instance.DelayedInvoke(AddPlayerMoveCallback, world, 20);
                    return;
                }
            }

            // The queue head is consumed only when it is the player's turn and no moves are
            // queued.
            Util.Assert(world.CurrentLevel.State.CurrentEntityIsPlayer);
            Util.Assert(PlayerTurns.Count != 0);
            Util.Assert(!world.Player.HasQueuedMoves());
            Util.Assert(PlayerTurns.Count != 0);
            switch (PlayerTurns[0])
            {
                case PlayerTurnType.Rest:
                    world.Player.AddMove(world.Player.RestCommand, null);
                    break;
                case PlayerTurnType.Stairs:
                    world.Player.AddMove(world.Player.StairsCommand, null);
                    break;
                case PlayerTurnType.MoveToStairs:
                    // Eating takes priority over walking when an eat command is offered and the
                    // player is hungry.
                    var contextCmd = world.ContextualCommands.FirstOrDefault(a => a.Tile == ETile.CmdEat);
                    if (contextCmd != null && ShouldTryToEat(world))
                    {
                        contextCmd.Command.Execute(null);
                    }
                    else
                    {
                        var stairs = world.CurrentLevel.FindSquare(ContainsNextLevelStairs);
                        if (stairs != null && !stairs.Coord.Equals(world.Player.Coord))
                        {
                            // Takes one step toward the stairs by auto-moving onto the next
                            // square; later MoveToStairs turns repeat this until AddNextMove sees
                            // the stairs underfoot.
                            var newCoord = world.Player.GetMovePositionTowards(stairs.Coord);
                            Util.Assert(!newCoord.IsNil());
                            stairs.Level.GetExistingSquare(newCoord).AutoMove();
                        }
                        else
                        {
                            // Rests when no down-stairs square is found or the player already
                            // stands on it.
                            world.Player.AddMove(world.Player.RestCommand, null);
                        }
                    }
                    break;
                case PlayerTurnType.UseItemRandomly:
                    var r = new Random();
                    // Gathers every qualifying command from every carried item and then picks one
                    // uniformly; with none, the player rests.
                    var itemList = world.Player.Items.FlatList.Where(a => a.GetItemCommands().Any(cmd => IsSimpleNonTargettedCommand(cmd, world)))
                                                              .SelectMany(a => a.GetItemCommands().Where(cmd => IsSimpleNonTargettedCommand(cmd, world)))
                                                              .ToList();
                    if (itemList.Count > 0)
                    {
                        var idx = r.Next(itemList.Count);
                        var itemCmd = itemList[idx];
                        world.Player.AddMove(itemCmd, null);
                    }
                    else
                    {
                        world.Player.AddMove(world.Player.RestCommand, null);
                    }
                    break;
            }
            // Removes the executed turn and then inserts the next at index 0, so the list keeps
            // its length. Starting from [UseItemRandomly, MoveToStairs], the head changes each
            // turn while the trailing MoveToStairs stays.
            PlayerTurns.RemoveAt(0);
            AddNextMove(world);            
        }

        private static bool ShouldTryToEat(World world)
        {
            // Any status other than NotHungry and Satiated counts as hungry.
            return world.Player.Nutrition.Status != Monsters.Nutrition.HungerStatus.NotHungry &&
                   world.Player.Nutrition.Status != Monsters.Nutrition.HungerStatus.Satiated;
        }

        /// <summary>
        /// Static backing field, so DoMovesPerLevel is shared by all UnitTests instances.
        /// </summary>
        private static bool _doMovesPerLevel = true;
        private static bool IsSimpleNonTargettedCommand(ItemCommand cmd, World world)
        {
            // Example: on turn 100 while Stressed, drops pass; on turn 101 they pass only when
            // Overloaded, which allows drops on any turn.
            var canTakeOff = world.Turn % 50 == 0 && world.Player.Encumbrance.Current >= Monsters.Encumbrance.State.Stressed;
            if (world.Player.Encumbrance.Current >= Monsters.Encumbrance.State.Overloaded)
            {
                canTakeOff = true;
            }
            // Unwield and take-off commands pass only on turns that are multiples of 50.
            var canDrop = world.Turn % 50 == 0;

            // Read, drink, wield and equip commands always qualify; eat qualifies only while
            // hungry.
            if (cmd is ReadCommand || cmd is DrinkCommand ||
                (ShouldTryToEat(world) && cmd is EatCommand) ||
                cmd is WieldCommand || (canDrop && cmd is UnWieldCommand) ||
                (canDrop && cmd is TakeOffCommand) || cmd is EquipCommand ||
                (canTakeOff && cmd is DropCommand)
            )
            {
                return true;
            }
            return false;
        }
    }
}
