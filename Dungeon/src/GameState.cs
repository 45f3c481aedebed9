/*
 * Schedules a level's time-driven entities (monsters, the player, and the SpawnMonster and
 * TurnCounter events) in a linked list whose head acts next. RunCurrentMonsterAsync drops inactive
 * heads, rotates heads without move points to the tail while refilling their points, refreshes
 * sight and UI on the player's turn, awaits ThinkAsync, then rotates the head if it is spent.
 * Saves store monsters only by id, and the list is rebuilt lazily after loading. Player buff
 * changes trigger vision and hallucination updates.
 */
using System.Collections.Generic;
using System.Linq;
using Dungeon.Buffs;
using Dungeon.Events;
using Dungeon.Monsters;
using System.Runtime.Serialization;
using System;
using System.Threading.Tasks;
using System.ComponentModel;

namespace Dungeon
{
    [DataContract]
    public class GameState
    {
        /// <summary>
        /// Live queue; its head is CurrentEntity. Stays null until EntityList is first read.
        /// </summary>
        LinkedList<TimeEntity> _entityList;

        /// <summary>
        /// Saved entry: Entity holds non-monster entities such as events, MonsterId holds monsters,
        /// which are resolved against Level when rebuilt.
        /// </summary>
        [DataContract]
        public class EntityListSerializeItem
        {
            [DataMember]
            public TimeEntity Entity;

            [DataMember]
            public MonsterId MonsterId;
        }

        void AssertCurrentGameState()
        {
        }

        /// <summary>
        /// When a loaded list is pending, it is converted once and then discarded; monster ids are
        /// resolved through Level, so Level must be set before the first read after loading.
        /// </summary>
        LinkedList<TimeEntity> EntityList { 
            get {
                if (_serializeEntityList != null)
                {
                    var newList = new LinkedList<TimeEntity>();
                    foreach (var entity in _serializeEntityList)
                    {
                        if (entity.Entity != null)
                            newList.AddLast(entity.Entity);
                        else
                            newList.AddLast(entity.MonsterId.GetMonster(Level));
                    }
                    _entityList = newList;
                    _serializeEntityList = null;
                }
                if (_entityList == null)
                    _entityList = new LinkedList<TimeEntity>();
                return _entityList;
            }
        }

        List<EntityListSerializeItem> _serializeEntityList;
        [DataMember]
        public List<EntityListSerializeItem> SerializeEntityList {
            get {
                // Reading EntityList here forces any pending loaded list to be converted before
                // _entityList is used.
                if (EntityList == null)
                    return null;
                var list = new List<EntityListSerializeItem>(_entityList.Count);
                foreach (var e in _entityList)
                {
                    // Dead monsters are left out of the save, e.g. [player, dead goblin,
                    // SpawnMonster] saves as two entries.
                    if (e is Monster && !((Monster)e).IsAlive)
                        continue;
                    var item = new EntityListSerializeItem();
                    if (e is Monster)
                        item.MonsterId = ((Monster)e).Id;
                    else
                        item.Entity = e;
                    list.Add(item);
                }
                return list;
            }
            set {
                // Conversion is deferred to the EntityList getter, which needs Level to look up
                // monsters.
                _serializeEntityList = value;
            }
        }

        Level Level;
        bool fListeningToPlayerEvents;
        static bool ListeningToWorldChange;

        /// <summary>
        /// Throws if the list is empty, since First is then null.
        /// </summary>
        public TimeEntity CurrentEntity { get {
                return EntityList.First.Value;
            } }
        public Monster CurrentEntityAsMonster { get {
                return EntityList.First.Value as Monster;
            } }
        public bool CurrentEntityIsPlayer { get { 
                return CurrentEntityAsMonster != null && CurrentEntityAsMonster.IsPlayer;
            } }

        /// <summary>
        /// Each new level starts with a SpawnMonster followed by a TurnCounter in the queue.
        /// </summary>
        public GameState(Level level)
        {
            Level = level;
            EntityList.AddLast(new SpawnMonster(level));
            EntityList.AddLast(new TurnCounter(level));


            if (!ListeningToWorldChange)
                WeakEventHandler<World.NewWorldEventArgs>.Register(Dungeon.World.Notifier,
                    (s, eh) => s.NewWorld += eh, (s, eh) => s.NewWorld -= eh,
                    this, (me, s, args) => me.World_NewWorld(s, args));
        }

        /// <summary>
        /// Level is assigned first because iterating EntityList may rebuild the list from saved
        /// monster ids using Level.
        /// </summary>
        public void PostSerializeFixup(Level level)
        {
            Level = level;
            foreach (var entity in EntityList)
            {
                if (entity is Event) ((Event)entity).PostSerializeFixup(level);
            }
        }

        /// <summary>
        /// On a blindness change, vision is recalculated before square and monster visibility are
        /// refreshed and surroundings explored. On a hallucination change, monsters get new tiles,
        /// forced for all when hallucination has ended.
        /// </summary>
        void PlayerBuffs_ActiveChanged(object sender, Dungeon.Buffs.Buffs.BuffActiveChangedEventArgs args)
        {
            var buff = args.EBuff;
            if (buff == Dungeon.Buffs.Buffs.EBuff.Blind)
            {
                Level.World.Player.Vision.RecalcCanSee();
                UpdateIsInPlayerLineOfSight();
                Level.World.Player.ExploreSurroundings();
            } else if (buff == Dungeon.Buffs.Buffs.EBuff.Hallucinating) {
                AssignRandomTileToMonsters(!Level.World.Player.IsHallucinating);
            }
        }

        /// <summary>
        /// With force every monster gets a new tile; otherwise each has a 25% chance.
        /// </summary>
        void AssignRandomTileToMonsters(bool force)
        {
            foreach (var entity in this.EntityList)
            {
                var m = entity as Monster;
                if (m != null) {
                    if (force || Util.PercentChance(25))
                        m.HallucinateTile = Util.RandomMonsterTile();
                }
            }
        }

        /// <summary>
        /// A square is in sight if it is the player's square, the player can see it, or
        /// ShowWholeMap is set; items inherit that flag. A non-mindless monster is also seen when
        /// the player is blind with intrinsic telepathy, or telepathic and fewer than 8
        /// DumbDistance away.
        /// </summary>
        internal void UpdateIsInPlayerLineOfSight()
        {
            AssertCurrentGameState();

            foreach (var sq in Level.Squares)
            {
                bool anIsInLOS = (sq.Coord == Level.World.Player.Coord) ||
                            Level.World.Player.CanSee(sq.Coord);

                if (GlobalSettings.ShowWholeMap)
                    anIsInLOS = true;

                sq.IsInPlayerLineOfSight = anIsInLOS;

                if (sq.Monster != null)
                {
                    bool anIsSeen = anIsInLOS && sq.Monster.CanBeSeenBy(Level.World.Player);

                    if ((sq.Monster.Info.Flags & MonsterFlags.Mindless) != MonsterFlags.Mindless)
                    {
                        if (Level.World.Player.IsBlind && Level.World.Player.HasIntrinsicTelepathy)
                            anIsSeen = true;
                        if (Level.World.Player.IsTelapathic &&
                            Level.World.Player.Coord.DumbDistance(sq.Monster.Coord) < 8)
                            anIsSeen = true;
                    }

                    // Only a monster that was hidden and is now seen interrupts auto-move; one
                    // already visible does not trigger it again.
                    if (!sq.Monster.IsVisibleToPlayer)
                        {
						if (anIsSeen && sq.Monster.InterruptPlayerMoveWhenSeen)
                            Level.World.Player.InteruptAutoMove();
					}
                    sq.Monster.IsVisibleToPlayer = anIsSeen;
                }

                foreach (var item in sq.Items)
                {
                    item.IsVisibleToPlayer = anIsInLOS;
                }
            }
        }

        /// <summary>
        /// Hooks each handler once; CurrentWorld_PropertyChanged unhooks both when the level
        /// changes, and the next run hooks them again.
        /// </summary>
        void CheckListeningToPlayerEvents()
        {
            if (!fListeningToPlayerEvents)
            {
                Level.World.Player.Buffs.ActiveChanged += PlayerBuffs_ActiveChanged;
                Level.World.PropertyChanged += CurrentWorld_PropertyChanged;
                fListeningToPlayerEvents = true;
            }
        }

        /// <summary>
        /// Static, so shared by every GameState; set for the span of one RunCurrentMonsterAsync to
        /// catch overlapping runs.
        /// </summary>
        static bool RunCurrentMonsterRunning;


        /// <summary>
        /// Clearing the shared flag keeps the next RunCurrentMonsterAsync from tripping its
        /// double-run assertion.
        /// </summary>
        void World_NewWorld(object sender, World.NewWorldEventArgs args)
        {
            // If we're in the middle of running our current monster, we probably
            // got interrupted, so go back to the GameLoop.
            RunCurrentMonsterRunning = false;

        }

        /// <summary>
        /// On a CurrentLevel change, both subscriptions are removed so this state no longer reacts
        /// to the player's buffs.
        /// </summary>
        void CurrentWorld_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("CurrentLevel"))
            {
                if (fListeningToPlayerEvents)
                {
                    fListeningToPlayerEvents = false;
                    Level.World.Player.Buffs.ActiveChanged -= PlayerBuffs_ActiveChanged;
                    Level.World.PropertyChanged -= CurrentWorld_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Raised each time the player reaches the head, before the player thinks.
        /// </summary>
        public event Action NewPlayersTurn;


        void FireNewPlayersTurn()
        {
            if (NewPlayersTurn != null)
                NewPlayersTurn();
        }

        /// <summary>
        /// Runs one scheduling step for the head entity. It asserts and returns if this state is
        /// not the current level's.
        /// </summary>
        public async Task RunCurrentMonsterAsync()
        {
            Logging.Log(Logging.Component.GameLoop, "RunCurrentMonster {0} - {1}", CurrentEntity, Level.ID);
            if (World.CurrentWorld == null || World.CurrentWorld.CurrentLevel == null
                || World.CurrentWorld.CurrentLevel.State != this)
            {
                Util.Assert(false, "RunCurrentMonster null level or not our state!");
                return;
            }
            Util.Assert(!RunCurrentMonsterRunning, "Running current monster twice?");
            RunCurrentMonsterRunning = true;

            CheckListeningToPlayerEvents();

            Util.Assert(CurrentEntity != null, "No current entity?");

            // Remove dead, inactive monsters.

            while (!CurrentEntity.IsActive && !CurrentEntityIsPlayer)
            {
                // The player is never removed, and events always report IsActive, so this loop
                // stops at one of them at the latest.
                EntityList.RemoveFirst();
            }

            TimeEntity oldEntity = null;

            // Stops when the head has moves or is a dead player, e.g. [SpawnMonster with no
            // points, Player] rotates SpawnMonster to the tail with fresh points and leaves Player
            // current.
            while (!CurrentEntity.HasMovesLeft
                && (!CurrentEntityIsPlayer || CurrentEntityAsMonster.IsAlive))
            {
                oldEntity = CurrentEntity;

                EntityList.AddLast(CurrentEntity);
                EntityList.RemoveFirst();

                oldEntity.AddMovePointsForMoveSpeed();
            }

            oldEntity = CurrentEntity;

            // Sight is refreshed on every player turn, but hallucination tiles and UI
            // notifications only when no moves are queued.
            if (CurrentEntity is Player)
            {
                UpdateIsInPlayerLineOfSight();

                var player = Level.World.Player;
                if (!player.HasQueuedMoves())
                {
                    if (player.IsHallucinating)
                        AssignRandomTileToMonsters(false);
                    Level.World.NotifyContextualCommandsChanged();
                    Level.World.OnUIStable();
                }

                FireNewPlayersTurn();
            }

            // Special case -- For monsters, we let them move before
            // checking to see if we should continue on (so they can wake
            // up, etc).

            await CurrentEntity.ThinkAsync();




            Logging.Log(Logging.Component.GameLoop, "End ThinkAsync RunCurrentMonster {0} - {1}", CurrentEntity, Level.ID);

            Util.Assert(RunCurrentMonsterRunning, "not running?");
            RunCurrentMonsterRunning = false;


            // Rotates only if the entity that thought is still the head and spent; if ThinkAsync
            // changed the head, nothing moves.
            if (!oldEntity.HasMovesLeft && CurrentEntity == oldEntity)
            {
                EntityList.AddLast(CurrentEntity);
                EntityList.RemoveFirst();

                oldEntity.AddMovePointsForMoveSpeed();
            }

            // Fires whenever the player was the one that thought, whether or not it was rotated.
            if (oldEntity is Player)
            {
                Level.World.Player.FireAllWaitingForPlayerMovesCompleted();
            }
        }

        /// <summary>
        /// The player goes to the front so it acts next; others join the tail. Duplicates are
        /// asserted and then ignored.
        /// </summary>
        public void AddEntity(TimeEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");


            Util.Assert(!EntityList.Contains(entity));

            if (!EntityList.Contains(entity))
            {
                if (entity is Player)
                    EntityList.AddFirst(entity);
                else
                    EntityList.AddLast(entity);
            }
        }

        /// <summary>
        /// Removes the first matching node; an absent monster leaves the list unchanged.
        /// </summary>
        public void RemoveMonster(Monster monster)
        {
            if (monster == null)
                throw new ArgumentNullException("monster");

            EntityList.Remove(monster);
        }

    }
}
