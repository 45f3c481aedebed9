/*
 * Holds one game run: the level map, the player, the turn count, the id counters, and the commands
 * the UI binds to. It also drives level changes, the turn loop, and saving and loading.
 * SetCurrentLevelAsync loads a saved level or builds a new one, moves the player and any
 * stair-following monsters through Followers into it, then saves the old level and the world. Each
 * level and the world itself are saved alternately into an A and a B file, so the previous copy
 * stays on disk while the next one is written. BeginLevelGameLoop starts RunGameLoop, which runs
 * one entity per step, and GameLoopVer makes continuations left over from an older loop do
 * nothing. The static CurrentWorld points at the active instance and announces each change through
 * Notifier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using Dungeon.Affects;
using Dungeon.Commands;
using Dungeon.Items;
using Dungeon.Items.Equipment.Weapons;
using Dungeon.Items.Wands;
using Dungeon.Model;
using Dungeon.Monsters;
using Dungeon.Platform;
using System.Windows.Input;
using Dungeon.ViewModels;
using Dungeon.Features;
using Dungeon.Monsters.Spells;

namespace Dungeon
{
    /// <summary>
    /// Only members marked DataMember are written. This is why LoadWorldAsync rebuilds Player,
    /// LevelManager and the current level after reading, instead of expecting them in the file.
    /// </summary>
    [DataContract]
    public class World : INotifyPropertyChanged, ICRC
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name. When no handler is attached, it does nothing.
        /// </summary>
        public void NotifyPropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged

        /// <summary>
        /// Carries the world that has just become current. When ClearCurrentWorld runs, the World
        /// it carries is null.
        /// </summary>
        public class NewWorldEventArgs : EventArgs
        {
            public World World
            {
                get;
                private set;
            }

            public NewWorldEventArgs(World world)
            {
                this.World = world;
            }
        }
        /// <summary>
        /// Only one instance exists, reached through the static Notifier. Handlers attached to it
        /// keep firing when CurrentWorld is replaced.
        /// </summary>
        public class NewWorldNotifier
        {
            public event EventHandler<NewWorldEventArgs> NewWorld;
            internal void NotifyNewWorld(World world)
            {
                if (this.NewWorld != null)
                {
                    this.NewWorld(this, new NewWorldEventArgs(world));
                }
            }
        }
        private WorldMap _worldMap;
        /// <summary>
        /// Exposes the same _worldMap as WorldMap, but with a public setter so the serializer can
        /// restore it. WorldMap keeps its setter private for other code.
        /// </summary>
        [DataMember(Name = "WorldMap")]
        public WorldMap SerializeWorldMap
        {
            get { return _worldMap; }
            set { _worldMap = value; }
        }

        public WorldMap WorldMap
        {
            get { return _worldMap; }
            private set { _worldMap = value; }
        }
        /// <summary>
        /// Used by OnUIStable to count how many stable points in a row a message has gone
        /// unchanged, so it can be dismissed automatically.
        /// </summary>
        private int LastStableMessageLogVersion = 0;
        private int TurnsAtMessageLogVersion = 0;
        private MessageLog _messageLog;
        /// <summary>
        /// Created on first use because it is not serialized. Creating it also points
        /// Util.ShowMessageFunc at this log, so shown messages go to the log of the last world that
        /// built one.
        /// </summary>
        public MessageLog MessageLog
        {
            get
            {
                if (_messageLog == null)
                {
                    _messageLog = new MessageLog();
                    Util.ShowMessageFunc = _messageLog.ShowMessageBox;
                }
                return _messageLog;
            }
        }

        private Affects.CreateMonster _createMonster;
        /// <summary>
        /// Left out of the save when null. Saves without it load with null, and the CreateMonster
        /// getter then builds a fresh instance on demand.
        /// </summary>
        [DataMember(Name = "CreateMonster", EmitDefaultValue = false)]
        public Affects.CreateMonster SerializeCreateMonster
        {
            get { return _createMonster; }
            set { _createMonster = value; }
        }

        public Affects.CreateMonster CreateMonster
        {
            get
            {
                if (_createMonster == null)
                {
                    _createMonster = new Affects.CreateMonster();
                }
                return _createMonster;
            }
        }
        /// <summary>
        /// Set by NewWorldNoLevelNoLog to Constants.Version. The CRC checks in SetCurrentLevelAsync
        /// and LoadWorldAsync run only when it still equals Constants.Version. The IsTampered
        /// setter also parses it.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false)]
        public string VersionStartedOn
        {
            get;
            set;
        }
        /// <summary>
        /// Built fresh in NewWorldNoLevelNoLog. For a loaded world it is restored through
        /// SerializeUnknownDescriptionTable.
        /// </summary>
        public Dungeon.Items.UnknownDescriptionTable UnknownDescriptionTable
        {
            get;
            private set;
        }
        public Dungeon.Items.ArtifactGeneration ArtifactGeneration
        {
            get;
            private set;
        }

        [DataMember(Name = "UnknownDescriptionTable")]
        public Dungeon.Items.UnknownDescriptionTable SerializeUnknownDescriptionTable
        {
            get
            {
                return UnknownDescriptionTable;
            }
            set
            {
                UnknownDescriptionTable = value;
            }
        }
        /// <summary>
        /// Left out when null. ArtifactGeneration is then null for such a save, since only new
        /// worlds build one.
        /// </summary>
        [DataMember(Name = "ArtifactGeneration", EmitDefaultValue = false)]
        public Dungeon.Items.ArtifactGeneration SerializeArtifactGeneration
        {
            get
            {
                return ArtifactGeneration;
            }
            set
            {
                ArtifactGeneration = value;
            }
        }
        #region Commands

        /// <summary>
        /// Each command property creates its DelgateCommand once and caches it, so every binding
        /// gets the same instance. Most handlers ignore the press after GameOver and queue one of
        /// the player's built-in commands with no target square through AddMove.
        /// </summary>
        private ICommand _restCommand;
        public ICommand RestCommand
        {
            get
            {
                if (_restCommand == null)
                {
                    this._restCommand = new DelgateCommand(() => 
                    {
                        if(GameOver)
                        {
                            return;
                        }
                        Player.AddMove(Player.RestCommand, null);
                    });
                }
                return this._restCommand;
            }
        }

        private ICommand _longRestCommand;
        public ICommand LongRestCommand
        {
            get
            {
                if (_longRestCommand == null)
                {
                    this._longRestCommand = new DelgateCommand(() => 
                    {
                        if(GameOver)
                        {
                            return;
                        }
                        Player.AddMove(Player.LongRestCommand, null);
                    });
                }
                return this._longRestCommand;
            }
        }

        private ICommand _lootCommand;
        public ICommand LootCommand
        {
            get
            {
                if (_lootCommand == null)
                {
                    this._lootCommand = new DelgateCommand(() =>
                    {
                        if(GameOver)
                        {
                            return;
                        }
                        Player.AddMove(Player.LootCommand, null);
                    });
                }
                return this._lootCommand;
            }
        }

        private ICommand _defaultStairsCommand;
        public ICommand DefaultStairsCommand
        {
            get
            {
                if (_defaultStairsCommand == null)
                {
                    this._defaultStairsCommand = new DelgateCommand(() =>
                    {
                        if(GameOver)
                        {
                            return;
                        }
                        Player.AddMove(Player.StairsCommand, null);
                    });
                }
                return _defaultStairsCommand;
            }
        }

        private ICommand _eatCommand;
        public ICommand EatCommand
        {
            get
            {
                if (_eatCommand == null)
                {
                    this._eatCommand = new DelgateCommand(() =>
                    {
                        if (GameOver)
                        {
                            return;
                        }
                        Player.AddMove(Player.EatHereCommand, null);
                    });
                }
                return _eatCommand;
            }
        }

        private ICommand _drinkHereCommand;
        public ICommand DrinkHereCommand
        {
            get
            {
                if (_drinkHereCommand == null)
                {
                    this._drinkHereCommand = new DelgateCommand(() =>
                    {
                        if(GameOver)
                        {
                            return;
                        }
                        Player.AddMove(Player.DrinkHereCommand, null);
                    });
                }
                return this._drinkHereCommand;
            }
        }

        private ICommand _payBillCommand;
        public ICommand PayBillCommand
        {
            get
            {
                if(_payBillCommand == null)
                {
                    this._payBillCommand = new DelgateCommand(() =>
                        {
                            if(GameOver)
                            {
                                return;
                            }
                            Player.AddMove(Player.PayBillCommand, null);
                        });
                }
                return _payBillCommand;
            }
        }

        private ICommand _whatIsCommand;
        public ICommand WhatIsCommand
        {
            get
            {
                if(_whatIsCommand == null)
                {
                    // Does not queue anything. It makes WhatIs the active command, so the next
                    // square tap, handled by SquareCommand, supplies the target.
                    this._whatIsCommand = new DelgateCommand(() => 
                    {
                        Player.ActiveCommand = Player.WhatIsCommand;
                    });
                }
                return this._whatIsCommand;
            }
        }

        private ICommand _fireCommand;
        public ICommand FireCommand
        {
            get
            {
                if(_fireCommand == null)
                {
                    // Chooses an action from what is readied. With no quivered item, it uses the
                    // fire spell if one is set. Otherwise arrows fire, wands zap, and anything
                    // else is thrown. The result becomes ActiveCommand rather than being queued,
                    // so it waits for a target square from SquareCommand.
                    this._fireCommand = new DelgateCommand(() => 
                        {
                            if (Player.QuiveredWeapon == null)
                            {
                                if (Player.FireSpell != SpellType.None)
                                {
                                    // FirstOrDefault yields null when the chosen spell is no
                                    // longer among Player.Spells. That case shows a message and
                                    // leaves ActiveCommand unchanged.
                                    Spell spell = Player.Spells.FirstOrDefault(a => a.Type == Player.FireSpell);
                                    if(spell == null)
                                    {
                                        Util.ShowMessage("You do not know this spell anymore.");
                                        return;
                                    }
                                    Player.ActiveCommand = new SpellCommand(Player, spell);
                                    return;
                                }
                                Util.ShowMessage("You have no item readied");
                                return;
                            }

                            if (Player.QuiveredWeapon is Arrow)
                            {
                                Player.ActiveCommand = new FireCommand(Player.QuiveredWeapon, Player);
                            }
                            else if (Player.QuiveredWeapon is Wand)
                            {
                                Player.ActiveCommand = new ZapCommand(Player.QuiveredWeapon, Player);
                            }
                            else
                            {
                                Player.ActiveCommand = new ThrowCommand(Player.QuiveredWeapon, Player);
                            }
                        });
                }
                return _fireCommand;
            }
        }

        /// <summary>
        /// Text for the fire button. It is built from the fire spell when one is set, otherwise
        /// from the readied item's kind and ItemName.
        /// </summary>
        public String FireCommandDescription
        {
            get
            {
				if (Player.FireSpell != SpellType.None)
				{
					return "Cast " + Spells.GetSpellDescription(Player.FireSpell);
				}

                if (Player.QuiveredWeapon == null)
                {
                    return "(No item readied)";
                }

                if (Player.QuiveredWeapon is Arrow)
                {
                    return "Fire " + Player.QuiveredWeapon.ItemName;
                }
                else if (Player.QuiveredWeapon is Wand)
                {
                    return "Zap " + Player.QuiveredWeapon.ItemName;
                }
                else
                {
                    return "Throw " + Player.QuiveredWeapon.ItemName;
                }
            }
        }

        /// <summary>
        /// Clears the current level at once. It explores every square and kills each monster that
        /// is neither the player nor a shopkeeper. It zeroes items that are not unpaid and have no
        /// ArtifactFallback, then adds 1000 turns and raises every skill and resistance by 5. It
        /// returns at once when no level is loaded.
        /// </summary>
        public void DebugCompleteLevel()
        {
            if (CurrentLevel == null)
            {
                return;
            }
            foreach (Square s in CurrentLevel.Squares)
            {
                s.Explore(false);
                if (s.Monster != null && !s.Monster.IsPlayer && s.Monster.Info != Constants.Monsters.ShopKeeper)
                {
                    s.Monster.Kill("debug");
                }
                // Items are only marked with Count 0 here. Removing them inside this loop would
                // change s.Items while it is being enumerated.
                foreach (Item i in s.Items)
                {
                    if (i.Count != 0)
                    {
                        if (i.Info.ArtifactFallback == null && !i.IsUnpaid)
                        {
                            i.Count = 0;
                        }
                    }
                }
                // ToList copies the zero-count items first, so RemoveItem can change s.Items
                // safely during the loop. This also removes items whose count was already 0.
                foreach (Item i in s.Items.Where(a => a.Count == 0).ToList())
                {
                    s.RemoveItem(i);
                }
            }

            Turn += 1000;
            foreach (Skill skillToIncrease in Player.Skills.AllSkills())
            {
                skillToIncrease.Excersise(5);
            }

            foreach (Resistances.ERes resToIncrease in Resistances.AllResistances())
            {
                Player.Resistances.Increase(resToIncrease, 5, true);
            }
        }

        /// <summary>
        /// Sets the direction on the player's single shared AutoMoveCommand, then queues that
        /// command from the player's own square. It is ignored for Direction.None or when the
        /// player is not active.
        /// </summary>
        public void AttemptDirectionalLongMove(Direction dir)
        {
            if (dir == Direction.None)
            {
                return;
            }
            if (Player.IsActive)
            {
                Player.AutoMoveCommand.SetDirection(dir);
                Player.AddMove(Player.AutoMoveCommand, Player.Square);
            }
        }

        private ICommand _farSquareCommand;

        public ICommand FarSquareCommand
        {
            get
            {
                if (this._farSquareCommand == null)
                {
                    // A tap on a square one step away (DumbDistance 1) goes through SquareCommand,
                    // so an active command or auto-move applies there. Farther squares queue a
                    // plain move, but only if MoveCommand accepts them as a target.
                    this._farSquareCommand = new DelgateCommand<Square>((Square sq) =>
                        {
                            if (Player.IsActive)
                            {
                                if (sq.Coord.DumbDistance(Player.Coord) == 1)
                                {
                                    SquareCommand.Execute(sq);
                                }
                                else
                                {
                                    if (Player.MoveCommand.IsValidTarget(sq))
                                    {
                                        Player.AddMove(Player.MoveCommand, sq);
                                    }
                                }
                            }
                        });
                }
                return this._farSquareCommand;
            }
        }

        private ICommand _farSquareSecondaryCommand;
        public ICommand FarSquareSecondaryCommand
        {
            get
            {
                if (this._farSquareSecondaryCommand == null)
                {
                    // Secondary action on a square. While the player exists and is alive, it
                    // queues WhatIs for a valid target, without changing ActiveCommand.
                    this._farSquareSecondaryCommand = new DelgateCommand<Square>((Square sq) =>
                        {
                            if (Player != null && Player.IsAlive)
                            {
                                if (Player.WhatIsCommand.IsValidTarget(sq))
                                {
                                    Player.AddMove(Player.WhatIsCommand, sq);
                                }
                            }
                        });
                }
                return _farSquareSecondaryCommand;
            }
        }

        private ICommand _squareCommand;
        public ICommand SquareCommand
        {
            get
            {
                if (this._squareCommand == null)
                {
                    // Main square-tap handler. With an active command and a valid target, a
                    // command usable while dead runs at once through ActivateAsync if the player
                    // is dead; otherwise it is queued only while the player is alive. With no
                    // active command, the player's own or an adjacent square that is an auto-move
                    // target triggers AutoMove. Otherwise, with SingleTapMove on, it queues a
                    // move.
                    this._squareCommand = new DelgateCommand<Square>((Square sq) =>
                        {
                            if (Player != null && Player.ActiveCommand != null)
                            {
                                if(Player.ActiveCommand.IsValidTarget(sq))
                                {
                                    if (Player.ActiveCommand.IsAvailiableWhileDead && !Player.IsAlive)
                                    {
                                        Player.ActiveCommand.ActivateAsync(sq).LogErrors();
                                    }
                                    else if (Player.IsAlive)
                                    {
                                        Player.AddMove(Player.ActiveCommand, sq);
                                    }
                                }
                            }
                            else
                            {
                                if (Player.Coord.DumbDistance(sq.Coord) <= 1 && sq.AutoMoveTarget())
                                {
                                    sq.AutoMove();
                                }
                                else if (Player.IsAlive && GlobalSettings.SingleTapMove
                                    && Player.MoveCommand.IsValidTarget(sq))
                                {
                                    Player.AddMove(Player.MoveCommand, sq);
                                }
                            }
                        });
                }
                return this._squareCommand;
            }
        }

        /// <summary>
        /// Raised as the last step of OnUIStable, after the message-dismiss bookkeeping.
        /// </summary>
        public event EventHandler UIStable;

        internal void NotifyContextualCommandsChanged()
        {
            this.NotifyPropertyChanged("ContextualCommands");
        }

        /// <summary>
        /// The message counter advances only while MessageLog.Version is unchanged and a message is
        /// showing. Example: a message arrives as version 7 while the last stable version was 6.
        /// That call resets the counter to 0, and the next three calls count 1, 2, 3. The third one
        /// dismisses the message and resets the counter.
        /// </summary>
        internal void OnUIStable()
        {
            // The CRC cache is flushed at every stable point, before the message handling.
            CRCCache.Flush();
            if (LastStableMessageLogVersion == MessageLog.Version && MessageLog.HasMessage)
            {
                TurnsAtMessageLogVersion++;
                if (TurnsAtMessageLogVersion == 3)
                {
                    MessageLog.DismissMessage();
                    TurnsAtMessageLogVersion = 0;
                }
            }
            else
            {
                TurnsAtMessageLogVersion = 0;
            }

            // Resets the per-move error flag, so each move starts without an error recorded.
            Util.ErroredThisMove = false;
            LastStableMessageLogVersion = MessageLog.Version;
            if (UIStable != null)
            {
                UIStable(this, EventArgs.Empty);
            }
        }

        private ICommand _directionDownCommand;
        private ICommand _directionUpCommand;
        private ICommand _directionLeftCommand;
        private ICommand _directionRightCommand;
        private ICommand _directionUpRightCommand;
        private ICommand _directionDownRightCommand;
        private ICommand _directionUpLeftCommand;
        private ICommand _directionDownLeftCommand;

        /// <summary>
        /// Read from the player's current square. NotifyContextualCommandsChanged raises a change
        /// for this name so that bindings read it again.
        /// </summary>
        public IEnumerable<NameAndIconCommand> ContextualCommands
        {
            get
            {
                return Player.Square.GetContextualComands();
            }
        }

        /// <summary>
        /// Sends the square next to the player in dir through SquareCommand. Key directions
        /// therefore follow the same rules as tapping an adjacent square, including an active
        /// command that is waiting for a target.
        /// </summary>
        private ICommand CreateDirectionCommand(Direction dir)
        {
            return new DelgateCommand(() =>
                {
                    SquareCommand.Execute(Player.Level.GetExistingSquare(Player.Coord.GetCoordInDir(dir)));
                });
        }

        public ICommand DirectionDownCommand
        {
            get
            {
                if (this._directionDownCommand == null)
                {
                    this._directionDownCommand = this.CreateDirectionCommand(Direction.Up);
                }
                return _directionDownCommand;
            }
        }

        public ICommand DirectionUpCommand
        {
            get
            {
                if(this._directionUpCommand == null)
                {
                    this._directionUpCommand = this.CreateDirectionCommand(Direction.Down);
                }
                return _directionUpCommand;
            }
        }
        public ICommand DirectionLeftCommand
        {
            get
            {
                if (this._directionLeftCommand == null)
                {
                    this._directionLeftCommand = this.CreateDirectionCommand(Direction.Left);
                }
                return _directionLeftCommand;
            }
        }

        public ICommand DirectionRightCommand
        {
            get
            {
                if (this._directionRightCommand == null)
                {
                    this._directionRightCommand = this.CreateDirectionCommand(Direction.Right);
                }
                return _directionRightCommand;
            }
        }
        public ICommand DirectionUpRightCommand
        {
            get
            {
                if (this._directionUpRightCommand == null)
                {
                    this._directionUpRightCommand = this.CreateDirectionCommand(Direction.DownRight);
                }
                return _directionUpRightCommand;
            }
        }

        public ICommand DirectionDownRightCommand
        {
            get
            {
                if (this._directionDownRightCommand == null)
                {
                    this._directionDownRightCommand = this.CreateDirectionCommand(Direction.UpRight);
                }
                return _directionDownRightCommand;
            }
        }
        public ICommand DirectionUpLeftCommand
        {
            get
            {
                if (this._directionUpLeftCommand == null)
                {
                    this._directionUpLeftCommand = this.CreateDirectionCommand(Direction.DownLeft);
                }
                return _directionUpLeftCommand;
            }
        }

        public ICommand DirectionDownLeftCommand
        {
            get
            {
                if (this._directionDownLeftCommand == null)
                {
                    this._directionDownLeftCommand = this.CreateDirectionCommand(Direction.UpLeft);
                }
                return _directionDownLeftCommand;
            }
        }

        #endregion Commands

        /// <summary>
        /// Starts at 1. The post-increment returns the current value and then advances, so the ids
        /// handed out are 1, 2, 3 and so on. The counter is serialized through
        /// SerializeNextMonsterId, so a loaded world continues the sequence.
        /// </summary>
        private int nextMonsterId = 1;
        public int GetNextMonsterId()
        {
            return nextMonsterId++;
        }

        [DataMember(Name = "NextMonId")]
        public int SerializeNextMonsterId
        {
            get { return nextMonsterId; }
            set { nextMonsterId = value; }
        }

        /// <summary>
        /// Works the same way as the monster counter, with its own sequence for items.
        /// </summary>
        private int nextItemId = 1;
        public int GetNextItemId()
        {
            return nextItemId++;
        }

        [DataMember(Name = "NextItemId")]
        public int SerializeNextItemId
        {
            get { return nextItemId; }
            set { nextItemId = value; }
        }

        [DataMember]
        public MonsterId PlayerId { get; set; }

        /// <summary>
        /// Not serialized. NewWorldNoLevelNoLog and LoadWorldAsync both create it with the argument
        /// 2, and GetLevel adds every level it hands out to it.
        /// </summary>
        FifoDictionaryCache<LevelId, Level> _levelManager;

        public FifoDictionaryCache<LevelId, Level> LevelManager
        {
            get { return _levelManager; }
            set { _levelManager = value; }
        }

        LevelId _CurrentLevelID;

        /// <summary>
        /// The setter raises a change for CurrentLevelID. SerializeCurrentLevelID writes through
        /// it, so restoring a save raises the same notification.
        /// </summary>
        public LevelId CurrentLevelID 
        {
            get
            {
                return _CurrentLevelID;
            }
            set
            {
                _CurrentLevelID = value;
                NotifyPropertyChanged("CurrentLevelID");
            }
        }
        
        [DataMember(Name = "LevelId")]
        public LevelId SerializeCurrentLevelID 
        {
            get
            {
                return CurrentLevelID;
            }
            set
            {
                this.CurrentLevelID = value;
            }
        }
        /// <summary>
        /// Set in SetCurrentLevelAsync just before CurrentLevelID changes. MoveFollowersToNewLevel
        /// uses it to find the stairs that lead back to the level just left.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public LevelId PreviousLevelId;

        Level _currentLevel;

        /// <summary>
        /// Registers a level read from disk, or creates a new Level when none was passed. The
        /// assert checks that an unsaved level is not already cached. When Player is null, as after
        /// LoadWorldAsync or in a new world, the player is taken from this level's MonsterLookup.
        /// Any depth over 10 sets ShowReviewCommand.
        /// </summary>
        private Level GetLevel(LevelId i, Level level)
        {
			Logging.Log (Logging.Component.LevelLoadSave, "GetLevel {0} {1}", i, level == null);

            if (i.Depth > 10)
            {
                GlobalSettings.ShowReviewCommand = true;
            }

            if (level == null)
            {
                Util.Assert(!LevelManager.Contains(i), "LevelManager should not contain a level that isn't saved");
                level = new Level(this, i);
                LevelManager.Add(i, level);
            }
            else
            {
                LevelManager.Add(i, level);
            }
            if(Player == null)
            {
                Player = (Player)level.MonsterLookup.CreatePlayer(level).GetMonster(level);
            }
            return level;
        }

        public async Task SetCurrentLevelAsync(LevelId newlevelid)
        {
            // When Premium is off, any depth beyond 10 is refused. After the purchase prompt the
            // method returns without changing level or saving.
            if(GlobalSettings.Premium == false && newlevelid.Depth > 10)
            {
                if(await Platform.Platform.Instance.ShowYesNoMessageAsync("You have reached the max dungeon level for the trial version of the game. Please purchase the full version of the game.\nDo you wish to go to the store to purchase Dungeon of Solsavex?"))
                {
                    Platform.Platform.Instance.TryPurchaseGame();
                }
                return;
            }
            int loaderId = Progress.SetProgress(String.Format("Loading Level: {0}", newlevelid));
            Logging.Log(Logging.Component.LevelLoadSave, "SetCurrentLevelAsync {0}", newlevelid);
            // The save state decides which file is read: SaveA reads the A suffix and SaveB reads
            // the B suffix. NoSave skips loading, so GetLevel creates a new level.
            LevelSaveState state = GetLevelSaveSate(newlevelid);
            Logging.Log(Logging.Component.LevelLoadSave, "LoadFullLevelAsync {0} {1}", newlevelid, state);
            Level loadedLevel = null;
            if (state != World.LevelSaveState.NoSave)
            {
                string baseFn = Constants.LevelDataFile(newlevelid);
                string extra = state == World.LevelSaveState.SaveA ? ("A") : ("B");
                string levelFileName = baseFn + extra;
                loadedLevel = await Dungeon.Platform.Platform.LoadObjectAsync<Level>(levelFileName);
                Util.Assert(loadedLevel != null, "We thought we had a level to load?");
                // Compares the level's stored CRC with CRCCache's value for the same file name. A
                // missing or different CRC marks the world tampered. The check runs only for
                // worlds started on the current Constants.Version.
                if (VersionStartedOn.Equals(Constants.Version))
                {
                    string levelFileCrc = CRCCache.GetString(levelFileName);

                    if (loadedLevel.CRC == null || !loadedLevel.CRC.Equals(levelFileCrc))
                    {
                        IsTampered = true;
                    }
                }
                // Reattaches the loaded level to this world and its id before anything else uses
                // it.
                loadedLevel.PostSerializeFixup(this, newlevelid);
            }
            
            // Handlers of BeforeLoadLevel can add tasks, and all of them finish before the current
            // level changes.
            await WaitForBeforeLoadLevelEvents(newlevelid);

            if(newlevelid.Depth == 10)
            {
                Dungeon.Achievements.DungeonExplorer.Complete();
            }
            else if(newlevelid.Depth == 20)
            {
                Dungeon.Achievements.DungeonHero.Complete();
            }

            // The old level is captured before GetLevel, so the player and any followers can still
            // be removed from it.
            Level previousLevel = CurrentLevel;
            Level newLevel = GetLevel(newlevelid, loadedLevel);
            if (!newLevel.IsLoaded)
            {
                await newLevel.LoadAsync();
            }

            // On a level change, the player is added to Followers and removed from the old level's
            // state and square. When the player stands on stairs, monsters within Pattern_Circle2
            // also follow if FollowStairs is set and they are not incapacitated. The mask test
            // (Flags & F) == F is true only when that flag bit is set.
            if (previousLevel != null && Player != null)
            {
                var upstairs = Player.Square.Feature as Stairs;
                Followers.Add(Player);
                previousLevel.MonsterLookup.BeginMoveToLevel(Player);
                previousLevel.State.RemoveMonster(Player);
                Player.Square.Monster = null;
                if (upstairs != null)
                {
                    Player.Square.PerformOnSquares(Patterns.Pattern_Circle2,
                        sq =>
                        {
                            if (sq.Monster != null
                            && !sq.Monster.IsPlayer 
                            && (sq.Monster.Info.Flags & MonsterFlags.FollowStairs) == MonsterFlags.FollowStairs
                            && !sq.Monster.IsIncapacitated)
                            {
                                Followers.Add(sq.Monster);
                                previousLevel.MonsterLookup.BeginMoveToLevel(sq.Monster);
                                previousLevel.State.RemoveMonster(sq.Monster);
                                sq.Monster = null;
                            }
                        }
                    );
                }
            }
            else if (Player != null && DontMovePlayerToNewLevel == false)
            {
                Util.Assert(previousLevel == null);
                Followers.Add(Player);
            }
            // The flag applies to a single call, so later level changes move the player normally.
            DontMovePlayerToNewLevel = false;

            _currentLevel = newLevel;
            // Must be set before CurrentLevelID changes, because MoveFollowersToNewLevel looks for
            // stairs that link to PreviousLevelId.
            PreviousLevelId = CurrentLevelID;
            CurrentLevelID = _currentLevel == null ? null : _currentLevel.ID;
            Util.Assert(_currentLevel == null || _currentLevel.IsLoaded);
            if (_currentLevel != null && _currentLevel.IsLoaded)
            {
                MoveFollowersToNewLevel(_currentLevel);
                _currentLevel.OnReturnedToLevel();
            }

            WorldMap.RecordKnown(_currentLevel);
            NotifyPropertyChanged("CurrentLevel");

            // The old level is written first. SaveWorldAsync then saves the new current level and
            // the world, so both levels are on disk after a change.
            if (previousLevel != null)
            {
                await SaveLevelAsync(previousLevel);
            }
            await SaveWorldAsync();

            await WaitForAfterLoadLevelEvents();

            Progress.ClearProgress(loaderId);
        }

        /// <summary>
        /// Handlers add their tasks to e.Tasks while they run. WaitAll runs inside a task that this
        /// method awaits, not on the calling thread. If any of the tasks fails, WaitAll throws an
        /// AggregateException.
        /// </summary>
        private async Task WaitForBeforeLoadLevelEvents(LevelId newLevelId)
        {
            if (BeforeLoadLevel != null)
            {
                BeforeLoadLevelEventArgs e = new BeforeLoadLevelEventArgs();
                e.NewLevelId = newLevelId;
                BeforeLoadLevel(this, e);
                var tasks = e.Tasks.ToArray();
                await Task.Factory.StartNew(() =>
                {
                    Task.WaitAll(tasks);
                });
            }
        }

        /// <summary>
        /// Lets event handlers hand back tasks that the raising method waits for.
        /// </summary>
        public class EventAsyncArgs : EventArgs
        {
            public List<Task> Tasks = new List<Task>();
        }
        public class BeforeLoadLevelEventArgs : EventAsyncArgs
        {
            public LevelId NewLevelId
            {
                get;
                set;
            }
        }

        public event EventHandler<BeforeLoadLevelEventArgs> BeforeLoadLevel;

        public event EventHandler<EventAsyncArgs> AfterLoadLevel;

        /// <summary>
        /// Works like WaitForBeforeLoadLevelEvents, but runs after the level switch and the saves.
        /// </summary>
        private async Task WaitForAfterLoadLevelEvents()
        {
            if (AfterLoadLevel != null)
            {
                EventAsyncArgs e = new EventAsyncArgs();
                AfterLoadLevel(this, e);
                var tasks = e.Tasks.ToArray();
                await Task.Factory.StartNew(() =>
                {
                    Task.WaitAll(tasks);
                });
            }
        }

        /// <summary>
        /// Set by StopGameLoop. RunGameLoop checks it only when the player's turn comes up, so the
        /// monsters' turns still finish before the loop stops.
        /// </summary>
        bool _StopGameLoopBeforePlayerTurn;

        public void StopGameLoop()
        {
            _StopGameLoopBeforePlayerTurn = true;
        }

        public enum GameLoopType
        {
            NeverBeginInvoke,
            PlayerBeginInvoke,
        }

        /// <summary>
        /// GameLoopInProgress stops a second loop from starting. GameLoopVer goes up on each start,
        /// so a continuation posted by an earlier loop finds a different version and does nothing.
        /// </summary>
        bool GameLoopInProgress = false;
        int GameLoopVer = 1;

        /// <summary>
        /// Returns at once if a loop is already running. Otherwise it updates line of sight,
        /// interrupts auto-move, and checks that it is the player's turn unless the game is over.
        /// It then starts RunGameLoop without awaiting it, and passes any errors to LogErrors.
        /// </summary>
        public async Task BeginLevelGameLoop(GameLoopType type)
        {
            if(GameLoopInProgress)
            {
                return;
            }
            GameLoopInProgress = true;

            CurrentLevel.State.UpdateIsInPlayerLineOfSight();
            if (Player != null)
            {
                Player.InteruptAutoMove();
            }

            Util.Assert(GameOver || CurrentLevel.State.CurrentEntity == Player);

            if (UnitTests.IsRunning) UnitTests.InitLevelPlayerTurns();

            GameLoopVer++;

            RunGameLoop(type).LogErrors();
        }

        /// <summary>
        /// Each call runs one entity's turn. With PlayerBeginInvoke, when the next entity is the
        /// player, the next step is posted through BeginInvoke so the UI can process input;
        /// otherwise the loop recurses with await. Example: with three monsters before the player,
        /// there are three awaited recursions and then one posted step. The loop ends once
        /// GameLoopInProgress is false.
        /// </summary>
        private async Task RunGameLoop(GameLoopType type)
        {
            if (_StopGameLoopBeforePlayerTurn && CurrentLevel.State.CurrentEntityIsPlayer)
            {
                _StopGameLoopBeforePlayerTurn = false;
                GameLoopInProgress = false;
            }

            if(GameLoopInProgress)
            {
                await CurrentLevel.State.RunCurrentMonsterAsync();

                // Stores the loop version for the posted continuation. If BeginLevelGameLoop runs
                // again before it fires, the continuation does nothing, so two loops never run at
                // once.
                int oldVer = GameLoopVer;
                Action continueGameLoop = () => 
                {
                    if (GameLoopVer == oldVer)
                    {
                        RunGameLoop(type).LogErrors();
                    }
                };

                if (type == GameLoopType.PlayerBeginInvoke && CurrentLevel.State.CurrentEntityIsPlayer)
                {
                    Platform.Platform.Instance.BeginInvoke(continueGameLoop);
                }
                else
                {
                    await RunGameLoop(type);
                }
            }
        }
        /// <summary>
        /// The setter acts only when the value changes. Setting it to true deletes the save
        /// directory, then runs OnGameOver. Setting it to false, as LoadWorldAsync does, only
        /// raises the notification.
        /// </summary>
        private bool _gameOver;
        public bool GameOver
        {
            get
            {
                return _gameOver;
            }
            set
            {
                if (_gameOver != value)
                {
                    _gameOver = value;
                    if (_gameOver)
                    {
                        DeleteSavedWorld();
                        this.OnGameOver();
                    }
                    NotifyPropertyChanged("GameOver");
                }
            }
        }

        /// <summary>
        /// Stops the loop, records the final score together with IsTampered, and sets the stop
        /// flag. It then queues a NullCommand so the player's pending turn can complete.
        /// </summary>
        private void OnGameOver()
        {
            this.GameLoopInProgress = false;
            ScoreBoard.CalculateAndAddFinalScore(Player, IsTampered);
            Logging.LogWithCrashInfo(Logging.Component.GameLoop, "GameOver!");
            this.StopGameLoop();
            Player.AddMove(new NullCommand(Player), null);
        }

        /// <summary>
        /// Left out of the save when false. The setter raises a change only when the value differs.
        /// </summary>
        [DataMember(EmitDefaultValue=false)]
        public bool IsInEndGame
        {
            get
            {
                return _isInEndGame;
            }
            set
            {
                if(_isInEndGame != value)
                {
                    this._isInEndGame = value;
                    NotifyPropertyChanged("IsInEndGame");
                }
            }
        }

        #region things saved with "world.DATA"
        /// <summary>
        /// Set only by LoadWorldAsync and cleared after one SetCurrentLevelAsync, so the restored
        /// player keeps its saved square.
        /// </summary>
        bool DontMovePlayerToNewLevel;

        public Level CurrentLevel
        {
            get
            {
                return _currentLevel;
            }
        }

        bool _isInEndGame;

        Player _player;

        public Player Player
        {
            get
            {
                return _player;
            }
            set
            {
                _player = value;
            }
        }

        List<Monster> _followers;

        /// <summary>
        /// Monsters taken out of the old level and waiting to be placed in the new one.
        /// SetCurrentLevelAsync fills it, adding the player first, and MoveFollowersToNewLevel
        /// empties it.
        /// </summary>
        public List<Monster> Followers
        {
            get
            {
                if (_followers == null)
                {
                    _followers = new List<Monster>();
                }
                return _followers;
            }
        }

        int _turn;

        /// <summary>
        /// Serialized, and each assignment raises a change for Turn, including the 1000-turn jump
        /// in DebugCompleteLevel.
        /// </summary>
        [DataMember]
        public int Turn
        {
            get
            {
                return _turn;
            }
            set
            {
                _turn = value;
                NotifyPropertyChanged("Turn");
            }
        }
        int _deepestOrb;
        [DataMember(Name = "DeepestOrb", EmitDefaultValue = false)]
        public int SerializeDeepestOrb
        {
            get { return _deepestOrb; }
            set { _deepestOrb = value; }
        }

        public int DeepestOrb
        {
            get
            {
                return _deepestOrb;
            }
            private set
            {
                this._deepestOrb = value;
            }
        }

        /// <summary>
        /// Keeps the deepest depth reported. Example: reports of 3 and then 2 leave DeepestOrb at
        /// 3.
        /// </summary>
        public void NotifyOrbGenerated(int depth)
        {
            if(DeepestOrb < depth)
            {
                DeepestOrb = depth;
            }
        }
        int _deepestShop;

        [DataMember(Name = "DeepestShop", EmitDefaultValue = false)]
        public int SerializeDeepestShop
        {
            get { return _deepestShop; }
            set { _deepestShop = value; }
        }
        public int DeepestShop
        {
            get
            {
                return _deepestShop;
            }
            private set
            {
                this._deepestShop = value;
            }
        }
        /// <summary>
        /// Keeps the deepest depth at which a shop was generated, the same way as
        /// NotifyOrbGenerated.
        /// </summary>
        public void NotifyShopGenerated(int depth)
        {
            if (DeepestShop < depth)
            {
                DeepestShop = depth;
            }
        }
        #endregion things saved with "world.DATA"

        /// <summary>
        /// Created on first use and kept for the whole process, independent of which world is
        /// current.
        /// </summary>
        public static NewWorldNotifier Notifier
        {
            get
            {
                if (_newWorldNotifier == null)
                {
                    _newWorldNotifier = new NewWorldNotifier();
                }
                return _newWorldNotifier;
            }
        }
        static NewWorldNotifier _newWorldNotifier;

        static World _currentWorld;

        /// <summary>
        /// Clearing GameLoopInProgress on the outgoing world makes its RunGameLoop stop at its next
        /// step. Subscribers are notified even when the new value is null.
        /// </summary>
        internal static World CurrentWorld
        {
            get
            {
                return _currentWorld;
            }
            set
            {
                if (_currentWorld != null)
                {
                    _currentWorld.GameLoopInProgress = false;
                }
                _currentWorld = value;
                Notifier.NotifyNewWorld(_currentWorld);
            }
        }

        public static void ClearCurrentWorld()
        {
            CurrentWorld = null;
        }

        /// <summary>
        /// True when the save directory exists. DeleteSavedWorld removes that same directory.
        /// </summary>
        public static bool HasSaveGame { 
            get 
            {
                return Platform.Platform.Instance.DirectoryExists("Save_1_82"); 
            } 
        }

        /// <summary>
        /// Builds a blank world. It deletes any existing save, stamps the current version, and
        /// creates fresh components and a level cache. The asserts check that no level, player,
        /// turns or game-over state exist yet. It does not set CurrentWorld.
        /// </summary>
        public static World NewWorldNoLevelNoLog()
        {
            World world = new World();
            world.DeleteSavedWorld();
            world.VersionStartedOn = Constants.Version;
            world.WorldMap = new WorldMap();
            world.LevelManager = new FifoDictionaryCache<LevelId, Level>(2);
            world.UnknownDescriptionTable = new Dungeon.Items.UnknownDescriptionTable();
            world.ArtifactGeneration = new Items.ArtifactGeneration();
            Util.Assert(world._currentLevel == null);
            Util.Assert(world.GameOver == false);
            Util.Assert(world.IsInEndGame == false);
            Util.Assert(world.Player == null);
            Util.Assert(world.Turn == 0);
            return world;
        }

        /// <summary>
        /// Adds new-game bookkeeping: a stat is logged unless DiagnosticMode is on, the game log is
        /// cleared, and the world becomes CurrentWorld.
        /// </summary>
        public static World NewWorldNoLevel()
        {
            World world = NewWorldNoLevelNoLog();
            if (GlobalSettings.DiagnosticMode == false)
            {
                Platform.Platform.Instance.LogCustomStat(Platform.Platform.Instance.GetNewGameStatId());
            }
            Util.GameLog.Clear();
            CurrentWorld = world;
            return world;
        }

        /// <summary>
        /// Entering the first level is what creates the player, through GetLevel. It also performs
        /// the first world save.
        /// </summary>
        public static async Task<World> NewWorldAsync()
        {
            int loadingId = Progress.SetProgress("Creating a whole new world");
            World world = NewWorldNoLevel();

            await world.SetCurrentLevelAsync(world.WorldMap.GetFirstLevel());
            Progress.ClearProgress(loadingId);

            return world;
        }

        /// <summary>
        /// Skips the stat logging and the game-log clearing, but still makes the world current
        /// before entering the first level.
        /// </summary>
        public static async Task<World> NewWorldUnitTestAsync()
        {
            World world = NewWorldNoLevelNoLog();
            World.CurrentWorld = world;
            await world.SetCurrentLevelAsync(world.WorldMap.GetFirstLevel());

            return world;
        }

        /// <summary>
        /// Maps LevelId.ToString() to the file slot, A or B, that holds each level's latest save.
        /// </summary>
        [DataMember]
        public Dictionary<string, LevelSaveState> SerializeLevelSaveStates
        {
            get
            {
                return _levelSaveStates;
            }
            set
            {
                _levelSaveStates = value;
            }
        }
        Dictionary<string, LevelSaveState> _levelSaveStates = new Dictionary<string, LevelSaveState>();

        [DataMember(Name = "C")]
        public Dictionary<string, string> SerializeCrc
        {
            get
            {
                return _levelCrc;
            }
            set
            {
                _levelCrc = value;
            }
        }
        Dictionary<string, string> _levelCrc = new Dictionary<string, string>();

        public enum LevelSaveState
        {
            NoSave,
            SaveA,
            SaveB,
        }

        /// <summary>
        /// An id seen for the first time is recorded as NoSave and NoSave is returned, so even a
        /// lookup adds an entry.
        /// </summary>
        public LevelSaveState GetLevelSaveSate(LevelId id)
        {
            LevelSaveState state = LevelSaveState.NoSave;
            if (!_levelSaveStates.TryGetValue(id.ToString(), out state))
            {
                _levelSaveStates.Add(id.ToString(), LevelSaveState.NoSave);
                return LevelSaveState.NoSave;
            }

            return state;
        }

        /// <summary>
        /// Writes to the slot opposite the current one: SaveA writes B, and SaveB or NoSave writes
        /// A. The state changes only after the write has completed. If the write throws, the
        /// earlier slot is still the one recorded.
        /// </summary>
        private async Task SaveLevelAsync(Level level)
        {
            level.PrepareForSave();

            LevelSaveState nextState = GetLevelSaveSate(level.ID) == LevelSaveState.SaveA ? LevelSaveState.SaveB : LevelSaveState.SaveA;

            string fileName = Constants.LevelDataFile(level.ID) + (nextState == LevelSaveState.SaveA ? ("A") : ("B"));

            await Platform.Platform.SaveObjectAsync(fileName, level);

            // When the world is already marked tampered, the CRC cache entry for this file is set
            // to the fixed string below.
            if (IsTampered)
            {
                string key = "JAp9Ai3eErEGFmWh6j0lU/cFsF3=";
                CRCCache.SetString(fileName, key);
            }

            _levelSaveStates[level.ID.ToString()] = nextState;
        }
        /// <summary>
        /// Does nothing with no current level or after game over. It saves the current level, then
        /// writes the world into the file opposite CRCCache.WorldSaveVersion. Example: when the
        /// version is A, this writes B and the version becomes B; any other value writes A. The
        /// version changes only after the write succeeds.
        /// </summary>
        public async Task SaveWorldAsync()
        {
            if (this.CurrentLevel != null && !this.GameOver)
            {
                await SaveLevelAsync(this.CurrentLevel);

                string worldString = CRCCache.WorldSaveVersion.Equals("A")? ("B") : ("A");
                string fileName = Constants.WorldDataFile(worldString);
                string fileKey = "JAp9Ai3eErEGFmWh6j0lU/cFsF3=";

                await Platform.Platform.SaveObjectAsync(fileName, this);

                if (IsTampered)
                {
                    Dungeon.CRCCache.SetString(fileName, fileKey);
                }
                CRCCache.WorldSaveVersion = worldString;
            }
        }

        /// <summary>
        /// Reads the world file named by CRCCache.WorldSaveVersion. If that yields null, it
        /// switches to the other slot and tries once more. The assert records whether that second
        /// attempt worked.
        /// </summary>
        public static async Task<World> LoadWorldAsync()
        {
            int loadingId = Progress.SetProgress("Loading World");
            string worldFileName = Constants.WorldDataFile(CRCCache.WorldSaveVersion);
            World world = await Dungeon.Platform.Platform.LoadObjectAsync<World>(worldFileName);
            if(world == null)
            {
                if(CRCCache.WorldSaveVersion == "A")
                {
                    CRCCache.WorldSaveVersion = "B";
                }
                else
                {
                    CRCCache.WorldSaveVersion = "A";
                }

                int oldLoadingId = loadingId;

                // The new progress entry is set before the old one is cleared, so some progress
                // entry is shown the whole time.
                loadingId = Progress.SetProgress("Load failed -- Attempting recovery");
                Progress.ClearProgress(oldLoadingId);

                worldFileName = Constants.WorldDataFile(CRCCache.WorldSaveVersion);
                world = await Dungeon.Platform.Platform.LoadObjectAsync<World>(worldFileName);

                oldLoadingId = loadingId;
                loadingId = Progress.SetProgress((world == null) ? ("Failed to Load") : ("Loading World"));
                Progress.ClearProgress(oldLoadingId);

                Util.Assert(false, "World was null -- attempted recovery -- " + ((world == null)? ("Failed") : ("Success!")));

                // Neither file loaded: null tells the caller that there is no world to resume.
                if (world == null)
                {
                    Progress.ClearProgress(loadingId);
                    return null;
                }
            }

            // Same CRC rule as for level files. The world's stored CRC must match CRCCache's value
            // for the file it was read from, and the check runs only for worlds started on the
            // current version.
            if (world.VersionStartedOn.Equals(Constants.Version))
            {
                string worldFileCrc = CRCCache.GetString(worldFileName);

                if (world.CRC == null || !world.CRC.Equals(worldFileCrc))
                {
                    world.IsTampered = true;
                }
            }

            // Resets everything that is not serialized. Player is nulled so GetLevel takes it from
            // the loaded level, the player is kept on its saved square, and a new level cache is
            // built. Since no level is loaded yet, SetCurrentLevelAsync sees no previous level.
            World.CurrentWorld = world;
            world.GameOver = false;
            world.Player = null;
            world.DontMovePlayerToNewLevel = true;
            world.LevelManager = new FifoDictionaryCache<LevelId, Level>(2);
            await world.SetCurrentLevelAsync(world.CurrentLevelID);

            Progress.ClearProgress(loadingId);

            return world;
        }

        /// <summary>
        /// Records the quit reason first, because GameOver then scores the game and deletes the
        /// save.
        /// </summary>
        public void QuitGame()
        {
            Player.Score.Reason = GameEndReason.Quit;
            GameOver = true;
        }

        /// <summary>
        /// Removes the save directory when it exists, then raises a change for HasSaveGame.
        /// </summary>
        public void DeleteSavedWorld()
        {
            if (Platform.Platform.Instance.DirectoryExists("Save_1_82"))
            {
                Platform.Platform.Instance.DeleteDirectory("Save_1_82");
            }
            NotifyPropertyChanged("HasSaveGame");
        }

        /// <summary>
        /// Moves all the monsters in the " followers" array from this level to a new one
        /// </summary>
        public void MoveFollowersToNewLevel(Level newLevel)
        {
            // The player goes to the stairs in the new level that link back to PreviousLevelId,
            // and the method throws when there are none. Other followers are placed near
            // Player.Coord, which relies on the player coming first in Followers, as
            // SetCurrentLevelAsync adds it first.
            foreach (Monster monster in Followers)
            {
                Square newSquare;
                if (monster.IsPlayer)
                {
                    var upgoingStairs = newLevel.FindSquare(
                        (sq) => sq.Feature is Stairs && LevelId.AreEqual(((Stairs)sq.Feature).LevelLink.ToLevel, PreviousLevelId));
                    if (upgoingStairs == null)
                    {
                        throw new Exception(String.Format("Didn't find upstairs? {0} {1}", PreviousLevelId, newLevel.ID));
                    }
                    Coord pos = upgoingStairs.Coord;
                    // If the stairs square cannot be entered, a random nearby empty square is
                    // picked, and picking repeats until one can be entered.
                    while (!newLevel.GetExistingSquare(pos).CanMoveInto)
                    {
                        pos = newLevel.RandomClosestEmptySquare(upgoingStairs.Coord).Coord;
                    }
                    newSquare = newLevel.GetExistingSquare(pos);
                }
                else
                {
                    newSquare = newLevel.RandomClosestEmptySquare(Player.Coord);
                }
                // A nil coordinate means the player has never been placed, so it is created on the
                // square. Otherwise OnLevelChanged moves it, and EndMoveToLevel completes the
                // BeginMoveToLevel call made on the old level.
                if (monster.IsPlayer && monster.Coord.IsNil())
                {
                    // First time level has been created
                    monster.Create(newSquare.Coord, newLevel, Monster.MonsterGenerationType.NoGroups);
                }
                else
                {
                    monster.OnLevelChanged(newLevel, newSquare);
                    Util.Assert(monster.Level == newLevel);
                    newLevel.MonsterLookup.EndMoveToLevel(monster, newLevel);
                }

                monster.OnMovedToSquare();
                monster.IsVisibleToPlayer = Player.CanSee(monster.Coord);
                // A monster that is already the level's current entity is not added again, so it
                // does not get two turns.
                if (monster != newLevel.State.CurrentEntityAsMonster)
                {
                    newLevel.State.AddEntity(monster);
                }
                if (!monster.IsPlayer)
                {
                    Util.ShowMessage("The {0} follows you", monster.Description);
                }
            }
            // Cleared only after every follower has been placed, so the next level change starts
            // with an empty list. Line of sight is then recomputed for the new positions.
            Followers.Clear();
            newLevel.State.UpdateIsInPlayerLineOfSight();
        }

        /// <summary>
        /// Compared with CRCCache's value for the same file name when a world is loaded.
        /// </summary>
        public string CRC { get; set; }

        public static bool IsTamperedThisSession
        {
            get
            {
                return _IsTamperedThisSession;
            }
        }
        /// <summary>
        /// Can only be turned on, never off. It is ignored when VersionStartedOn is null, does not
        /// split into exactly two parts on '.', or has a second part that is not a number or is 94
        /// or less. Example: "1.95" gives 95, which is above 94, so the flag is set; "1.94" is
        /// ignored. Setting it also sets the static per-session flag.
        /// </summary>
        public bool IsTampered
        {
            get
            {
                return _isT;
            }
            private set
            {
                if (VersionStartedOn == null)
                {
                    return;
                }
                string[] verStrings = VersionStartedOn.Split('.');
                if (verStrings.Length != 2)
                {
                    return;
                }

                int version;
                if (!Int32.TryParse(verStrings[1], out version))
                {
                    return;
                }

                if (version <= 94)
                {
                    return;
                }

                if (_isT == false && value == true)
                {
                    _IsTamperedThisSession = true;
                    _isT = true;
                }
            }
        }

        /// <summary>
        /// The constructor increments s_countInstances and the finalizer decrements it, so the
        /// counter tracks World objects that have been constructed and not yet finalized.
        /// </summary>
        public World()
        {
            s_countInstances++;
        }

        ~World() { s_countInstances--; }
        public static int s_countInstances = 0;

        bool _isT;
        /// <summary>
        /// Static, so once any world is marked tampered this stays true for the rest of the
        /// process, even after a new world is created.
        /// </summary>
        static bool _IsTamperedThisSession;
    }
}
