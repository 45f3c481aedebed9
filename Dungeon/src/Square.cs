/*
 * Represents one map cell of a Level. It holds terrain flags (nil, wall, room, corridor), lighting
 * and exploration state, an optional Feature, an optional shop owner, the id of the monster
 * standing on it, and a lazily created item collection. The public setters raise PropertyChanged
 * so views can refresh. The Serialize* members write backing fields directly and raise no
 * notifications, so after loading, PostSerializeFixup must run to reattach the Level. Map
 * generation uses MakeWall, RemoveWall, MakeCorridor and MakeRoom, pathfinding uses IsWalkable,
 * player input uses the contextual and auto-move methods, and beams use BeamBounceDirection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon.Features;
using Dungeon.Items.Comestibles;
using Dungeon.Model;
using Dungeon.Monsters;
using Dungeon.Items;

namespace Dungeon
{
    /// <summary>
    /// Only DataMember members persist, so IsConnected, DontConnectToLevelThrough and Level are not
    /// saved and come back at their defaults after loading.
    /// </summary>
    [DataContract]
    public class Square : IPathNode<AStarOptions>, INotifyPropertyChanged
    {
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// When there are no subscribers the call does nothing; otherwise handlers get this square
		/// as sender and the given property name.
		/// </summary>
		public void NotifyPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null) PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
		}

		/// <summary>
		/// Delegates to Patterns.PerformOnSquares with this square as the anchor; how the pattern
		/// is laid out around it is decided there.
		/// </summary>
		public void PerformOnSquares(bool[,] pattern, Action<Square> a) { Patterns.PerformOnSquares(this, pattern, a); }


        #region Belongs in square class
        private ETile _tile;
        /// <summary>
        /// Assigning the tile it already has returns early, so no "Tile" notification fires.
        /// </summary>
        public ETile Tile
        {
            get { return _tile; }
            set
            {
                if (value == _tile)
                    return;
                _tile = value;
                NotifyPropertyChanged ("Tile");
            }
        }

        /// <summary>
        /// Persists the tile as its int value under the name "Tile". Because EmitDefaultValue is
        /// false, a tile whose int value is 0 is omitted and reloads as default(ETile).
        /// </summary>
        [DataMember(Name="Tile", EmitDefaultValue = false)]
        public int SerializeTile
        {
            get { return (int)_tile; }
            set { _tile = (ETile)value; }
        }

        /// <summary>
        /// Most queries treat a nil square as absent: no monster, not seeable, blocks sight, not
        /// walkable for normal paths. With ConnectToLevel pathing it is walkable, though.
        /// </summary>
        [DataMember(Name = "Nil", EmitDefaultValue = false)] public bool IsNil;

        [DataMember(Name = "Wall", EmitDefaultValue = false)] public bool IsWall;

        /// <summary>
        /// MakeWall sets this and nothing here clears it, so it stays true after RemoveWall.
        /// </summary>
        [DataMember(Name = "WasWall", EmitDefaultValue = false)] public bool WasEverWall;

        [DataMember(Name = "Room", EmitDefaultValue = false)] public bool IsRoom;

        [DataMember(Name = "Corr", EmitDefaultValue = false)] public bool IsCorridor;

        public bool IsConnected;

        private bool _isDark;
        /// <summary>
        /// Keeps the tile in step with lighting. Turning dark swaps a lit room tile for its dark
        /// form, and turning lit swaps it back. The swap goes through the Tile setter, so "Tile" is
        /// notified before "IsDark".
        /// </summary>
        public bool IsDark
        {
            get { return _isDark; }
            set
            {
                if (_isDark == value)
                    return;

                _isDark = value;

                if (_isDark && Dungeon.Tile.IsLitRoomTile (Tile))
                    Tile = Dungeon.Tile.DarkRoomFromLit (Tile);
                else if (!_isDark && Dungeon.Tile.IsDarkRoomTile (Tile))
                    Tile = Dungeon.Tile.LitRoomFromDark (Tile);

    
                NotifyPropertyChanged ("IsDark");
            }
        }

        /// <summary>
        /// Writes only the field and leaves Tile alone, so the saved tile must already match the
        /// saved darkness.
        /// </summary>
        [DataMember(Name="Dark", EmitDefaultValue = false)]
        public bool SerializeIsDark
        {
            get { return _isDark; }
            set { _isDark = value; }
        }

        private bool _isExplored;
        /// <summary>
        /// The setter is private, so only Explore and Forget change this.
        /// </summary>
        public bool IsExplored
        {
            get { return _isExplored; }
            private set
            {
                if (_isExplored != value)
                {
                    _isExplored = value;
                    NotifyPropertyChanged ("IsExplored");
                }
            }
        }

        [DataMember(Name="Explored", EmitDefaultValue = false)]
        public bool SerializeIsExplored
        {
            get { return _isExplored; }
            set { _isExplored = value; }
        }


        private bool _isMapped;
        /// <summary>
        /// True only while the square is known from mapping alone. Explore(false) clears it once
        /// the square is really visited.
        /// </summary>
        public bool IsMapped
        {
            get { return _isMapped; }
            private set
            {
                if (_isMapped == value)
                    return;

                _isMapped = value;
                NotifyPropertyChanged ("IsMapped");
            }
        }

        [DataMember(Name="Mapped", EmitDefaultValue = false)]
        public bool SerializeIsMapped
        {
            get { return _isMapped; }
            set { _isMapped = value; }
        }


        public Features.Feature _feature;
        /// <summary>
        /// The setter notifies even when the same feature is assigned again. The public _feature
        /// field and SerializeFeature bypass notification.
        /// </summary>
        public Features.Feature Feature
        {
            get { return _feature; }
            set 
            {
                _feature = value;
                NotifyPropertyChanged ("Feature");
            }
        }

        [DataMember(Name="Feature", EmitDefaultValue = false)]
        public Features.Feature SerializeFeature
        {
            get { return _feature; }
            set { _feature = value; }
        }



        /// <summary>
        /// RemoveWall sets this on wall neighbours of an opened square. It makes the square
        /// unwalkable for ConnectToLevel paths, and MakeWall, RemoveWall and MakeCorridor assert
        /// against building through it.
        /// </summary>
        public bool DontConnectToLevelThrough;
        #endregion

        #region Ownable square
        /// <summary>
        /// The position is stored as a single int through Coord.ToSerialize and FromSerialize. It
        /// has no EmitDefaultValue flag, so it is always written.
        /// </summary>
        [DataMember(Name = "Pos")]
        public int SerializePos
        {
            get { return Dungeon.Coord.ToSerialize (this.Coord); }
            set { this.Coord = Coord.FromSerialize (value); }
        }

        public Coord Coord
        {
            get;
            private set;
        }

        /// <summary>
        /// Stores the shop owner's id under the persisted name "ShowOwner". Saved data uses that
        /// key, so renaming it changes what loads.
        /// </summary>
        [DataMember(Name="ShowOwner", EmitDefaultValue = false)]
        public int SerializeShopOwner
        {
            get { return MonsterId.Serialize (_shopOwner); }
            set { _shopOwner = MonsterId.Serialize (value); }
        }

        private MonsterId _shopOwner;


        /// <summary>
        /// A square counts as a shop whenever an owner id is set, even if that owner is dead or
        /// missing; see TryGetShopOwner.
        /// </summary>
        public bool IsShop
        {
            get { return !this._shopOwner.IsEmpty; }
        }


        /// <summary>
        /// Compares ids only, so keeper must be non-null.
        /// </summary>
        public bool IsShopOwner (ShopKeeper keeper)
        {
            return keeper.Id.Equals (_shopOwner);
        }

        /// <summary>
        /// Besides recording the owner, this marks every item already lying here as unpaid to that
        /// keeper. Stocking a square and then assigning its owner therefore turns the items into
        /// merchandise.
        /// </summary>
        public void SetShopOwner (ShopKeeper keeper)
        {
            Util.Assert (keeper != null);
            this._shopOwner = keeper.Id;
            foreach (Item item in Items)
                item.MarkUnpaid (keeper.Id);
        }


        /// <summary>
        /// Resolves the id on this square's level. It returns null when no monster is found or the
        /// owner is not alive, so callers treat a shop whose keeper is dead like a shop with none.
        /// </summary>
        public ShopKeeper TryGetShopOwner ()
        {
            var owner = (ShopKeeper)_shopOwner.TryGetMonster (this.Level);
            if (owner == null || !owner.IsAlive)
                return null;

            return owner;
        }
        #endregion


        #region Visible square
        public Level Level
        {
            get; private set;
        }

        private bool m_isInPlayerLineOfSight = false;

        /// <summary>
        /// Always saves false and ignores loaded values, so line-of-sight state starts false after
        /// every load.
        /// </summary>
        [DataMember(Name="InSight", EmitDefaultValue = false)]
        public bool SerializeInSight
        {
            get { return false; }
            set {  }
        }

        public bool IsInPlayerLineOfSight
        {
            get { return m_isInPlayerLineOfSight; }
            set
            {
                if (value != m_isInPlayerLineOfSight)
                {
                    m_isInPlayerLineOfSight = value;
                    NotifyPropertyChanged ("IsInPlayerLineOfSight");
                }
            }
        }


        /// <summary>
        /// Works in two modes. With ConnectToLevel, only nil status, the AvoidRoom interior and
        /// DontConnectToLevelThrough matter, and walls and monsters are ignored. Otherwise only an
        /// unblocked room or corridor passes. A monster blocks unless IgnoreAllMonsters is set, it
        /// is IgnoreMonster, or it is the player while IgnorePlayer is set. For example, a corridor
        /// holding the player is walkable with IgnorePlayer true and blocked without it.
        /// </summary>
        public bool IsWalkable (AStarOptions options)
        {
            if (options.ConnectToLevel)
            {
                if (this.IsNil)
                    return true;

                if (options.AvoidRoom != null && options.AvoidRoom.IsInInternalRoom (Coord))
                    return false;

                return !this.DontConnectToLevelThrough;
            }

            if (this.IsWall)
                return false;

            if (this.IsNil)
                return false;

            if (Monster != null && !options.IgnoreAllMonsters && Monster != options.IgnoreMonster && (!options.IgnorePlayer || !Monster.IsPlayer))
                return false;

            return this.IsRoom || this.IsCorridor;
        }        
        #endregion

        #region Monsterable square
        public Monster Monster
        {
            // A nil square reports no monster without looking up the id; otherwise the stored id
            // is resolved on this level at each access.
            get
            {
                if (IsNil)
                    return null;

                return this._monsterId.GetMonster (Level);
            }
            set
            {
                // Clearing an already empty square returns before notifying.
                if (value == null)
                {
                    if (_monsterId.IsEmpty)
                        return;
                    _monsterId = MonsterId.Empty;
                }
                else
                {
                    // The monster must belong to this square's level. Assigning the same id again
                    // returns without a notification.
                    Util.Assert (Level.ID.Equals (value.LevelId));
                    if (_monsterId.Equals (value.Id))
                        return;
                    Util.Assert (value.LevelId.Equals (Level.ID));
                    _monsterId = value.Id;
                }
                NotifyPropertyChanged ("Monster");
            }

        }

        /// <summary>
        /// Only the id is kept here; the Monster object is looked up through the Level whenever it
        /// is needed.
        /// </summary>
        MonsterId _monsterId;

        [DataMember(Name="Monster", EmitDefaultValue = false)]
        public int SerializeMonsterId
        {
            get { return MonsterId.Serialize (_monsterId); }
            set { _monsterId = MonsterId.Serialize (value); }
        }
        #endregion

        #region Items Square
        /// <summary>
        /// Created lazily by EnsureItems. It can be null after the default constructor or after
        /// loading a square saved without items.
        /// </summary>
        ItemCollection _items;

        /// <summary>
        /// Returns null when empty so EmitDefaultValue false omits the member. Reading it creates
        /// an empty collection if none existed.
        /// </summary>
        [DataMember(Name="Items", EmitDefaultValue = false)]
        public ItemCollection SerializeItems
        {
            get
            {
                if (ItemCollection.FlatList.Count == 0)
                    return null;
                return this.ItemCollection;
            }
            set
            {
                this.ItemCollection = value;
            }
        }

        /// <summary>
        /// PostSerializeFixup sets Level before calling this, so collections created after loading
        /// are bound to the right level.
        /// </summary>
        private void EnsureItems ()
        {
            if (_items == null)
                _items = new ItemCollection (false, this.Level);
        }

        /// <summary>
        /// Creates the collection on demand, whereas HasItems, HasMultipleItems and TopItem read
        /// _items directly and never allocate.
        /// </summary>
        public IEnumerable<Item> Items
        {
			get { EnsureItems(); return _items.FlatList; }
        }

        ItemCollection ItemCollection
        {
            get{ EnsureItems(); return _items; }
            set { _items = value; }
        }

        public bool HasItems
        {
            get { return _items != null && _items.FlatList.Count != 0; }
        }

        public bool HasMultipleItems
        {
            get { return _items != null && _items.FlatList.Count > 1; }
        }

        /// <summary>
        /// Returns the first entry in FlatList order, or null when the square holds nothing.
        /// </summary>
        public Item TopItem
        {
            get { if (!HasItems)
                    return null;
			      return _items.FlatList[0];
            }
        }


        /// <summary>
        /// Both pickers require a non-nil square and hand its item collection to Util; the task
        /// yields the user's choice.
        /// </summary>
        public async Task<Item> UserChosenItemAsync (String title, String commandName = null)
        {
            Util.Assert (!IsNil);
            return await Util.UserChosenItemAsync (ItemCollection, title, commandName);
        }

        public async Task<IEnumerable<Item>> UserChosenItemsAsync (String title, String commandName = null)
        {
            Util.Assert (!IsNil);
            return  await Util.UserChosenItemsAsync (ItemCollection, title, commandName);
        }


        public void AddItem (Item item)
        {
            AddItem (item, Level);
        }

        /// <summary>
        /// The item must already belong to the target level. Its Coord and visibility are set
        /// before any shop handling. For example, gold dropped in a shop with a living keeper pays
        /// that much debt only if the player stands on this square. The gold's count then becomes 0
        /// either way, so it is not placed.
        /// </summary>
        public void AddItem (Item item, Level level)
        {
            Util.Assert (item.Level.ID.Equals (level.ID));
            Util.Assert (!IsNil);
            item.Coord = this.Coord;
            // Visibility is computed once at add time from whether the player can see this
            // coordinate.
            item.IsVisibleToPlayer = (Level.World.Player != null && Level.World.Player.CanSee (Coord));

            // Non-gold items become unpaid merchandise. Gold in a shop whose keeper is gone keeps
            // its count and is added normally.
            if (IsShop)
            {
                if (item is Items.Gold)
                {
                    var shopOwner = TryGetShopOwner ();
                    if (shopOwner != null)
                    {
                        if (!Level.World.Player.Coord.IsNil() && Level.World.Player.Coord == Coord)
                            shopOwner.PayDebt (item.Count);
                        item.Count = 0;
                    }
                }
                else
                    item.MarkUnpaid (_shopOwner);
            }

            // Items with count 0, including gold absorbed by the shop, go into neither the
            // square's collection nor the level index.
            if (item.Count != 0)
            {
                ItemCollection.AddItem (item);
                // Level.ItemsOnSquares mirrors every square's items; RemoveItem and DetachItem
                // update both lists together.
                level.ItemsOnSquares.AddItem (item);
            }
        }

        /// <summary>
        /// Removes the item from both lists and sets its coord to Nil, so it no longer claims a map
        /// position.
        /// </summary>
        public void RemoveItem (Item item)
        {
            ItemCollection.RemoveItem (item);
            Level.ItemsOnSquares.RemoveItem (item);
            item.Coord = Dungeon.Coord.Nil;
        }

        /// <summary>
        /// Only a single-count item is dropped from the level index here. For larger counts, the
        /// level index is left alone and the result comes from ItemCollection.DetachItem.
        /// </summary>
        public Item DetachItem (Item item)
        {
            if (item.Count == 1)
                Level.ItemsOnSquares.RemoveItem (item);
            return ItemCollection.DetachItem (item);
        }

        #endregion

        #region Square
        /// <summary>
        /// Used for deserialization; Level and the items are attached later by PostSerializeFixup.
        /// </summary>
        public Square ()
        {
        }

        /// <summary>
        /// The item collection is created only when a level is supplied; with a null level it is
        /// made lazily later.
        /// </summary>
        public Square (Coord coord, Level level)
        {
            Coord = coord;
            this.Level = level;
            if (level != null)
                ItemCollection = new ItemCollection (false, this.Level);
        }

        /// <summary>
        /// Must run after loading and before use. It sets Level, forwards the fixup to the feature,
        /// then creates and fixes up the item collection.
        /// </summary>
        public void PostSerializeFixup (Level level)
        {
            this.Level = level;
            if (Feature != null)
                Feature.PostSerializeFixup (level);
            EnsureItems ();
            _items.PostSerializeFixup (level);
        }

        /// <summary>
        /// Builds the commands lazily in this order: Pay Bill for a living keeper, then the
        /// feature's commands, then Eat if any Comestible is present, then Loot if any item is
        /// present. A square holding bread yields both Eat and Loot. Enumerating creates the item
        /// collection if it is absent.
        /// </summary>
        public IEnumerable<NameAndIconCommand> GetContextualComands ()
        {
            if (IsShop)
            {
                var shopKeeper = TryGetShopOwner ();
                if (shopKeeper != null)
                {
                    yield return new NameAndIconCommand
                    {
                        Command = Level.World.PayBillCommand,
                        Name = "Pay Bill",
                        Tile = ETile.CmdPay,
                        Accelerator = "P"
                    };
                }
            }
            if (this.Feature != null)
            {
                foreach (var it in Feature.GetContextualCommands ())
                    yield return it;
            }

            if (ItemCollection.FlatList.OfType<Comestible> ().Any ())
                yield return new NameAndIconCommand
                {
                    Command = Level.World.EatCommand,
                    Name = "Eat",
                    Tile = ETile.CmdEat,
                    Accelerator = "E"
                };


            if (ItemCollection.FlatList.Any ())
                yield return new NameAndIconCommand
                {
                    Command = Level.World.LootCommand,
                    Name = "Loot",
                    Tile = ETile.CmdLoot,
                    Accelerator = "L"
                };
        }

        /// <summary>
        /// Returns true for the player's own square (distance 0, rest), an adjacent valid move
        /// target, or any valid attack target. Nil squares and a missing player give false.
        /// </summary>
        public bool AutoMoveTarget()
        {
            if (IsNil)
                return false;
            var player = Level.World.Player;
            Util.Assert (player != null);
            if (player != null)
            {
                if (player.Coord.DumbDistance (Coord) == 0)
                    return true;
                if (player.MoveCommand.IsValidTarget (this) && player.Coord.DumbDistance (Coord) == 1)
                    return true;
                if (player.AttackCommand.IsValidTarget (this))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks in the same order as AutoMoveTarget: rest, move, then attack. The command is
        /// queued with AddMove rather than run at once.
        /// </summary>
        public void AutoMove ()
        {
            Util.Assert (AutoMoveTarget ());
            var player = Level.World.Player;
            Util.Assert (player != null);

            if (player.Coord.DumbDistance (Coord) == 0)
            {
                player.AddMove (player.RestCommand, this);
                return;
            }

            if (player.MoveCommand.IsValidTarget (this))
            {
                player.AddMove (player.MoveCommand, this);
                return;
            }

            if (player.AttackCommand.IsValidTarget (this))
                player.AddMove (player.AttackCommand, this);
        }

        /// <summary>
        /// Uses only DumbDistance: the square itself and its neighbours count, while anything at
        /// distance 2 or more gives false.
        /// </summary>
        public bool IsInLineOfSightFrom (Coord coord)
        {
            if (this.Coord.DumbDistance (coord) <= 1)
                return true;
            return false;
        }

        /// <summary>
        /// Any real terrain can be seen, including walls.
        /// </summary>
        public bool IsSeeable
        {
            get
            {
                if (IsNil)
                    return false;
                return IsWall || IsCorridor || IsRoom;
            }
        }

        /// <summary>
        /// Only room or corridor floor lets sight through. Nil, walls and any unflagged square
        /// block it.
        /// </summary>
        public bool IsBlockingSight
        {
            get
            {
                if (IsNil)
                    return true;

                if (IsWall)
                    return true;

                if (IsCorridor || IsRoom)
                    return false;

                return true;
            }
        }



        /// <summary>
        /// Explore(false) clears IsMapped first, so a mapped square becomes properly seen. Only the
        /// first exploration sets IsExplored, marks it mapped when mappingOnly is true, calls
        /// Feature.OnExplored and fires the level's explore event. For example, after magic mapping
        /// the square is explored and mapped, and walking in later clears mapped without firing
        /// another event.
        /// </summary>
        public void Explore(bool mappingOnly)
        {
            if (IsNil)
                return;

            if (!mappingOnly)
                IsMapped = false;

            if (!IsExplored)
            {
                IsExplored = true;
                if (mappingOnly)
                    IsMapped = true;


                if (Feature != null)
                    Feature.OnExplored();

                Level.FireExploreEvent (this);
            }
        }

        /// <summary>
        /// Resets exploration but leaves IsMapped untouched. Nil or unexplored squares return
        /// early, so the feature's OnForgot runs once per exploration.
        /// </summary>
        public void Forget()
        {
            if (IsNil || !IsExplored)
                return;
            IsExplored = false;

            if (Feature != null)
                Feature.OnForgot();
        }

        /// <summary>
        /// Sets WasEverWall and hands tile choice to Auto. Room and corridor flags are left as they
        /// were.
        /// </summary>
        public void MakeWall ()
        {
            Util.Assert (!IsNil);
            if (!IsWall)
            {
                Util.Assert (!DontConnectToLevelThrough);
                this.IsWall = true;
                this.WasEverWall = true;
                this.Tile = ETile.Auto;
            }
        }

        /// <summary>
        /// After clearing the wall, each orthogonal non-nil neighbour that is still a wall gets
        /// DontConnectToLevelThrough. Later ConnectToLevel paths therefore avoid walls bordering
        /// the new opening.
        /// </summary>
        public void RemoveWall ()
        {
            Util.Assert (!IsNil);
            Util.Assert (!IsWall || !DontConnectToLevelThrough, "Connecting through do not connect - remove wall");

            if (IsWall)
            {
                IsWall = false;
                this.Tile = ETile.Auto;

                foreach (var dir in Util.AllNonDiagonalDirections)
                {
                    var coord = this.Coord.GetCoordInDir (dir);

                    var s = Level.GetExistingSquare (coord);
                    if (s.IsNil)
                        continue;

                    if (s.IsWall)
                        s.DontConnectToLevelThrough = true;
                }
            }
        }

        /// <summary>
        /// RemoveWall runs first, so the square is opened before its type is set. New corridors are
        /// dark, and the Corridor tile is assigned after IsDark so it is the final tile. An
        /// existing room or corridor keeps its state.
        /// </summary>
        public void MakeCorridor ()
        {
            Util.Assert (!IsNil);
            Util.Assert (!IsWall || !DontConnectToLevelThrough, "Connecting through do not connect");

            RemoveWall ();
            if (!IsCorridor && !IsRoom)
            {
                this.IsCorridor = true;
                this.IsDark = true;
                this.Tile = ETile.Corridor;
            }
        }

        /// <summary>
        /// An existing tile is kept unless its int value is 0, in which case tile choice goes to
        /// Auto.
        /// </summary>
        public void MakeRoom ()
        {
            Util.Assert (!IsNil);
            if (!IsRoom)
            {
                this.IsRoom = true;
                if ((int)this.Tile == 0)
                    this.Tile = ETile.Auto;
            }
        }

        /// <summary>
        /// Same result as CanMoveIntoIfNoMonster: monsters do not block thrown items.
        /// </summary>
        public bool CanThrowInto
        {
            get
            {
                if (IsWall)
                    return false;

                if (IsNil)
                    return false;

                return IsRoom || IsCorridor;
            }
        }

        /// <summary>
        /// Unlike throwing, walls accept beams; BeamBounceDirection then decides their reflection.
        /// </summary>
        public bool CanZapInto
        {
            get
            {
                if (IsNil)
                    return false;

                if (IsWall || IsCorridor || IsRoom)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Resolves the monster through its id, and any monster present blocks entry.
        /// </summary>
        public bool CanMoveInto
        {
            get
            {
                if (IsNil)
                    return false;

                if (Monster != null)
                    return false;

                return CanMoveIntoIfNoMonster;
            }
        }

        public bool CanMoveIntoIfNoMonster
        {
            get
            {
                if (IsWall || IsNil)
                    return false;

                return IsRoom || IsCorridor;
            }
        }

        /// <summary>
        /// The feature can veto leaving the square; with no feature, leaving always succeeds.
        /// </summary>
        public bool AttemptMoveOutOf ()
        {
            if (Feature != null && !Feature.AttemptMoveOutOf ())
                return false;
            return true;
        }


		/// <summary>
		/// Non-walls let the beam pass unchanged. On one-sided room walls, directions heading into
		/// the face reverse their horizontal or vertical part, and other directions give None. For
		/// example, WallRoom_R turns UpLeft into UpRight and Left into Right, but gives None for
		/// Right.
		/// </summary>
		public Direction BeamBounceDirection(Direction dir)
		{
			if (!this.IsWall)
				return dir;

			switch (Tile) {
			case ETile.WallRoom_R:
				switch (dir) {
				case Direction.UpLeft:
					return Direction.UpRight;
				case Direction.DownLeft:
					return Direction.DownRight;
				case Direction.Left:
					return Direction.Right;
				default:
					return Direction.None;
				}
			case ETile.WallRoom_L:
				switch (dir) {
				case Direction.UpRight:
					return Direction.UpLeft;
				case Direction.DownRight:
					return Direction.DownLeft;
				case Direction.Right:
					return Direction.Left;
				default:
					return Direction.None;
				}
			// Two-sided walls reflect from either side by reversing the horizontal part.
			case ETile.WallRoom_L_R:
				switch (dir) {
				case Direction.UpLeft:
					return Direction.UpRight;
				case Direction.DownLeft:
					return Direction.DownRight;
				case Direction.Right:
					return Direction.Left;
				case Direction.UpRight:
					return Direction.UpLeft;
				case Direction.DownRight:
					return Direction.DownLeft;
				case Direction.Left:
					return Direction.Right;
				default:
					return Direction.None;
				}
			// Downward directions reverse their vertical part; all others give None.
			case ETile.WallRoom_D:
                switch (dir) {
				case Direction.DownLeft:
					return Direction.UpLeft;
				case Direction.DownRight:
					return Direction.UpRight;
				case Direction.Down:
					return Direction.Up;
				default:
					return Direction.None;
                }
			case ETile.WallRoom_U:
                switch (dir) {
				case Direction.UpLeft:
					return Direction.DownLeft;
				case Direction.UpRight:
					return Direction.DownRight;
				case Direction.Up:
					return Direction.Down;
				default:
                	return Direction.None;
                }
			// Reverses the vertical part from both sides.
			case ETile.WallRoom_U_D:
                switch (dir) {
				case Direction.DownLeft:
					return Direction.UpLeft;
				case Direction.DownRight:
					return Direction.UpRight;
				case Direction.Down:
					return Direction.Up;
				case Direction.UpLeft:
					return Direction.DownLeft;
				case Direction.UpRight:
					return Direction.DownRight;
				case Direction.Up:
					return Direction.Down;
				default:
					return Direction.None;
                }
			// Diagonals reverse their vertical part, and straight directions are sent back along
			// OpositeDir.
			case ETile.WallLR:
                switch (dir) {
				case Direction.DownLeft:
					return Direction.UpLeft;
				case Direction.DownRight:
					return Direction.UpRight;
				case Direction.UpLeft:
					return Direction.DownLeft;
				case Direction.UpRight:
					return Direction.DownRight;
				default:
					return Util.OpositeDir(dir);
				}
			// Diagonals reverse their horizontal part, and straight directions go back the way
			// they came.
			case ETile.WallUD:
				switch (dir) {
				case Direction.DownLeft:
					return Direction.DownRight;
				case Direction.DownRight:
					return Direction.DownLeft;
				case Direction.UpLeft:
					return Direction.UpRight;
				case Direction.UpRight:
					return Direction.UpLeft;
				default:
					return Util.OpositeDir(dir);
				}
			// Any other wall tile sends the beam straight back.
			default:
				return Util.OpositeDir(dir);
			}

		}


        #endregion
    }

}
