/*
 * Holds one dungeon level's squares, monster and item tables and game state. A level is generated
 * step by step from a map generator's ordered step list, or it is restored from a save and
 * rewired, and it passes level events to listeners. A new level is built through Load or a polling
 * loop on PercentLoaded and LoadingDescription. Both use a lazily created LevelLoadHelper, which
 * asks the level id for a generator and calls its LevelLoaderFuncDescription entries one call at a
 * time. A saved level goes through PostSerializeFixup instead: it restores the back-references and
 * marks the level as loaded, so no generation runs. The nested generators keep shared state on
 * their own instance, such as rooms and level-gen flags, so the order of steps in each list
 * matters. Wall art comes from bit hashes of the eight neighbours, pathing goes to a lazily built
 * A* search, and most event methods filter by what the player can see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text;
using Constants = Dungeon.Constants;
using Dungeon.Platform;
using Dungeon.MapGenerators;
using Dungeon.Monsters;
using Dungeon.Items;
using Dungeon.Features;

namespace Dungeon
{
    /// <summary>
    /// Serialized through DataContract, so only members marked DataMember are written: the state,
    /// both lookup tables, the squares and the end-game flag. World, the id, the load helper and
    /// the A* cache are not saved, which is why PostSerializeFixup must set them again after a
    /// load.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "Level")]
    public class Level : IId<LevelId>, ICRC
    {
        /// <summary>
        /// The constructor creates this state; on load it comes back from the serializer and is
        /// only re-linked to this level in PostSerializeFixup.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public GameState State;
        /// <summary>
        /// The monster and item tables belong to this level: the constructor creates them, and on
        /// load the serializer fills them through the Serialize* properties below.
        /// </summary>
        private MonsterLookupTable _monsters;
        private ItemLookupTable _items;
        /// <summary>
        /// Created on first use by the LoadHelper property; IsLoaded avoids touching it for a level
        /// restored from a save.
        /// </summary>
        private LevelLoadHelper _loadHelper;
        /// <summary>
        /// Set once by OnReturnedToLevel and saved as "EndGameDone", so end-game monsters are added
        /// only once per level, even across a save and load.
        /// </summary>
        private bool _endGameMonstersCreated;

        /// <summary>
        /// Two properties share one field: MonsterLookup is the read-only view for game code, and
        /// SerializeMonsters is the read/write one the serializer uses under the name "Monsters".
        /// </summary>
        public MonsterLookupTable MonsterLookup { get { return _monsters; } }
        [System.Runtime.Serialization.DataMember(Name = "Monsters")]
        public MonsterLookupTable SerializeMonsters
        {
            get { return _monsters; }
            set { _monsters = value; } // Called before even the constructor!
        }
        public ItemLookupTable ItemLookup { get { return _items; } }
        [System.Runtime.Serialization.DataMember(Name = "Items")]
        public ItemLookupTable SerializeItems
        {
            get { return _items; }
            set { _items = value; }
        }

        /// <summary>
        /// Text for the loading screen. It is the description of the step the helper will run next,
        /// "Done" once every step has run, or an empty string for a step whose Type is not
        /// Delegate. Reading it creates the helper if needed.
        /// </summary>
        public string LoadingDescription
        {
            get { return LoadHelper.GetNextLoadDescription(); }
        }

        /// <summary>
        /// Builds the helper on first read; the helper asks the level id for a map generator and
        /// takes its step list. The first read of LoadingDescription, PercentLoaded or IsLoaded on
        /// a fresh level therefore picks the generator.
        /// </summary>
        private LevelLoadHelper LoadHelper
        {
            get
            {
                if (_loadHelper == null)
                {
                    _loadHelper = new LevelLoadHelper(this);
                }
                return _loadHelper;
            }
        }

        /// <summary>
        /// With EmitDefaultValue false, a false flag is not written at all, and a missing member
        /// leaves the field at its default of false after a load.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "EndGameDone", EmitDefaultValue = false )]
        public bool SerializeEndGameMonstersCreated
        {
            get { return _endGameMonstersCreated; }
            set { _endGameMonstersCreated = value; } // Called before even the constructor!
        }
        private bool EndGameMonstersCreated
        {
            get { return _endGameMonstersCreated; }
            set { _endGameMonstersCreated = value; }
        }

        #region Features
        /// <summary>
        /// Scans every square in Squares enumeration order and returns the first stairs whose link
        /// is Upstairs, or null if the level has none. Generators call it after stairs exist, to
        /// keep boss monsters away from that point.
        /// </summary>
        public Stairs FindUpStairs()
        {
            foreach (Square sq in Squares)
            {
                if (sq.Feature is Stairs)
                {
                    Stairs stairs = (Stairs)sq.Feature;
                    if (stairs.LevelLink.Type == LevelLink.ConnectionType.Upstairs)
                    {
                        return stairs;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan as FindUpStairs, matching Downstairs instead; null when no down stairs exist.
        /// </summary>
        public Stairs FindDownStairs()
        {
            foreach (Square sq in Squares)
            {
                if (sq.Feature is Stairs)
                {
                    Stairs stairs = (Stairs)sq.Feature;
                    if (stairs.LevelLink.Type == LevelLink.ConnectionType.Downstairs)
                    {
                        return stairs;
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Runs only in the end game, and only once: the flag is set before
        /// GeneratorUtils.LoadMonsters runs. Passing null as the rooms is the same call the cavern
        /// and maze generators make.
        /// </summary>
        public void OnReturnedToLevel()
        {
            if (World.IsInEndGame && !EndGameMonstersCreated)
            {
                EndGameMonstersCreated = true;
                GeneratorUtils.LoadMonsters(this, null);
            }
        }

        /// <summary>
        /// Both lookup tables are cleaned just before a save, so the serialized tables hold only
        /// what CleanTable keeps.
        /// </summary>
        public void PrepareForSave() 
        { 
            ItemLookup.CleanTable();
            MonsterLookup.CleanTable();
        }

        /// <summary>
        /// Not stored on the level: every read asks the world map for this level id's links, so the
        /// result follows later changes to the map.
        /// </summary>
        public IEnumerable<LevelLink> LevelLinks
        {
            get { return World.WorldMap.GetLinkedLevels(LevelId); }
        }

        /// <summary>
        /// Rebuilds the cache from scratch by adding every item on every square. It must run after
        /// Squares exists and, after a load, after the squares are fixed up, because it reads their
        /// item lists.
        /// </summary>
        private void CalculateItemsOnSquares()
        {
            _itemsOnSquares = new ItemCollection(false, this);
            foreach (Square sq in Squares)
            {
                foreach (Item item in sq.Items)
                {
                    _itemsOnSquares.AddItem(item);
                }
            }
        }
        /// <summary>
        /// Set by the constructor, or on load by the serializer through SerializeSquares.
        /// </summary>
        public Squares Squares { get; private set; }
        [System.Runtime.Serialization.DataMember]
        public Squares SerializeSquares
        {
            get { return Squares; }
            set { Squares = value; }
        } 
        /// <summary>
        /// Asserts that the cache was built; both the constructor and PostSerializeFixup fill it
        /// through CalculateItemsOnSquares.
        /// </summary>
        public ItemCollection ItemsOnSquares 
        {
            get
            {
                Util.Assert(_itemsOnSquares != null);
                return _itemsOnSquares;
            }
        } 
        private ItemCollection _itemsOnSquares;
        /// <summary>
        /// Keeps the name "ItemsOnSquares" in the contract but never carries data. The getter
        /// returns null, which EmitDefaultValue = false leaves out of the output, and the setter
        /// drops any incoming value, because the collection is rebuilt from the squares after a
        /// load.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ItemsOnSquares", IsRequired = false, EmitDefaultValue = false)]
        public ItemCollection SerializeItemsOnSquares
        {
            get { return null; }
            set { ;}
        }

        /// <summary>
        /// Created on the first read of _random; the other random choices in this file use
        /// Util.Random.
        /// </summary>
        private Random __random;
        private Random _random
        {
            get
            {
                if (__random == null)
                {
                    __random = new Random();
                }
                return __random;
            }
        }
        /// <summary>
        /// Assigned in the constructor and again in PostSerializeFixup, since it is not part of the
        /// saved data.
        /// </summary>
        public World World { get; private set; }

        /// <summary>
        /// ID, LevelId and GetId all read and write this one field, so setting any of them changes
        /// what the others return.
        /// </summary>
        private LevelId _id;
        public LevelId ID { get { return _id; } private set { _id = value; } }

        #region IID
        public LevelId GetId()
        {
            return ID;
        }
        public LevelId LevelId
        {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        public string CRC { get; set; }

        /// <summary>
        /// Sets World and the id first, because the lookup tables, Squares and GameState all
        /// receive this level. The item cache is built last because it walks the squares just
        /// created. The map is still empty at this point; generation happens later through Load or
        /// the loading loop.
        /// </summary>
        public Level(World world, LevelId id)
        {
            // Counts live levels. The finalizer lowers the count, and PostSerializeFixup raises it
            // for levels the serializer made without running this constructor.
            s_countInstances++;
            this.World = world;
            LevelId = id;
            _monsters = new MonsterLookupTable(this);
            _items = new ItemLookupTable(this);
            this.Squares = new Squares(SizeX, SizeY, this);

            State = new GameState(this);
            CalculateItemsOnSquares();
        }

        // Called after the class has been serialized from a save
        // Called before LoadHelper is done
        public void PostSerializeFixup(World world, LevelId levelid)
        {
            s_countInstances++;
            this.World = world;
            this.LevelId = levelid;
            // Marking the level as restored makes IsLoaded true without creating the load helper,
            // so no generator runs over restored data.
            LoadedFromPersist = true;

            // The containers are re-linked first, then every item and monster in the lookup
            // tables, then each square. The on-square item cache is rebuilt last because it reads
            // the fixed-up squares' item lists.
            Squares.PostSerializeFixup(this);
            ItemLookup.PostSerializeFixup(this);
            MonsterLookup.PostSerializeFixup(this);

            State.PostSerializeFixup(this);

            // Go through and fixup all items on the level
            foreach (Item item in ItemLookup.GetAllItemsOnCurrentLevel())
            {
                item.PostSerializeFixup(this);
            }

            foreach (Monster monster in MonsterLookup.GetAllItemsOnCurrentLevel())
            {
                monster.PostSerializeFixup(this);
            }

            // Fixup all squares on the level - for memory, we don't save them all (since some are default empty)
            foreach (Square sq in Squares)
            {
                sq.PostSerializeFixup(this);
            }

            // The cache is rebuilt rather than loaded, then fixed up like the other collections.
            CalculateItemsOnSquares();
            ItemsOnSquares.PostSerializeFixup(this);
        }
        #region Loading

        /// <summary>
        /// Both sizes come from Constants, so every level has the same dimensions, and the
        /// constructor builds Squares to them.
        /// </summary>
        public int SizeX { get { return Constants.LEVEL_X_SIZE; } }
        public int SizeY { get { return Constants.LEVEL_Y_SIZE; } }

        /// <summary>
        /// Marks every square whose Tile is not None as explored and reveals any trap on it to the
        /// player.
        /// </summary>
        public void MapWholeLevel()
        {
            foreach (Square sq in Squares)
            {
                if (sq.Tile != ETile.None)
                {
                    sq.Explore(true);
                    if (sq.Feature != null && sq.Feature is Trap)
                    {
                        ((Trap)sq.Feature).PlayerKnown = true;
                    }
                }
            }
        }

        /// <summary>
        /// Each square, including those with no tile, is explored on its own 14 percent roll. On a
        /// level of 1,000 squares, about 140 are revealed, and traps on the revealed squares become
        /// known.
        /// </summary>
        public void MapPartialLevel()
        {
            foreach (Square sq in Squares)
            {
                if (Util.PercentChance(14))
                {
                    sq.Explore(true);
                    if (sq.Feature != null && sq.Feature is Trap)
                    {
                        ((Trap)sq.Feature).PlayerKnown = true;
                    }
                }
            }
        }

        public void ForgetWholeLevel()
        {
            foreach (Square sq in Squares)
            {
                sq.Forget();
            }
        }

        /// <summary>
        /// Runs one LoadOne call at a time until IsLoaded, so it blocks until generation is done.
        /// For a level restored from a save, IsLoaded is already true and nothing runs.
        /// </summary>
        public void Load()
        {
            while (!IsLoaded)
            {
                LoadHelper.LoadOne();
            }
        }

        /// <summary>
        /// Runs every step on the calling thread before returning, just as Load does, then returns
        /// a task that only runs an empty action.
        /// </summary>
        public Task LoadAsync()
        {
            while (!IsLoaded)
            {
                LoadHelper.LoadOne();
            }
            return Task.Factory.StartNew(() => { return; });
        }

        /// <summary>
        /// Progress in whole percent: 100 times the calls done, divided by the total planned calls
        /// with integer division. For example, 5 of 11 calls shows 45.
        /// </summary>
        public int PercentLoaded { get { return LoadHelper.PercentLoaded; } }

        /// <summary>
        /// The order of the check matters: for a saved level LoadedFromPersist is true, so
        /// LoadHelper is never read and no map generator is created.
        /// </summary>
        public bool IsLoaded { get { return LoadedFromPersist || LoadHelper.Loaded; } }
        /// <summary>
        /// Raised by the helper when its last step finishes; never raised for a level restored from
        /// a save.
        /// </summary>
        public event Action Loaded;
        private bool LoadedFromPersist { get; set; }

        // Assemble the level - it's intended to be called in a loop, so that loading can *yield*
        // to display the loading bar, or to keep the platform from thinking we've hung.
        // Once called until it returns true, calling it is a bad idea

        private class LevelLoadHelper
        {
            /// <summary>
            /// Takes a fresh step list from the generator for this level's id. The total call count
            /// is the sum of each step's NumberCalls and is fixed here, before any step runs.
            /// </summary>
            public LevelLoadHelper(Level level)
            {
                Level = level;
                assets = level.ID.CreateMapGenerator().BuildingBlocks;
                foreach (LevelLoaderFuncDescription item in assets)
                {
                    totalCalls += item.NumberCalls;
                }
            }
            public int PercentLoaded
            {
                get
                {
                    return 100 * doneCalls / totalCalls;
                }
            }

            /// <summary>
            /// index points at the next step to run; once it passes the last entry, loading is
            /// finished.
            /// </summary>
            public bool Loaded { get { return index >= assets.Count; } }

            /// <summary>
            /// Runs one call of the current step. A step with NumberCalls above one stays current:
            /// its count drops, and index is moved back before the shared increment, so a step with
            /// 3 calls takes three LoadOne calls. A step whose Type is not Delegate is skipped
            /// without being called but still counts toward doneCalls. Returns true only when
            /// called after the end; the call that finishes the last step returns false.
            /// </summary>
            public bool LoadOne()
            {
                if (index >= assets.Count) { return true; }

                LevelLoaderFuncDescription assetList = assets[index];
                if (assetList.Type == typeof(Delegate))
                {
                    // The count is lowered before the call, so the new value shows whether more
                    // calls remain for this step. This changes the entry itself, which is why each
                    // helper needs its own freshly built list.
                    assetList.NumberCalls--;
                    assetList.Call(Level);
                    if (assetList.NumberCalls != 0)
                    {
                        index--; // Stay in this one until we make all the calls
                    }
                }

                index++;
                doneCalls++;

                // Finished with loading?
                // If so, trigger callback - if there is one
                if (Loaded && Level.Loaded != null)
                {
                    // Fires once, right after the step that moves index past the end; later calls
                    // return at the top before reaching this point.
                    Level.Loaded();
                }

                return false;
            }

            public string GetNextLoadDescription()
            {
                if (index >= assets.Count) { return "Done"; }

                LevelLoaderFuncDescription assetList = assets[index];
                if (assetList.Type == typeof(Delegate))
                {
                    return assetList.Description;
                }

                return "";
            }

            Level Level;
            List<LevelLoaderFuncDescription> assets;
            /// <summary>
            /// totalCalls and doneCalls only feed PercentLoaded; index alone decides which step
            /// runs.
            /// </summary>
            private int totalCalls = 0;
            private int doneCalls = 0;
            int index;
        }
        #endregion

        #region State
        /// <summary>
        /// With no player, level 1 is used. Outside the end game, the result is player level plus
        /// depth times 0.6, halved.
        /// </summary>
        public int CurrentDifficulty
        { 
            get 
            {
                int playerLevel = World.Player == null ? 1 : World.Player.ExperienceLevel;
                // In the endgame, difficulty uses a fixed bonus instead of the depth multiplier
                if (World.IsInEndGame)
                {
                    return (playerLevel + 30) / 2;
                }
                // The cast applies to the sum and the halving is integer division: level 5 at
                // depth 10 gives (int)(5 + 6.0) / 2 = 5. In the end game, level 10 gives (10 + 30)
                // / 2 = 20.
                return (int)(playerLevel + (ID.Depth * .6)) / 2;
            }
        }

        /// <summary>
        /// Uses the current difficulty to pick a monster kind, then resolves that kind against this
        /// level; zoos use this to fill their rooms.
        /// </summary>
        public Monster NewRandomMonster()
        {
            int difficulty = CurrentDifficulty;
            return MonsterGenerator.GetRandomMonster(difficulty, this, false).GetMonster(this);
        }

        /// <summary>
        /// Makes up to 50 random picks across the whole grid, then falls back to a full scan in
        /// Squares order. It returns null only when no square passes. The condition must accept
        /// whatever GetExistingSquare returns for spots that were never built.
        /// </summary>
        public Square RandomNonEmptySquareWithConditions(Func<Square, bool> conditions)
        {
            for (int iTry = 0; iTry < 50; iTry++)
            {
                Square sq = GetExistingSquare( Util.Random.Next(Constants.LEVEL_X_SIZE), Util.Random.Next(Constants.LEVEL_Y_SIZE));
                if (conditions(sq))
                {
                    return sq;
                }
            }

            foreach (Square sq in Squares) // fall back in case we couldn't find one
            {
                if (conditions(sq))
                {
                    return sq;
                }
            }
            return null;
        }

        public Square RandomCanMoveIntoSquare()
        {
            return RandomNonEmptySquareWithConditions(sq => sq.CanMoveInto);
        }

        /// <summary>
        /// If the square at coord can be entered, it is returned as is. Otherwise the search widens
        /// outward from it, ring by ring, for at most 6 steps.
        /// </summary>
        public Square RandomClosestEmptySquare(Coord coord)
        {
            if (GetExistingSquare(coord).CanMoveInto)
            {
                return GetExistingSquare(coord);
            }

            List<Coord> coords = new List<Coord>();
            coords.Add(coord);
            return RandomClosestEmptySquare(coords, 6); // Doesn't really matter if it's infinity or 6 - square must at least partially
                                                        // empty or it'll break
        }

        /// <summary>
        /// Each call checks every neighbour, in all directions, of every coordinate in coords. If
        /// any can be entered, one is picked at random. Otherwise the blocked, non-nil neighbours
        /// become the next ring and maxDistance drops by one. If only nil squares surround a ring,
        /// the next list is empty and the calls wind down to null. For example, a target walled in
        /// with open floor two squares away is found on the second call, with maxDistance 5.
        /// </summary>
        public Square RandomClosestEmptySquare(List<Coord> coords, int maxDistance)
        {
            if (maxDistance < 1)
            {
                return null;
            }
            // A square can be added once for each coordinate it neighbours, so squares that touch
            // several blocked squares are picked more often.
            List<Square> canMoveInto = new List<Square>();
            List<Coord> cantMoveInto = new List<Coord>();

            foreach(Direction dir in Util.AllDirections)
            {
                foreach (Coord coord in coords)
                {
                    Coord coordInDir = coord.GetCoordInDir(dir);
                    Square sq = GetExistingSquare( coordInDir);
                    if (!sq.IsNil)
                    {
                        if (sq.CanMoveInto)
                        {
                            canMoveInto.Add(sq);
                        }
                        else
                        {
                            cantMoveInto.Add(sq.Coord);
                        }
                    }
                }
            }
            if (canMoveInto.Count > 0)
            {
                return canMoveInto[Util.Random.Next(canMoveInto.Count)];
            }
            else
            {
                return RandomClosestEmptySquare(cantMoveInto, maxDistance - 1);
            }
        }

        public delegate bool BoolSquareCondition(Square sq);
        /// <summary>
        /// Scans in Squares order and returns the first match or null, so unlike the random helpers
        /// its result is deterministic.
        /// </summary>
        public Square FindSquare(BoolSquareCondition condition)
        {
            foreach (Square sq in Squares)
            {
                if (condition(sq))
                {
                    return sq;
                }
            }
            return null;
        }

        /// <summary>
        /// Applies room-only filters before the caller's condition: the square must be a room, not
        /// a wall, never have been a wall, and not be flagged DontConnectToLevelThrough.
        /// </summary>
        public Square RandomNonWallRoomSquareWithConditions(Func<Square, bool> conditions)
        {
            return RandomNonEmptySquareWithConditions(sq => sq.IsRoom && !sq.IsWall && !sq.WasEverWall && !sq.DontConnectToLevelThrough && conditions(sq));
        }

        public Square RandomNonWallRoomSquare()
        {
            return RandomNonWallRoomSquareWithConditions(sq => true);
        }
        #endregion

        #region AStar
        /// <summary>
        /// Returns only the next step toward posTo, not the whole path: the node right after the
        /// first one in the A* result. Coord.Nil means there is no path, or the path has fewer than
        /// two nodes, as when both points coincide.
        /// </summary>
        public Coord GetPath(Coord posFrom, Coord posTo, AStarOptions options)
        {
            LinkedList<IPos> resultPath = AStar.Search(posFrom, posTo, options);
            if (resultPath == null) { return Coord.Nil; }
            if (resultPath.Count < 2) { return Coord.Nil; }
            IPos nextPiece = resultPath.First.Next.Value;
            return new Coord(nextPiece.X, nextPiece.Y);
        }

        /// <summary>
        /// Equal points give 0, no path gives int.MaxValue, and any other case gives the number of
        /// nodes in the A* result. Callers that compare distances must treat int.MaxValue as
        /// unreachable.
        /// </summary>
        public int GetDistanceBetween(Coord pos1, Coord pos2, AStarOptions options)
        {
            if (pos1.Equals(pos2)) { return 0; }
            LinkedList<IPos> resultPath = AStar.Search(pos1, pos2, options);
            if (resultPath == null) { return int.MaxValue; }
            return resultPath.Count;
        }

        /// <summary>
        /// Packs the eight neighbours into bits 0 to 7, scanning rows y-1, y and y+1 and, within
        /// each row, x-1, x and x+1, skipping the centre. The bit index equals the layout number
        /// for 0 to 3 and is one less for 5 to 8. So bit 1 is (x, y-1), bit 3 is (x-1, y), bit 4 is
        /// (x+1, y) and bit 6 is (x, y+1), and the mask 0b01011010 selects the four orthogonal
        /// neighbours. For example, if only (x-1, y) and (x+1, y) match, the result is 0b00011000.
        /// </summary>
        public int GetConditionHash(int x, int y, Func<Square, bool> condition)
        {
            // 0 1 2
            // 3 4 5
            // 6 7 8
            int hash = 0;
            int count = 0;

            for (int dy = -1; dy <= 1; dy++)
            {
                for (int dx = -1; dx <= 1; dx++)
                {
                    if (!(dx == 0 && dy == 0))
                    {
                        Square sqAround = GetExistingSquare(x + dx, y + dy);
                        if (condition(sqAround))
                        {
                            hash = hash | (1 << count);
                        }
                        // count advances only for the eight neighbours, which is why the centre
                        // takes no bit.
                        count++;
                    }
                }
            }
            return hash;
        }


        public int GetWallHash(int x, int y)
        {
            return GetConditionHash(x, y, sq => sq.IsWall);
        }

        /// <summary>
        /// Goes through Squares, which creates the square if it is absent. Generators use this to
        /// write the map shape, while reads use GetExistingSquare.
        /// </summary>
        public Square GetSquareCreateIfNeeded(int x, int y)
        {
            return Squares.GetSquareCreateIfNeeded(x, y);
        }
        public Square GetSquareCreateIfNeeded(Coord coord)
        {
            return GetSquareCreateIfNeeded(coord.X, coord.Y);
        }

        // Get square without creating
        public Square GetExistingSquare(int x, int y)
        {
            return Squares.GetExistingSquare(x, y);
        }
        public Square GetExistingSquare(Coord coord)
        {
            return GetExistingSquare(coord.X, coord.Y);
        }

        #endregion

        #region Wall Type generation
        /// <summary>
        /// Used when the ever-wall neighbours lie on the y axis (bits 1 and 6). Room bits are
        /// tested in order: 1, 3 and 4 give WallRoom_L_UL_U_UR_R; 3, 4 and 6 give
        /// WallRoom_R_DR_D_DL_L; 3 and 4 give WallRoom_L_R; 3 alone gives WallRoom_L; 4 alone gives
        /// WallRoom_R. With neither bit 3 nor bit 4 set it returns Auto, so the caller falls back
        /// to plain wall tiles.
        /// </summary>
        private ETile TileForVerticalWallFromRoomHash(int roomHash)
        {
            if ((roomHash & 0b11010) == 0b11010)
            {
                return ETile.WallRoom_L_UL_U_UR_R;
            }
            else if ((roomHash & 0b1011000) == 0b1011000)
            {
                return ETile.WallRoom_R_DR_D_DL_L;
            }
            else if ((roomHash & 0b11000) == 0b11000)
            {
                return ETile.WallRoom_L_R;
            }
            else if ((roomHash & 0b1000) == 0b1000)
            {
                return ETile.WallRoom_L;
            }
            else if ((roomHash & 0b10000) == 0b10000)
            {
                return ETile.WallRoom_R;
            }
            else
            {
                return ETile.Auto;
            }
        }

        /// <summary>
        /// The x-axis counterpart, used when the ever-wall neighbours are bits 3 and 4. Room bits
        /// 1, 4 and 6 give WallRoom_U_UR_R_DR_D; 1, 3 and 6 give WallRoom_D_DL_L_UL_U; 1 and 6 give
        /// WallRoom_U_D; 6 alone gives WallRoom_D; 1 alone gives WallRoom_U. Anything else returns
        /// Auto.
        /// </summary>
        private ETile TileForHorizontalWallFromRoomHash(int roomHash)
        {
            if ((roomHash & 0b1010010) == 0b01010010)
            {
                return ETile.WallRoom_U_UR_R_DR_D;
            }
            else if ((roomHash & 0b1001010) == 0b01001010)
            {
                return ETile.WallRoom_D_DL_L_UL_U;
            }
            else if ((roomHash & 0b1000010) == 0b01000010)
            {
                return ETile.WallRoom_U_D;
            }
            else if ((roomHash & 0b01000000) == 0b01000000)
            {
                return ETile.WallRoom_D;
            }
            else if ((roomHash & 0b010) == 0b010)
            {
                return ETile.WallRoom_U;
            }
            else
            {
                return ETile.Auto;
            }
        }

        /// <summary>
        /// Sets art only for squares still marked Auto, so tiles fixed earlier are kept, and
        /// calling it again does nothing once a tile is set. Walls are styled from three neighbour
        /// hashes: non-wall room squares, squares that were ever walls, and current walls. Non-wall
        /// room squares get a random dark or lit floor, and other squares are left as they are.
        /// </summary>
        public void GenerateSquareTileType(int x, int y)
        {
            
            Square sq = GetExistingSquare(x, y);

            if (sq.Tile != ETile.Auto)
            {
                return;
            }

            if (sq.IsWall)
            {
                // Check to see if this was wall not roguelike - use a different wall!
                int roomHash = GetConditionHash(x, y, sq2 => (!sq2.IsWall && sq2.IsRoom));
                // caveHash decides the shape, and the first matching branch wins. The tests go
                // from all four orthogonal ever-wall neighbours, through three, then opposite
                // pairs, corner pairs and single neighbours. The order matters because a wider
                // mask would also pass the narrower tests below it.
                int caveHash = GetConditionHash(x, y, sq2 => sq2.WasEverWall);
                int wallHash = GetWallHash(x, y);
                 
                //012
                //345
                //678

                if ((caveHash & 0b01011010) == 0b01011010)
                {
                    // All four orthogonal neighbours were once walls, so the square is drawn solid
                    // and its room neighbours are not consulted.
                    sq.Tile = ETile.WallRoom_Solid;
                }
                else if ((caveHash & 0b1011000) == 0b1011000)
                {
                    // Ever-wall neighbours at bits 3, 4 and 6; a room at bit 1 selects the variant
                    // that also opens toward it.
                    if ((roomHash & 0b10) == 0b10)
                    {
                        sq.Tile = ETile.WallRoom_DL_DR_U;
                    }
                    else
                    {
                        sq.Tile = ETile.WallRoom_DL_DR;
                    }
                }
                else if ((caveHash & 0b11010) == 0b11010)
                {
                    // Ever-wall neighbours at bits 1, 3 and 4; a room at bit 6 selects the variant
                    // that also opens toward it.
                    if ((roomHash & 0b1000000) == 0b1000000)
                    {
                        sq.Tile = ETile.WallRoom_UL_UR_D;
                    }
                    else
                    {
                        sq.Tile = ETile.WallRoom_UL_UR;
                    }
                }
                else if ((caveHash & 0b1010010) == 0b01010010)
                {
                    // Ever-wall neighbours at bits 1, 4 and 6; a room at bit 3 selects the variant
                    // that also opens toward it.
                    if ((roomHash & 0b1000) == 0b1000)
                    {
                        sq.Tile = ETile.WallRoom_DR_UR_L;
                    }
                    else
                    {
                        sq.Tile = ETile.WallRoom_DR_UR;
                    }
                }
                else if ((caveHash & 0b1001010) == 0b01001010)
                {
                    // Ever-wall neighbours at bits 1, 3 and 6; a room at bit 4 selects the variant
                    // that also opens toward it.
                    if ((roomHash & 0b10000) == 0b10000)
                    {
                        sq.Tile = ETile.WallRoom_UL_DL_R;
                    }
                    else
                    {
                        sq.Tile = ETile.WallRoom_UL_DL;
                    }
                }
                else if ((caveHash & 0b1000010) == 0b01000010)
                {
                    // Ever-wall neighbours on both sides along the y axis; the room neighbours on
                    // the x axis finish the choice.
                    sq.Tile = TileForVerticalWallFromRoomHash(roomHash);
                }
                else if ((caveHash & 0b11000) == 0b11000)
                {
                    // Ever-wall neighbours on both sides along the x axis; the room neighbours on
                    // the y axis finish the choice.
                    sq.Tile = TileForHorizontalWallFromRoomHash(roomHash);
                }
                else if ((caveHash & 0b10010) == 0b10010)
                {
                    // Corner with ever-wall neighbours at bits 1 and 4. Rooms at bits 2, 3 and 6
                    // give the four-way variant, rooms at 3 and 6 give the three-way one, and
                    // anything else gives WallRoom_UR.
                    if ((roomHash & 0b1001100) == 0b1001100)
                    {
                        sq.Tile = ETile.WallRoom_L_DL_D_UR;
                    }
                    else if ((roomHash & 0b1001000) == 0b1001000)
                    {
                        sq.Tile = ETile.WallRoom_L_DL_D;
                    }
                    else
                    {
                        sq.Tile = ETile.WallRoom_UR;
                    }
                }
                else if ((caveHash & 0b1010) == 0b1010)
                {
                    // Corner with ever-wall neighbours at bits 1 and 3. Rooms at bits 0, 4 and 6
                    // give the four-way variant, rooms at 4 and 6 give the three-way one, and
                    // anything else gives WallRoom_UL.
                    if ((roomHash & 0b1010001) == 0b1010001)
                    {
                        sq.Tile = ETile.WallRoom_D_DR_R_UL;
                    }
                    else if ((roomHash & 0b1010000) == 0b1010000)
                    {
                        sq.Tile = ETile.WallRoom_D_DR_R;
                    }
                    else
                    {
                        sq.Tile = ETile.WallRoom_UL;
                    }
                }
                else if ((caveHash & 0b1001000) == 0b1001000)
                {
                    // Corner with ever-wall neighbours at bits 3 and 6. Rooms at bits 1, 4 and 5
                    // give the four-way variant, rooms at 1 and 4 give the three-way one, and
                    // anything else gives WallRoom_DL.
                    if ((roomHash & 0b0110010) == 0b0110010)
                    {
                        sq.Tile = ETile.WallRoom_U_UR_R_DL;
                    }
                    else if ((roomHash & 0b10010) == 0b10010)
                    {
                        sq.Tile = ETile.WallRoom_U_UR_R;
                    }
                    else
                    {
                        sq.Tile = ETile.WallRoom_DL;
                    }
                }
                else if ((caveHash & 0b1010000) == 0b1010000)
                {
                    // Corner with ever-wall neighbours at bits 4 and 6. Rooms at bits 1, 3 and 7
                    // give the four-way variant, rooms at 1 and 3 give the three-way one, and
                    // anything else gives WallRoom_DR.
                    if ((roomHash & 0b10001010) == 0b10001010)
                    {
                        sq.Tile = ETile.WallRoom_L_UL_U_DR;
                    }
                    else if ((roomHash & 0b1010) == 0b1010)
                    {
                        sq.Tile = ETile.WallRoom_L_UL_U;
                    }
                    else
                    {
                        sq.Tile = ETile.WallRoom_DR;
                    }
                }
                else if ((caveHash & 0b1000000) == 0b1000000)
                {
                    // A single ever-wall neighbour at bit 6 or bit 1 uses the y-axis helper; bit 3
                    // or bit 4 uses the x-axis helper below.
                    sq.Tile = TileForVerticalWallFromRoomHash(roomHash);
                }
                else if ((caveHash & 0b10) == 0b10)
                {
                    sq.Tile = TileForVerticalWallFromRoomHash(roomHash);
                }
                else if ((caveHash & 0b1000) == 0b1000)
                {
                    sq.Tile = TileForHorizontalWallFromRoomHash(roomHash);
                }
                else if ((caveHash & 0b10000) == 0b10000)
                {
                    sq.Tile = TileForHorizontalWallFromRoomHash(roomHash);
                }
                else if ((caveHash & 0b1011010) == 0b0000) // No connections at all
                {
                    // Reached only when none of bits 1, 3, 4 or 6 is set, since every single bit
                    // is caught above; a wall with no ever-wall orthogonal neighbour is drawn as a
                    // column.
                    sq.Tile = ETile.Column;
                }
                    

                // Only a helper returning Auto leaves the tile unset here, and only then do the
                // plain wall neighbours decide.
                if (sq.Tile != ETile.Auto) { return; }


                // Asserts when all eight neighbours are walls; execution continues, and the
                // orthogonal mask below still yields WallUDLR.
                if (wallHash == 0b11111111)
                {
                    Util.Assert(false, "Not sure what this should be here");
                }

                // Keeps only the four orthogonal wall bits. The sixteen cases below cover every
                // combination of them, so the default is not reached. For example, walls at bits 1
                // and 6 only give 0b01000010 and WallUD. A lone wall neighbour maps to the
                // straight tile along its axis, and no wall neighbours at all gives WallUDLR.
                int hash = wallHash & 0b01011010;

                switch (hash)
                {
                    case 0b01011010: sq.Tile = ETile.WallUDLR; break;
                    case 0b00001010: sq.Tile = ETile.WallDL; break;
                    case 0b00011000: sq.Tile = ETile.WallLR; break;
                    case 0b00010010: sq.Tile = ETile.WallDR; break;
                    case 0b01001000: sq.Tile = ETile.WallUL; break;
                    case 0b00010000: sq.Tile = ETile.WallLR; break;
                    case 0b00001000: sq.Tile = ETile.WallLR; break;
                    case 0b00011010: sq.Tile = ETile.WallULR; break;
                    case 0b01010010: sq.Tile = ETile.WallUDR; break;
                    case 0b01010000: sq.Tile = ETile.WallUR; break;
                    case 0b01000000: sq.Tile = ETile.WallUD; break;
                    case 0b00000010: sq.Tile = ETile.WallUD; break;
                    case 0b00000000: sq.Tile = ETile.WallUDLR; break;
                    case 0b01000010: sq.Tile = ETile.WallUD; break;
                    case 0b01001010: sq.Tile = ETile.WallUDL; break;
                    case 0b01011000: sq.Tile = ETile.WallDLR; break;
                    default:
                        Util.Assert(false);
                        break;

                }
            }
            else if (sq.IsRoom)
            {
                // Floor art is picked at random per square, from the dark set when the square
                // IsDark.
                sq.Tile = sq.IsDark ? Tile.RandomRoomDarkTile() : Tile.RandomRoomLitTile();
            }

        }

        /// <summary>
        /// Builds a character map of the level in a local StringBuilder: '.' for nil squares, '@'
        /// for DontConnectToLevelThrough, '*' for walls, '#' for rooms and corridors, and 'A' for
        /// anything else. The outer loop runs over x, so each text line is one column of the level.
        /// </summary>
        public void DebugPrintLevel()
        {
            StringBuilder sb = new StringBuilder();
            for (int x = 0; x < SizeX; ++x)
            {
                for (int y = 0; y < SizeY; ++y)
                {
                    Square sq = Squares.GetExistingSquare(x, y);
                    if (sq.IsNil)
                    {
                        sb.Append(".");
                    }
                    else if (sq.DontConnectToLevelThrough)
                    {
                        sb.Append("@");
                    }
                    else if (sq.IsWall)
                    {
                        sb.Append("*");
                    }
                    else if (sq.IsRoom || sq.IsCorridor)
                    {
                        sb.Append("#");
                    }
                    else
                    {
                        sb.Append("A");
                    }
                }
                sb.AppendLine();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Arguments for ItemThrown; handlers add any tasks they start to Tasks, inherited from
        /// World.EventAsyncArgs, and the thrower waits for all of them.
        /// </summary>
        public class ItemThrownEventArgs : World.EventAsyncArgs
        {
            public Coord CoordFrom;
            public Coord CoordTo;
            public ETile Tile;
            public int RepeatNum;
            public bool Spinning;
        }
        // coordFrom and coordTo can be poorly ordered!
        // Used for calc'ing direction
        public event System.EventHandler<ItemThrownEventArgs> ItemThrown;
        /// <summary>
        /// Does nothing, not even the sound, when no one is listening. Otherwise it plays the throw
        /// sound at whichever end of the throw is nearer the player by DumbDistance and raises the
        /// event synchronously. It then awaits a background task that blocks in Task.WaitAll until
        /// every task the handlers added has finished.
        /// </summary>
        public async Task WaitForItemThrown(Coord coordFrom, Coord coordTo, ETile tile, int repeatNum, bool spinning = true)
        {
            if (ItemThrown != null)
            {
                ItemThrownEventArgs args = new ItemThrownEventArgs()
                {
                    CoordFrom = coordFrom,
                    CoordTo = coordTo,
                    Tile = tile,
                    RepeatNum = repeatNum,
                    Spinning = spinning,
                };
                Coord coordPlayer = World.Player.Coord;
                // The comparison is strict, so when both ends are the same distance from the
                // player, the sound plays at coordTo.
                Coord coordSelAct = coordPlayer.DumbDistance(coordFrom) < coordPlayer.DumbDistance(coordTo) ? coordFrom : coordTo;
                Platform.Platform.PlayRandomSound(ESoundSet.Throw, coordSelAct, World.Player);

                // We do it this way because tasks aren't invoked until a certain point.  This preserves non-task functionality for anything
                // that doesn't want to mess with tasks (*ahem* tests)
                ItemThrown(this, args);
                // The tasks are copied only after every handler has returned, so a handler must
                // add its task before returning for the wait to cover it.
                Task[] tasks = args.Tasks.ToArray();
                await Task.Factory.StartNew(() => Task.WaitAll(tasks));
            }
        }
        #endregion

        #region Fire Events
        public delegate void PickUpItemEventDelegate(Coord pos, Item item);
        public event PickUpItemEventDelegate PickupItemEvent = null;
        /// <summary>
        /// Only pickups the player can see are logged and announced. The log line names the monster
        /// standing on pos through Strings.YouVerb, so the looter is expected to be on that square
        /// when this runs.
        /// </summary>
        public void TriggerPickUpItemEvent(Coord pos, Item item)
        {
            if (World.Player.CanSee(pos))
            {
                Util.GameLogMessage(String.Format("{0} {1}",
                    Strings.YouVerb(GetExistingSquare(pos).Monster, "loot"), item.FullItemName));
                if (PickupItemEvent != null)
                {
                    PickupItemEvent(pos, item);
                }
            }
        }

        public delegate void DamageTakenDelegate(Coord pos, int dmg);
        public event DamageTakenDelegate DamageTaken = null;
        /// <summary>
        /// Listeners hear about damage the player can see or that happens within DumbDistance 8 of
        /// the player, such as a hit behind a wall 5 squares away; hidden hits farther off are
        /// dropped. Heal, Miss, Resist and TriggerImmune use the same test.
        /// </summary>
        public void TakeDamage(Coord pos, int dmg)
        {
            if (World.Player.CanSee(pos) || pos.DumbDistance(World.Player.Coord) < 8)
            {
                if (DamageTaken != null)
                {
                    DamageTaken(pos, dmg);
                }
            }
        }

        public event Action<Coord, int> Healed = null;
        public void Heal(Coord pos, int healing)
        {
            // A nil coordinate is ignored before the visibility test.
            if (pos.IsNil())
            {
                return;
            }

            if (World.Player.CanSee(pos) || pos.DumbDistance(World.Player.Coord) < 8)
            {
                if (Healed != null)
                {
                    Healed(pos, healing);
                }
            }
        }

        public event Action<Coord, string> OverlaidString = null;
        /// <summary>
        /// Stricter than the damage events: only squares the player can see count, with no distance
        /// allowance. LevelUp, Explosion and Vapor use the same rule.
        /// </summary>
        public void OverlayString(Coord pos, string str)
        {
            if (World.Player.CanSee(pos) && OverlaidString != null)
            {
                OverlaidString(pos, str);
            }
        }

        public delegate void MissedDelegate(Coord pos);
        public event MissedDelegate Missed = null;
        public void Miss(Coord coord)
        {
            if (World.Player.CanSee(coord) || coord.DumbDistance(World.Player.Coord) < 8)
            {
                if (Missed != null)
                {
                    Missed(coord);
                }
            }
        }

        public event Action<Coord, Resistances.ERes> Resisted = null;
        public void Resist(Coord pos, Resistances.ERes res)
        {
            if (World.Player.CanSee(pos) || pos.DumbDistance(World.Player.Coord) < 8)
            {
                if (Resisted != null)
                {
                    Resisted(pos, res);
                }
            }
        }

        public event Action<Coord> Immune = null;
        public void TriggerImmune(Coord pos)
        {
            if (World.Player.CanSee(pos) || pos.DumbDistance(World.Player.Coord) < 8)
            {
                if (Immune != null)
                {
                    Immune(pos);
                }
            }
        }

        public delegate void LevelUpDelegate(Coord pos);
        public event LevelUpDelegate LeveledUp = null;
        public void LevelUp(Coord pos)
        {
            if (World.Player.CanSee(pos) && LeveledUp != null)
            {
                LeveledUp(pos);
            }
        }

        public delegate void ExplosionDelegate(Coord pos, ETile tile);
        public event ExplosionDelegate ExplosionEvent = null;
        public void Explosion(Coord pos, ETile tile)
        {
            if (World.Player.CanSee(pos) && ExplosionEvent != null)
            {
                ExplosionEvent(pos, tile);
            }
        }

        public delegate void BeamDelegate(List<CoordDirPair> posdirs, ETile tile);
        public event BeamDelegate BeamEvent = null;
        public void Beam(List<CoordDirPair> coorddirs, ETile tile)
        {
            // The whole beam is shown if any one of its squares is visible; the loop stops at the
            // first visible square.
            bool playerSeesBeam = false;
            foreach (CoordDirPair cd in coorddirs)
            {
                if (World.Player.CanSee(cd.Coord))
                {
                    playerSeesBeam = true;
                    break;
                }
            }

            if (playerSeesBeam && BeamEvent != null)
            {
                BeamEvent(coorddirs, tile);
            }
        }

        public delegate void VaporDelegate(Coord pos);
        public event VaporDelegate VaporEvent = null;
        public void Vapor(Coord pos)
        {
            if (World.Player.CanSee(pos) && VaporEvent != null)
            {
                VaporEvent(pos);
            }
        }

        #endregion

        #region BuffEvents
        public delegate void SquareDelegate(Square sq);
        public event SquareDelegate ExploreEvent = null;
        /// <summary>
        /// Explore, teleport and centring events are raised without any visibility test; Teleport
        /// passes fForceSee on for the listener to use.
        /// </summary>
        public void FireExploreEvent(Square sq)
        {
            if (ExploreEvent != null)
            {
                ExploreEvent(sq);
            }
        }

        public event Action<Coord, Coord, bool> TeleportEvent = null;
        public void Teleport(Coord pos, Coord pos2, bool fForceSee)
        {
            if (TeleportEvent != null)
            {
                TeleportEvent(pos, pos2, fForceSee);
            }
        }

        public event System.Action<Coord, Coord> SpellEffectEvent = null;
        public void SpellEffect(Coord posFrom, Coord posTo)
        {
            // The spell sound plays even when no one listens to SpellEffectEvent.
            Platform.Platform.PlayRandomSound(ESoundSet.Spells, posFrom, World.Player);
            if (SpellEffectEvent != null)
            {
                SpellEffectEvent(posFrom, posTo);
            }
        }
        #endregion

        #region Events
        public delegate void CenterOnEventHandler(Coord pos);
        public event CenterOnEventHandler CenterOnEvent = null;
        public void CenterOn(Coord pos)
        {
            if (CenterOnEvent != null)
            {
                CenterOnEvent(pos);
            }
        }
        #endregion

        #region AStar
        SpatialAStar<AStarOptions> _aStar;
        /// <summary>
        /// Built from Squares on the first GetPath or GetDistanceBetween call, then reused.
        /// </summary>
        private SpatialAStar<AStarOptions> AStar
        {
            get
            {
                if (_aStar == null)
                {
                    _aStar = Squares.LoadASStar();
                }
                return _aStar;
            }
        }
        #endregion

        /// <summary>
        /// Pairs with the increments in the constructor and PostSerializeFixup, so s_countInstances
        /// tracks levels that have not yet been finalized.
        /// </summary>
        ~Level()
        {
            s_countInstances--;
        }

        public static int s_countInstances = 0;

        #region Level Map Gens
        /// <summary>
        /// Each generator exposes its level recipe as an ordered list of steps, which the load
        /// helper runs in list order, one call at a time. The getters in this file build a new list
        /// on every read, which matters because the helper lowers NumberCalls on the entries it
        /// runs.
        /// </summary>
        public abstract class BaseMapGenerator
        {
            public abstract List<LevelLoaderFuncDescription> BuildingBlocks { get; }
        }

        /************************************************** NORMAL LEVEL **************************************************/
        public class NormalMapGenerator : BaseMapGenerator, RoomUtils.IGeneratorSquareInfo
        {
            /// <summary>
            /// Order matters. Rooms and stairs come first, tiles are generated from them, the test
            /// step checks the rooms collected in _rooms, and special rooms are stocked before
            /// general items and monsters. Unlike the other generators, this one makes its stairs
            /// inside LoadNormalMap.
            /// </summary>
            public override List<LevelLoaderFuncDescription> BuildingBlocks
            {
                get
                {
                    return new List<LevelLoaderFuncDescription>()
                {        
                    new LevelLoaderFuncDescription(LoadNormalMap, "Generating map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateTiles, "Generating tiles"),
                    new LevelLoaderFuncDescription(LoadTestMap, "Verifying map"),
                    new LevelLoaderFuncDescription(LoadSpecialRooms, "Loading special rooms"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadItems,"Loading items"),
                    new LevelLoaderFuncDescription(LoadMonsters,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadOutOfDepthMonster,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps,"Loading traps"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadFountains,"Loading fountains"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadOrbColumns,"Loading orb columns"),
                    new LevelLoaderFuncDescription(GeneratorUtils.ExploreIfDebugging, "Exploring"),
                };
                }
            }
            void AttemptRandomRoom(Level level, int minWidth, int maxWidth, int minHeight, int maxHeight)
            {
                // A failed attempt returns null and is ignored. The "_rooms.Count != 0" argument
                // tells the room code whether any room is already placed.
                RectangularRoom room = RectangularRoom.AttemptRandomRoom(level, minWidth, maxWidth, minHeight, maxHeight, _rooms.Count != 0, this);
                if (room != null)
                {
                    _rooms.Add(room);
                }                
            }

            void AttemptRandomCrossRoom(Level level, int minWidth, int maxWidth, int minHeight, int maxHeight)
            {
                Room room = CrossRoom.AttemptRandomRoom(level, minWidth, maxWidth, minHeight, maxHeight, _rooms.Count != 0, this);
                if (room != null)
                {
                    _rooms.Add(room);
                }
            }
            void AttemptRandomSplitRoom(Level level, int minWidth, int maxWidth, int minHeight, int maxHeight)
            {
                RectangularRoom room1;
                RectangularRoom room2;
                // Either both halves come back or neither does; both are recorded, so later steps
                // see them as two rooms.
                RoomUtils.AttemptSplitRoom(level, minWidth, maxWidth, minHeight, maxHeight, _rooms.Count != 0, this, out room1, out room2);
                if (room1 != null)
                {
                    Util.Assert(room2 != null, "Split room should have two rooms");
                    _rooms.Add(room1);
                    _rooms.Add(room2);
                }
            }

            private void LoadNormalMap(Level level)
            {
                // Uses a fixed number of tries rather than a target room count. It makes 2,000
                // attempts split at random between cross rooms, with sizes 4 to 10, and split
                // rooms, with sizes 4 to 7, then 1,000 attempts at plain rooms with sizes 4 to 6.
                // Stairs are placed last, after all rooms exist.
                for (int iTryRoom = 0; iTryRoom < 2000; iTryRoom++)
                {
                    if (Util.Random.Next(2) == 0)
                    {
                        AttemptRandomCrossRoom(level, 4, 10, 4, 10);
                    }
                    else
                    {
                        AttemptRandomSplitRoom(level, 4, 7, 4, 7);
                    }
                }

                for (int iTryRoom = 0; iTryRoom < 1000; iTryRoom++)
                {
                    AttemptRandomRoom(level, 4, 6, 4, 6);
                }

                GeneratorUtils.GenerateNonAdjacentStairs(level);
            }
            private void LoadTestMap(Level level)
            {
                // Checks run on the finished map: every room in _rooms and every stairs must be
                // connected.
                GeneratorUtils.TestAllRoomsConnected(level, _rooms);
                GeneratorUtils.TestAllStairsConnected(level);
            }
            private void LoadMonsters(Level level)
            {
                // Passes the collected rooms, where the other generators pass null.
                GeneratorUtils.LoadMonsters(level, _rooms);
            }

            /// <summary>
            /// Shop odds by depth. CreateExtraShops forces a try, and otherwise depth 1 never gets
            /// one. Below depth 8 the chance is 150/depth percent with integer division, so depth 2
            /// gives 75, depth 3 gives 50 and depth 7 gives 21. From depth 8 on, a shop is forced
            /// while World.DeepestShop is below 1; after that the chance is 6 percent per level
            /// below the deepest shop, so depth 12 with the deepest shop at 5 gives 42.
            /// </summary>
            private bool ShouldTryShop(Level level)
            {
                if (GlobalSettings.CreateExtraShops)
                {
                    return true;
                }
                
                if (level.LevelId.Depth == 1)
                {
                    return false;
                } else if (level.LevelId.Depth >= 8 && level.World.DeepestShop < 1)
                {
                    return true;
                }
                else if (level.LevelId.Depth < 8)
                {
                    return Util.PercentChance(150/level.LevelId.Depth);
                }

                return Util.PercentChance((level.LevelId.Depth - level.World.DeepestShop) * 6);
            }

            /// <summary>
            /// Needs a suitable room with exactly one entrance, which the assert checks. The
            /// shopkeeper stands on that entrance and the entrance gets a ShopMarker feature. Every
            /// internal square gets the shopkeeper as owner and one shop item. The world is then
            /// told the depth of the new shop.
            /// </summary>
            private void LoadShop(Level level)
            {
                if (!ShouldTryShop(level))
                {
                    return;
                }

                Room shopRoom = FindRoomForSpecialRoom(level, true); 
                if (shopRoom == null) { return; }

                ShopKeeper shopkeeper = (ShopKeeper)Monster.CreateMonster(Constants.Monsters.ShopKeeper, level);
                Util.Assert(shopRoom.CountEntrances() == 1);
                Square sqEntrance = shopRoom.GetRandomEntrance();

                shopkeeper.Create(sqEntrance.Coord, level, Monster.MonsterGenerationType.NoGroups);
                sqEntrance.Feature = new ShopMarker(sqEntrance, level);

                // Ownership is set on all squares before any item is placed on them.
                foreach (Square sqInRoom in shopRoom.InternalSquares)
                {
                    sqInRoom.SetShopOwner(shopkeeper);
                }

                foreach (Square sqInRoom in shopRoom.InternalSquares)
                {
                    sqInRoom.AddItem(ItemGenerator.CreateItem(level, ItemGenerator.Instance.ItemForShopTable, Item.ItemGenerationType.RandomBUCEnchant), level);
                }

                level.World.NotifyShopGenerated(level.ID.Depth);
            }

            // Similar to shop - room with exit size 1 AND > 8 squares
            // and a hive of sleeping bees

            void LoadBeeHives(Level level)
            {
                // Hives appear only from depth 15, and there only on the 30 percent of rolls that
                // pass the 70 percent skip.
                if (level.ID.Depth < 15)
                {
                    return;
                }

                if (Util.PercentChance(70))
                {
                    return;
                }

                Room hiveRoom = FindRoomForSpecialRoom(level, false);
                if (hiveRoom == null) { return; }

                // Chooses which enterable square holds the queen: the count drops only on
                // enterable squares, and the queen goes where it reaches zero. With 10 internal
                // squares of which 8 are enterable, a roll of 3 puts the queen on the fourth
                // enterable square, and a roll of 8 or 9 places killer bees only.
                int cCanMoveInto = Util.Random.Next(hiveRoom.InternalSquares.Count);

                foreach (Square sqInRoom in hiveRoom.InternalSquares)
                {
                    if (sqInRoom.CanMoveInto)
                    {
                        bool fQueenBee = cCanMoveInto-- == 0;
                        Monster bee = level.MonsterLookup.CreateMonster(fQueenBee ? Constants.Monsters.QueenBee : 
                            Constants.Monsters.KillerBee, level).GetMonster(level);

                        bee.Create(sqInRoom.Coord, level, Monster.MonsterGenerationType.NoGroups);
                        // Each bee is put to sleep through its Sleep buff right after it is
                        // created.
                        bee.Buffs.Sleep.Activate(-1);
                    }
                }
            }

            /// <summary>
            /// Returns the first room in _rooms order that passes every test. The room must be able
            /// to hold a shop when asked, have no stairs reached by the Circle5 pattern around its
            /// first entrance, have a first internal square that is not already a shop, hold more
            /// than 8 internal squares, and have no feature on any internal square. Returns null
            /// when no room qualifies, and the caller then skips that special room.
            /// </summary>
            private Room FindRoomForSpecialRoom(Level level, bool mustBeAbleToBeShop)
            {
                Room room = _rooms.FirstOrDefault(delegate(Room room2)
                {
                    if (mustBeAbleToBeShop && !room2.CanBeShop)
                    {
                        return false;
                    }
                    bool fInvalidStairsPos = false;
                    Patterns.FindInSquares(level, room2.Entrances().First(), Patterns.Pattern_Circle5, Patterns.Options.Default, sq3 =>
                    {
                        if (sq3.Feature is Stairs)
                        {
                            fInvalidStairsPos = true;
                            // Returning false here stops the pattern walk at the first stairs
                            // found.
                            return false;
                        }
                        return true;
                    });
                    return (!fInvalidStairsPos && !room2.InternalSquares[0].IsShop && 
                        room2.InternalSquares.Count > 8 && !room2.InternalSquares.Any(sq =>
                        {
                            return sq.Feature != null;
                        }));
                });
                return room;
            }

            // Similar to shop - room with exit size 1 AND > 8 squares
            // and a bunch of sleeping monsters on gold

            void LoadZoos(Level level)
            {
                // CreateExtraZoos skips both the depth floor of 10 and the 70 percent skip roll;
                // without it, a zoo is tried on 30 percent of levels from depth 10 down.
                if (!GlobalSettings.CreateExtraZoos && level.ID.Depth < 10)
                {
                    return;
                }

                if (!GlobalSettings.CreateExtraZoos && Util.PercentChance(70))
                {
                    return;
                }

                Room zooRoom = FindRoomForSpecialRoom(level, false);
                if (zooRoom == null) { return; }

                foreach (Square sqInRoom in zooRoom.InternalSquares)
                {
                    if (sqInRoom.CanMoveInto)
                    {
                        // Each enterable square gets one sleeping monster of the current
                        // difficulty and one gold item.
                        Monster monster = level.NewRandomMonster();

                        monster.Create(sqInRoom.Coord, level, Monster.MonsterGenerationType.NoGroups);
                        monster.Buffs.Sleep.Activate(-1);

                        Item item = Item.CreateItem(Constants.Items.Gold, level, Item.ItemGenerationType.UncursedZeroEnchant);
                        sqInRoom.AddItem(item, level);
                    }
                }
            }

            private void LoadSpecialRooms(Level level)
            {
                // The shop claims its room first; zoos and hives then look only for rooms whose
                // first square is not a shop.
                LoadShop(level);
                LoadZoos(level);
                LoadBeeHives(level);
            }

            /// <summary>
            /// Rooms made by LoadNormalMap, read later by the test, monster and special-room steps.
            /// This works because the step list binds this same instance's methods.
            /// </summary>
            List<Room> _rooms = new List<Room>();
            /// <summary>
            /// Coordinates outside the level count as used, so room placement never stamps beyond
            /// the grid; inside, the answer is whatever MarkUsedByLevelGen has set.
            /// </summary>
            public bool IsUsedByLevelGen(int x, int y)
            {
                if (x < 0 || x >= Constants.LEVEL_X_SIZE)
                {
                    return true;
                }
                if (y < 0 || y >= Constants.LEVEL_Y_SIZE)
                {
                    return true;
                }
                return isUsedByLevelGen[x, y];
            }
            public void MarkUsedByLevelGen(int x, int y)
            {
                isUsedByLevelGen[x, y] = true;
            }
            bool[,] isUsedByLevelGen = new bool[Constants.LEVEL_X_SIZE, Constants.LEVEL_Y_SIZE];
        }

        /************************************************** GNOME MINES LEVEL **************************************************/

        public class GnomishMinesMapGenerator : CavernMapGenerator
        {
            /// <summary>
            /// The branch depth at which the mines end; the constructor sets Bottom when it
            /// receives this value.
            /// </summary>
            public const int BranchDepth = 5;
            bool Bottom;
            public GnomishMinesMapGenerator(int branchDepth)
            {
                Bottom = (branchDepth == GnomishMinesMapGenerator.BranchDepth);
            }

            /// <summary>
            /// Inherits LoadCavernMap from CavernMapGenerator. LoadDragon runs before LoadMonsters,
            /// so the dragon's spot is chosen before the gnomes are added.
            /// </summary>
            public override List<LevelLoaderFuncDescription> BuildingBlocks
            {
                get
                {
                    return new List<LevelLoaderFuncDescription>()
                {
                    new LevelLoaderFuncDescription(GeneratorUtils.SeedRandom, "Seeding"),
                    new LevelLoaderFuncDescription(LoadCavernMap, "Generating map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateNonAdjacentStairs, "Generating stairs"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateTiles, "Generating tiles"),
                    new LevelLoaderFuncDescription(GeneratorUtils.BasicLevelTests, "Verifying map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadItems,"Loading items"),
                    new LevelLoaderFuncDescription(LoadDragon,"Loading Dragon"),
                    new LevelLoaderFuncDescription(LoadMonsters,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps,"Loading traps"),
                    new LevelLoaderFuncDescription(GeneratorUtils.ExploreIfDebugging, "Exploring"),
                };
                }
            }

            /// <summary>
            /// The last argument is 2 for gnomes and hobbits above the bottom and 1 at the bottom;
            /// mummies, zombies and the LoadRandomMonsters call always get 1.
            /// </summary>
            void LoadMonsters(Level level)
            {
                GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.Gnome,
                    Monster.MonsterGenerationType.AllowGroups, Bottom ? 1 : 2);
                GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.GnomeMummy,
                    Monster.MonsterGenerationType.AllowGroups, 1);
                GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.GnomeZombie,
                    Monster.MonsterGenerationType.AllowGroups, 1);
                GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.Hobbit,
                    Monster.MonsterGenerationType.AllowGroups, Bottom ? 1 : 2);
                
                GeneratorUtils.LoadRandomMonsters(level, 1, null);
            }

            void LoadDragon(Level level)
            {
                // Only on the bottom level: places one green dragon on an enterable square more
                // than 6 squares by DumbDistance from the up stairs, then shows a warning message.
                // The assert relies on GenerateNonAdjacentStairs having run earlier in the list.
                if (!Bottom) { return; }

                Stairs stairs = level.FindUpStairs();
                Util.Assert(stairs != null);
                // You're a jerk, Dragon
                GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.GreenDragon,
                    Monster.MonsterGenerationType.NoGroups, 1, 
                        sq => (sq.CanMoveInto && stairs.Coord.DumbDistance(sq.Coord) > 6));

                Util.ShowMessage("Sometimes the risk is greater than the reward and it is better to go back and find another way forward.");
            }
        }

        public class RatCellarMapGenerator : CavernMapGenerator
        {
            /// <summary>
            /// The branch depth of the cellar's last level; the constructor sets Bottom when it
            /// receives this value.
            /// </summary>
            public const int BranchDepth = 2;
            bool Bottom;
            public RatCellarMapGenerator(int branchDepth)
            {
                Bottom = (branchDepth == RatCellarMapGenerator.BranchDepth);
            }

            /// <summary>
            /// LoadRats comes before LoadExtraItems because the loot is placed on the Rat King's
            /// square, which only exists after LoadRats.
            /// </summary>
            public override List<LevelLoaderFuncDescription> BuildingBlocks
            {
                get
                {
                    return new List<LevelLoaderFuncDescription>()
                {
                    new LevelLoaderFuncDescription(GeneratorUtils.SeedRandom, "Seeding"),
                    new LevelLoaderFuncDescription(LoadCavernMap, "Generating map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateNonAdjacentStairs, "Generating stairs"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateTiles, "Generating tiles"),
                    new LevelLoaderFuncDescription(GeneratorUtils.BasicLevelTests, "Verifying map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadItems,"Loading items"),
                    new LevelLoaderFuncDescription(LoadRats,"Loading rats"),
                    new LevelLoaderFuncDescription(LoadExtraItems,"Loading loot"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps,"Loading traps"),
                    new LevelLoaderFuncDescription(GeneratorUtils.ExploreIfDebugging, "Exploring"),
                };
                }
            }
            /// <summary>
            /// On the bottom level, a container goes on the Rat King's square, holding the artifact
            /// named by the player's RatCellerArtifact and a gain-level potion; each is added only
            /// if the lookup returns an item. If no Rat King is found, the method returns early and
            /// the cheese is skipped too.
            /// </summary>
            public void LoadExtraItems(Level level)
            {
                if (Bottom)
                {
                    ItemId id = level.ItemLookup.CreateItem(Constants.Items.Tools.Container, level, Item.ItemGenerationType.UncursedZeroEnchant);
                    Dungeon.Items.Tools.Container c = (Dungeon.Items.Tools.Container)id.GetItem(level);
                    Square sq = level.FindSquare(a => (a.Monster != null && a.Monster.Info == Constants.Monsters.RatKing));
                    if (sq == null) { return; }

                    sq.AddItem(c, level);

                    ItemInfo artifact = level.World.Player.RatCellerArtifact();
                    ItemId artifactid = level.ItemLookup.CreateItem(artifact, level, Item.ItemGenerationType.UncursedOrOneBlessed);
                    Item artifactItem = artifactid.GetItem(level);
                    if (artifactItem != null)
                    {
                        c.AddItem(artifactItem);
                    }

                    ItemId potid = level.ItemLookup.CreateItem(Constants.Items.Potions.GainLevel, level, Item.ItemGenerationType.UncursedZeroEnchant);
                    Item pot = potid.GetItem(level);
                    if (pot != null)
                    {
                        c.AddItem(pot);
                    }
                }


                // Counts down from 4, so four cheese items are created; if no square is found,
                // that piece is not placed.
                for (int i = 4; i > 0; --i)
                {
                    // Throw in some cheese, tho
                    Item item = Item.CreateItem(Constants.Items.Comestibles.Cheese, level, 
                        Item.ItemGenerationType.UncursedZeroEnchant);

                    Square sqItem = level.RandomNonWallRoomSquare();
                    if (sqItem != null)
                    {
                        sqItem.AddItem(item, level);
                    }
                }
            }
            /// <summary>
            /// Bottom level: 3 sewer, 1 rabid, 2 black and 3 pack rats, plus a Rat King more than 6
            /// squares from the up stairs. Upper levels: 4 sewer, 1 rabid and 4 black rats. No
            /// groups are used on any level.
            /// </summary>
            void LoadRats(Level level)
            {
                if (Bottom)
                {
                    GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.SewerRat,
                        Monster.MonsterGenerationType.NoGroups, 3);
                    GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.RabidRat,
                        Monster.MonsterGenerationType.NoGroups, 1);
                    GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.BlackRat,
                        Monster.MonsterGenerationType.NoGroups, 2);
                    GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.PackRat,
                        Monster.MonsterGenerationType.NoGroups, 3);

                    Stairs stairs = level.FindUpStairs();
                    Util.Assert(stairs != null);
                    GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.RatKing,
                        Monster.MonsterGenerationType.NoGroups, 1,
                        sq => (sq.CanMoveInto && stairs.Coord.DumbDistance(sq.Coord) > 6));
                }
                else
                {
                    GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.SewerRat,
                        Monster.MonsterGenerationType.NoGroups, 4);
                    GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.RabidRat,
                        Monster.MonsterGenerationType.NoGroups, 1);
                    GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.BlackRat,
                        Monster.MonsterGenerationType.NoGroups, 4);
                }
            }
        }


        /************************************************** SOLSAVEX LAIR LEVEL **************************************************/

        public class SolsavexLairMapGenerator : CavernMapGenerator2
        {
            /// <summary>
            /// Built with Add calls. LoadTraps appears twice, and LoadMonsters itself calls
            /// GeneratorUtils.LoadMonsters twice, so trap and monster placement each run twice on
            /// this level. It reuses LoadCavernMap from CavernMapGenerator2.
            /// </summary>
            public override List<LevelLoaderFuncDescription> BuildingBlocks
            {
                get
                {
                    List<LevelLoaderFuncDescription> list = new List<LevelLoaderFuncDescription>();
                    list.Add(new LevelLoaderFuncDescription(GeneratorUtils.SeedRandom, "Seeding"));
                    list.Add(new LevelLoaderFuncDescription(LoadCavernMap, "Generating map"));
                    list.Add(new LevelLoaderFuncDescription(GeneratorUtils.GenerateNonAdjacentStairs, "Generating stairs"));
                    list.Add(new LevelLoaderFuncDescription(GeneratorUtils.GenerateTiles, "Generating tiles"));
                    list.Add(new LevelLoaderFuncDescription(GeneratorUtils.BasicLevelTests, "Verifying map"));
                    list.Add(new LevelLoaderFuncDescription(GeneratorUtils.LoadItems, "Loading items"));
                    list.Add(new LevelLoaderFuncDescription(LoadSolsavex, "Loading Solsavex"));
                    list.Add(new LevelLoaderFuncDescription(LoadMonsters, "Loading monsters"));
                    list.Add(new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps, "Loading traps"));
                    list.Add(new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps, "Loading traps"));
                    list.Add(new LevelLoaderFuncDescription(GeneratorUtils.ExploreIfDebugging, "Exploring"));
                    return list;
                }
            }
            void LoadMonsters(Level level)
            {
                GeneratorUtils.LoadMonsters(level, null);
                GeneratorUtils.LoadMonsters(level, null);
            }

            void LoadSolsavex(Level level)
            {
                // Solsavex is kept more than 6 squares from the up stairs. The lookup below takes the
                // first Solsavex in the table and throws if none was placed.
                Stairs stairs = level.FindUpStairs();
                Util.Assert(stairs != null);
                // But things are harder now, Solsavex. May need to make Solsavex harder
                GeneratorUtils.AddRandomlyPlacedMonsters(level, Constants.Monsters.Solsavex,
                    Monster.MonsterGenerationType.NoGroups, 1,
                        sq => (sq.CanMoveInto && stairs.Coord.DumbDistance(sq.Coord) > 6));

                Monster solsavex = level.MonsterLookup.First(pair => pair.Value.Info == Constants.Monsters.Solsavex).Value;

                // ok, that means on fighter (EXP level 11) - Solsavex 20 is a nice kill
                // each 1-2 levels makes a difference
                if (level.World.Player.Info == Constants.Monsters.Fighter)
                {
                    // The boost applies only when the player's Info is Fighter, and it adds two to
                    // the experience level the boss already has.
                    solsavex.SetExperinceLevel(solsavex.ExperienceLevel + 2);
                }
            }
        }

        /************************************************** MAZE LEVEL **************************************************/
        public class MazeMapGenerator : BaseMapGenerator, RoomUtils.IGeneratorSquareInfo
        {
            /// <summary>
            /// Stairs, tiles and checks run after the maze exists; no special rooms are added here.
            /// </summary>
            public override List<LevelLoaderFuncDescription> BuildingBlocks
            {
                get
                {
                    return new List<LevelLoaderFuncDescription>()
                {        
                    new LevelLoaderFuncDescription(GeneratorUtils.SeedRandom, "Seeding"),
                    new LevelLoaderFuncDescription(LoadMazeMap, "Generating map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateNonAdjacentStairs, "Generating stairs"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateTiles, "Generating tiles"),
                    new LevelLoaderFuncDescription(GeneratorUtils.BasicLevelTests, "Verifying map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadItems,"Loading items"),
                    new LevelLoaderFuncDescription(LoadMonsters,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadOutOfDepthMonster,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps,"Loading traps"),
                    new LevelLoaderFuncDescription(GeneratorUtils.ExploreIfDebugging, "Exploring"),
                };
                }
            }
            // Should skew towards middle
            int MazeRandom(int max)
            {
                // edge cases
                if (max < 2)
                {
                    // Random.Next(0) and Next(1) both return 0, so any max below 2 yields 0.
                    return Util.Random.Next(max);
                }
                // Small ranges get fixed biases. Max 2 returns 1 half the time. Max 3 picks from
                // RandomBetween(1, 2) half the time. Max 4 returns 2 on 30 percent of calls and,
                // on half of the rest, picks from RandomBetween(1, 3).
                if (max == 2 && Util.PercentChance(50))
                {
                    return 1;
                }
                if (max == 3 && Util.PercentChance(50))
                {
                    return Util.RandomBetween(1, 2);
                }
                if (max == 4 && Util.PercentChance(30))
                {
                    return 2;
                }
                if (max == 4 && Util.PercentChance(50))
                {
                    return Util.RandomBetween(1, 3);
                }
                // For max 10, mid is 5: 30 percent of calls return 5, half of the rest draw from
                // RandomBetween(3, 7), and the remaining 35 percent fall through to a uniform
                // Next(10).
                if (max > 4)
                {
                    int mid = max / 2;
                    if (Util.PercentChance(30))
                    {
                        return mid;
                    }
                    if (Util.PercentChance(50))
                    {
                        return Util.RandomBetween(mid - 2, mid + 2);
                    }
                }
                return Util.Random.Next(max);
            }
            /// <summary>
            /// Recursively divides an odd-bounded box into passages. Each wall goes on an even line
            /// between odd bounds, and its single gap sits on an odd coordinate, so passages stay
            /// on odd cells. The flag makes the next split favour the other kind: after a split
            /// along a row, the children get false and split along a row again only 10 percent of
            /// the time. Recursion stops once both extents are below 2.
            /// </summary>
            void DivideSpace(Level level, int xMin, int yMin, int xMax, int yMax, bool fPrevWallVertical = true)
            {
                int x, y;
                bool horizDone = false;
                bool vertDone = false;

                Util.Assert(Util.IsOdd(xMin));
                Util.Assert(Util.IsOdd(yMin));
                Util.Assert(Util.IsOdd(xMax));
                Util.Assert(Util.IsOdd(yMax));

                if (xMax - xMin < 2)
                {
                    horizDone = true;
                }
                if (yMax - yMin < 2)
                {
                    vertDone = true;
                }
                if (vertDone)
                {
                    if (horizDone)
                    {
                        return; // done!
                    }
                }

                // With the default flag of true, the first split is along a row 90 percent of the
                // time. This branch is forced when the x extent is too small, and the other branch
                // is forced when the y extent is too small.
                if (horizDone || (!vertDone && Util.PercentChance(fPrevWallVertical ? 90 : 10)))
                {
                    // Draw vertical divider
                    x = xMin + ((Util.Random.Next((xMax - xMin) / 2)) * 2);
                    // Example with bounds 7 to 21: the gap x is 7 plus 2 times Next(7), an odd
                    // column from 7 to 19, and the wall row y is 8 plus 2 times MazeRandom(6), an
                    // even row from 8 to 18.
                    y = yMin + 1 + (MazeRandom((yMax - yMin - 1) / 2) * 2);
                    // The wall is drawn in two runs, of lengths x - xMin and xMax - x, so it stops
                    // short of x and resumes after it, leaving x as the only passage between the
                    // two halves.
                    RoomUtils.DrawWall(level, xMin, y, Direction.Right, x - xMin, this);
                    RoomUtils.DrawWall(level, x + 1, y, Direction.Right, xMax - x, this);
                    DivideSpace(level, xMin, yMin, xMax, y - 1, false);
                    DivideSpace(level, xMin, y + 1, xMax, yMax, false);
                }
                else
                {
                    x = xMin + 1 + (MazeRandom((xMax - xMin - 1) / 2) * 2);
                    y = yMin + ((Util.Random.Next((yMax - yMin) / 2)) * 2);
                    // Same two-run drawing for a column at x, leaving the gap at row y.
                    RoomUtils.DrawWall(level, x, yMin, Direction.Up, y - yMin, this);
                    RoomUtils.DrawWall(level, x, y + 1, Direction.Up, yMax - y, this);
                    DivideSpace(level, xMin, yMin, x - 1, yMax, true);
                    DivideSpace(level, x + 1, yMin, xMax, yMax, true);
                }
            }

            /// <summary>
            /// Walls a 17 by 17 box at (6, 6) and divides its odd interior from 7 to 21. It then
            /// turns every non-wall square from 6 to 22 into room, so the passages become walkable
            /// floor.
            /// </summary>
            private void LoadMazeMap(Level level)
            {
                // Make a wall
                RoomUtils.WallRect(level, new Coord(6, 6), 17, 17, this);
                DivideSpace(level, 7, 7, 21, 21);
                // Draw a wall, fill the rest of it in

                // Now, the inner part is the maze, but it's ugly.  Make it appear as room small bits
                for (int x = 6; x < 23; ++x)
                {
                    for (int y = 6; y < 23; ++y)
                    {
                        Square sq = level.GetSquareCreateIfNeeded(x, y);
                        if (!sq.IsWall)
                        {
                            level.Squares.MakeNonEmpty(sq);
                            sq.MakeRoom();
                        }
                    }
                }
            }

            private void LoadMonsters(Level level)
            {
                GeneratorUtils.LoadMonsters(level, null);
            }
            bool[,] isUsedByLevelGen = new bool[Constants.LEVEL_X_SIZE, Constants.LEVEL_Y_SIZE];
            public bool IsUsedByLevelGen(int x, int y)
            {
                if (x < 0 || x >= Constants.LEVEL_X_SIZE)
                {
                    return true;
                }
                if (y < 0 || y >= Constants.LEVEL_Y_SIZE)
                {
                    return true;
                }
                return isUsedByLevelGen[x, y];
            }
            public void MarkUsedByLevelGen(int x, int y)
            {
                isUsedByLevelGen[x, y] = true;
            }
        }


        // Technically doesn't fulfill obstructing criteria (for boss room) but nyeh
        public class MazeMapGenerator2 : BaseMapGenerator, RoomUtils.IGeneratorSquareInfo
        {
            /// <summary>
            /// Same step order as the first maze generator, but the maze fills the whole level
            /// instead of a box.
            /// </summary>
            public override List<LevelLoaderFuncDescription> BuildingBlocks
            {
                get
                {
                    return new List<LevelLoaderFuncDescription>()
                {        
                    new LevelLoaderFuncDescription(GeneratorUtils.SeedRandom, "Seeding"),
                    new LevelLoaderFuncDescription(LoadMazeMap, "Generating map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateNonAdjacentStairs, "Generating stairs"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateTiles, "Generating tiles"), 
                    new LevelLoaderFuncDescription(GeneratorUtils.BasicLevelTests, "Verifying map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadItems,"Loading items"),
                    new LevelLoaderFuncDescription(LoadMonsters,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadOutOfDepthMonster,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps,"Loading traps"),
                    new LevelLoaderFuncDescription(GeneratorUtils.ExploreIfDebugging, "Exploring"),
                };
                }
            }
            void LoadMonsters(Level level)
            {
                GeneratorUtils.LoadMonsters(level, null);
            }

            // randomly generate maze from there
            void FillRestOfLevelWithMaze(Level level, Random random)
            {
                // Marks squares carved by this maze pass, kept separate from the level-gen flags.
                bool[,] mazeusedsquares = new bool[Constants.LEVEL_X_SIZE, Constants.LEVEL_Y_SIZE];
                List<Coord> startingcoords = new List<Coord>();
                // Growth starts from (15, 15); each list entry is a live branch tip.
                startingcoords.Add(new Coord(15, 15));
                Square possibleMazeSquare1;

                // Each pass handles only the entries present when it starts, so tips appended
                // during a pass wait for the next one. A tip tries one random orthogonal step of
                // two squares. If either square is nil or taken by level gen, or the far square is
                // already carved, the tip is removed. Otherwise both squares are carved, the tip
                // moves to the far square, and two copies of it are appended, so the tip branches.
                // The loop must end because each success carves a square that was not carved
                // before.
                while (startingcoords.Count > 0)
                {
                    int counter = 0;
                    int count = startingcoords.Count;
                    while (counter != count)
                    {
                        Coord coord = startingcoords[counter];
                        Direction dir = Util.RandomNoDiagonalDirection(random);
                        Coord doubleAdjaacent = coord.GetCoordInDir(dir);
                        Coord quadAdjacent = doubleAdjaacent.GetCoordInDir(dir);

                        Square sq1 = level.GetSquareCreateIfNeeded(doubleAdjaacent);
                        possibleMazeSquare1 = level.GetSquareCreateIfNeeded(quadAdjacent);

                        if (possibleMazeSquare1.IsNil || IsUsedByLevelGen(possibleMazeSquare1.Coord.X, possibleMazeSquare1.Coord.Y)
                            || sq1.IsNil || IsUsedByLevelGen(sq1.Coord.X, sq1.Coord.Y) || mazeusedsquares[quadAdjacent.X, quadAdjacent.Y])
                        {
                            startingcoords.RemoveAt(counter);
                            // Removing an entry shifts the next one into this index, so counter
                            // stays put and the end of the pass moves down by one.
                            --count;
                            continue;
                        }
                        else
                        {
                            mazeusedsquares[quadAdjacent.X, quadAdjacent.Y] = true;
                            mazeusedsquares[doubleAdjaacent.X, doubleAdjaacent.Y] = true;
                            startingcoords[counter] = quadAdjacent;
                            startingcoords.Add(quadAdjacent);
                            startingcoords.Add(quadAdjacent);
                            ++counter;
                        }
                    }
                }

                // Every square not claimed by level gen becomes non-empty: carved squares become
                // room and the rest become wall, so the whole level is filled.
                for (int x = 0; x < Constants.LEVEL_X_SIZE; ++x)
                {
                    for (int y = 0; y < Constants.LEVEL_Y_SIZE; ++y)
                    {
                        if (IsUsedByLevelGen(x, y))
                        {
                            continue;
                        }
                        possibleMazeSquare1 = level.GetSquareCreateIfNeeded(x, y);
                        level.Squares.MakeNonEmpty(possibleMazeSquare1);
                        if (mazeusedsquares[x, y])
                        {

                            possibleMazeSquare1.MakeRoom();
                        }
                        else
                        {
                            possibleMazeSquare1.MakeWall();
                        }
                    }
                }
            }
            private void LoadMazeMap(Level level)
            {
                // A local Random is created and passed to the maze fill, separate from
                // Util.Random; the outer wall covering the whole level is drawn before the fill.
                Random random = new Random();
                // Make a wall
                RoomUtils.WallRect(level, new Coord(0, 0), Constants.LEVEL_X_SIZE, Constants.LEVEL_Y_SIZE, this);
                FillRestOfLevelWithMaze(level, random);
            }
            bool[,] isUsedByLevelGen = new bool[Constants.LEVEL_X_SIZE, Constants.LEVEL_Y_SIZE];
            public bool IsUsedByLevelGen(int x, int y)
            {
                if (x < 0 || x >= Constants.LEVEL_X_SIZE)
                {
                    return true;
                }
                if (y < 0 || y >= Constants.LEVEL_Y_SIZE)
                {
                    return true;
                }
                return isUsedByLevelGen[x, y];
            }
            public void MarkUsedByLevelGen(int x, int y)
            {
                isUsedByLevelGen[x, y] = true;
            }
        }

        /************************************************** Big Room  LEVEL **************************************************/
        public class BigRoomMapGenerator : BaseMapGenerator, RoomUtils.IGeneratorSquareInfo
        {
            /// <summary>
            /// No out-of-depth monster step, unlike the maze and cavern lists.
            /// </summary>
            public override List<LevelLoaderFuncDescription> BuildingBlocks
            {
                get
                {
                    return new List<LevelLoaderFuncDescription>()
                {        
                    new LevelLoaderFuncDescription(GeneratorUtils.SeedRandom, "Seeding"),
                    new LevelLoaderFuncDescription(LoadBigRoomMap, "Generating map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateNonAdjacentStairs, "Generating stairs"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateTiles, "Generating tiles"), 
                    new LevelLoaderFuncDescription(GeneratorUtils.BasicLevelTests, "Verifying map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadItems,"Loading items"),
                    new LevelLoaderFuncDescription(LoadMonsters,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps,"Loading traps"),
                    new LevelLoaderFuncDescription(GeneratorUtils.ExploreIfDebugging, "Exploring"),
                };
                }
            }
            private void LoadBigRoomMap(Level level)
            {
                // Walls the whole level and adds two single wall squares at (10, 10) and (15, 15).
                RoomUtils.WallRect(level, new Coord(0, 0), Constants.LEVEL_X_SIZE, Constants.LEVEL_Y_SIZE, this);

                Square sq1 = level.GetSquareCreateIfNeeded(10, 10);
                level.Squares.MakeNonEmpty(sq1);
                sq1.MakeWall();

                Square sq2 = level.GetSquareCreateIfNeeded(15, 15);
                level.Squares.MakeNonEmpty(sq2);
                sq2.MakeWall();
            }
            void LoadMonsters(Level level)
            {
                GeneratorUtils.LoadMonsters(level, null);
            }
            bool[,] isUsedByLevelGen = new bool[Constants.LEVEL_X_SIZE, Constants.LEVEL_Y_SIZE];
            public bool IsUsedByLevelGen(int x, int y)
            {
                if (x < 0 || x >= Constants.LEVEL_X_SIZE)
                {
                    return true;
                }
                if (y < 0 || y >= Constants.LEVEL_Y_SIZE)
                {
                    return true;
                }
                return isUsedByLevelGen[x, y];
            }
            public void MarkUsedByLevelGen(int x, int y)
            {
                isUsedByLevelGen[x, y] = true;
            }

        }

        /************************************************** Cavern LEVEL **************************************************/

        // Relatively simple cavern generator
        // First, create a couple of large rectangles that wrap around from wall to wall
        // Jitter those
        // Fin
        public class CavernMapGenerator2 : BaseMapGenerator
        {
            /// <summary>
            /// LoadCavernMap is protected, so SolsavexLairMapGenerator reuses it with its own step
            /// list.
            /// </summary>
            public override List<LevelLoaderFuncDescription> BuildingBlocks
            {
                get
                {
                    return new List<LevelLoaderFuncDescription>()
                {        
                    new LevelLoaderFuncDescription(GeneratorUtils.SeedRandom, "Seeding"),
                    new LevelLoaderFuncDescription(LoadCavernMap, "Generating map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateNonAdjacentStairs, "Generating stairs"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateTiles, "Generating tiles"),
                    new LevelLoaderFuncDescription(GeneratorUtils.BasicLevelTests, "Verifying map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadItems,"Loading items"),
                    new LevelLoaderFuncDescription(LoadMonsters,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadOutOfDepthMonster,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps,"Loading traps"),
                    new LevelLoaderFuncDescription(GeneratorUtils.ExploreIfDebugging, "Exploring"),
                };
                }
            }
            /// <summary>
            /// Carve mask for one LoadCavernMap run; it is allocated there, so RunCavern only works
            /// after that allocation.
            /// </summary>
            bool[,] cavern;

            /// <summary>
            /// Carves one winding band into cavern. For Left or Right the band runs along x and
            /// center is a y value; otherwise it runs along y and center is an x value. At each
            /// position it marks cavernWidth squares starting at center. Half the time it then
            /// shifts the width or the center by -2 to 2, clamps the width to its limits and the
            /// center to posMin through posMax, and keeps the band at least one square from the
            /// level edge.
            /// </summary>
            void RunCavern(Level level, int start, int end, Direction dir, int posStart, int posMin, int posMax, int maxWidth, int minWidth) 
            {
                bool fVert = (dir == Direction.Left || dir == Direction.Right);
                Util.Assert(start > 0 && start + 1 < (fVert ? level.SizeX : level.SizeY));
                Util.Assert(end > 0 && end + 1 < (fVert ? level.SizeX : level.SizeY));
                int center = posStart; // Pos is like X
                int cavernWidth = Util.RandomBetween(minWidth, maxWidth);
                int position = start; // position is like Y
                while (position <= end)
                {
                    for (int i = 0; i < cavernWidth; ++i)
                    {
                        Square sq;
                        if (fVert)
                        {
                            sq = level.GetSquareCreateIfNeeded(position, center + i);
                        }
                        else
                        {
                            sq = level.GetSquareCreateIfNeeded(center + i, position);
                        }
                        Util.Assert(!sq.IsNil);
                        cavern[sq.Coord.X, sq.Coord.Y] = true;
                    }
                    if (Util.PercentChance(50))
                    {
                        cavernWidth += Util.RandomBetween(-2, 2);
                    }
                    if (Util.PercentChance(50))
                    {
                        center += Util.RandomBetween(-2, 2);
                    }
                    if (cavernWidth > maxWidth)
                    {
                        cavernWidth = maxWidth;
                    }
                    else if (cavernWidth < minWidth)
                    {
                        cavernWidth = minWidth;
                    }
                    if (center > posMax)
                    {
                        center = posMax;
                    }
                    else if (center < posMin)
                    {
                        center = posMin;
                    }
                    // center is kept at 1 or more, and its far side stops one square short of the
                    // edge. For a level 40 wide with width 5, center is capped at 40 - 6 = 34, so
                    // the band ends at 38.
                    if (center < 1)
                    {
                        center = 1;
                    }
                    else if (center + cavernWidth + 1 > (fVert ? level.SizeY : level.SizeX))
                    {
                        center = (fVert ? level.SizeY : level.SizeX) - (cavernWidth + 1);
                    }

                    // Steps toward end from either side; every call in this file passes a start
                    // below its end.
                    position += start < end ? 1 : -1;
                }
            }

            /// <summary>
            /// Carves two bands along y, at 20 to 40 and 60 to 80 percent of the width with widths
            /// 3 to 5, and two bands along x at the same fractions of the height with widths 3 to
            /// 6, so the bands cross. For a level 40 wide, the first band starts at an x from 8 to
            /// 16. Carved squares become room, uncarved squares touching a carved one in any of
            /// eight directions become wall, and the rest stay empty.
            /// </summary>
            protected void LoadCavernMap(Level level)
            {
                cavern = new bool[level.SizeX, level.SizeY];
                RunCavern(level, 1, level.SizeY - 2, Direction.Up, Util.RandomBetween((int)(level.SizeX * .2), (int)(level.SizeX * .4)), 0, level.SizeX, 5, 3);
                RunCavern(level, 1, level.SizeY - 2, Direction.Up, Util.RandomBetween((int)(level.SizeX * .6), (int)(level.SizeX * .8)), 0, level.SizeX, 5, 3);
                RunCavern(level, 1, level.SizeX - 2, Direction.Left, Util.RandomBetween((int)(level.SizeY * .2), (int)(level.SizeY * .4)), 0, level.SizeY, 6, 3);
                RunCavern(level, 1, level.SizeX - 2, Direction.Left, Util.RandomBetween((int)(level.SizeY * .6), (int)(level.SizeY * .8)), 0, level.SizeY, 6, 3);

                for (int x = 0; x < level.SizeX; ++x)
                {
                    for (int y = 0; y < level.SizeY; y++)
                    {
                        if (cavern[x,y])
                        {
                            // room
                            Square sq = level.GetSquareCreateIfNeeded(x, y);
                            level.Squares.MakeNonEmpty(sq);
                            sq.MakeRoom();
                        }
                        else
                        {
                            // The neighbour test skips the square itself and coordinates outside
                            // the grid; one carved neighbour is enough to make the square a wall.
                            bool fNearRoom = false;
                            for (int dx = -1; dx <= 1; ++dx)
                            {
                                for (int dy = -1; dy <= 1; dy++)
                                {
                                    if (!(dx == 0 && dy == 0))
                                    {
                                        int testx = x + dx;
                                        if (testx >= 0 && testx <= level.SizeX - 1)
                                        {
                                            int testy = y + dy;
                                            if (testy >= 0 && testy <= level.SizeY - 1)
                                            {
                                                if (cavern[x + dx, y + dy])
                                                {
                                                    fNearRoom = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (fNearRoom)
                            {
                                Square sq = level.GetSquareCreateIfNeeded(x, y);
                                level.Squares.MakeNonEmpty(sq);
                                sq.MakeWall();
                            }
                        }
                        
                       
                    }
                }
            }
            private void LoadMonsters(Level level)
            {
                GeneratorUtils.LoadMonsters(level, null);
            }
        }

        /************************************************** Cavern LEVEL NORMAL **************************************************/

        // Simple procedure:
        // Seed a grid somewhere random
        // start creating cavernside squares adjacent to previous ones (anything goes, though no edge walls)
        // then fill in leftovers with walls (only those adjacent to a room square?)
        // don't actually know how well this will perform.  We'll find out! Progressive?
        public class CavernMapGenerator : BaseMapGenerator
        {
            /// <summary>
            /// The mines and rat cellar generators inherit LoadCavernMap from this class and supply
            /// their own step lists.
            /// </summary>
            public override List<LevelLoaderFuncDescription> BuildingBlocks
            {
                get
                {
                    return new List<LevelLoaderFuncDescription>()
                {        
                    new LevelLoaderFuncDescription(GeneratorUtils.SeedRandom, "Seeding"),
                    new LevelLoaderFuncDescription(LoadCavernMap, "Generating map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateNonAdjacentStairs, "Generating stairs"),
                    new LevelLoaderFuncDescription(GeneratorUtils.GenerateTiles, "Generating tiles"),
                    new LevelLoaderFuncDescription(GeneratorUtils.BasicLevelTests, "Verifying map"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadItems,"Loading items"),
                    new LevelLoaderFuncDescription(LoadMonsters,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadOutOfDepthMonster,"Loading monsters"),
                    new LevelLoaderFuncDescription(GeneratorUtils.LoadTraps,"Loading traps"),
                    new LevelLoaderFuncDescription(GeneratorUtils.ExploreIfDebugging, "Exploring"),
                };
                }
            }

            // Used for computation
            class LevelGenSquareInfo
            {
                /// <summary>
                /// IsNil is set only on the shared sentinel passed to Patterns for cells outside
                /// the grid; IsEdge marks the outermost row and column on each side.
                /// </summary>
                public bool IsCavern = false;
                public bool IsNil = false;
                public bool IsEdge = false;
            };

            /// <summary>
            /// One entry per square, refilled at the start of every LoadCavernMap run.
            /// </summary>
            LevelGenSquareInfo[,] GenInfo = new LevelGenSquareInfo[Constants.LEVEL_X_SIZE, Constants.LEVEL_Y_SIZE];

            /// <summary>
            /// Grows a cavern by stamping small random patterns until 15 percent of the level is
            /// cavern, then turns the result into room and wall squares.
            /// </summary>
            protected void LoadCavernMap(Level level)
            {
                // Initialize stuffs
                LevelGenSquareInfo nil = new LevelGenSquareInfo();
                nil.IsNil = true;
                for (int x = 0; x < Constants.LEVEL_X_SIZE; ++x)
                {
                    for (int y = 0; y < Constants.LEVEL_Y_SIZE; ++y)
                    {
                        GenInfo[x, y] = new LevelGenSquareInfo();
                        if ( x <= 0 || y <= 0 || x >= Constants.LEVEL_X_SIZE-1 || y >= Constants.LEVEL_Y_SIZE-1)
                        {
                            GenInfo[x, y].IsEdge = true;
                        }
                    }
                }

                // For a 40 by 40 level, growth stops once 240 of the 1,600 cells are cavern.
                int totalArea = Constants.LEVEL_X_SIZE * Constants.LEVEL_Y_SIZE;
                int numFilled = 0;
                // Start and test points use the range 1 to size minus 3, so a pattern origin is
                // never on the outer border.
                int startx = Util.RandomBetween(1, Constants.LEVEL_X_SIZE-3);
                int starty = Util.RandomBetween(1, Constants.LEVEL_Y_SIZE-3);

                // Start somewhere random
                GenInfo[startx, starty].IsCavern = true;
                numFilled += 1;

                // Can user options to change it 1/2/3/4


                while ((numFilled / (float)totalArea) < .15)
                { 
                    int testx = Util.RandomBetween(1, Constants.LEVEL_X_SIZE-3);
                    int testy = Util.RandomBetween(1, Constants.LEVEL_Y_SIZE-3);
                    // It'd be optimal to never reset already cavern squares but eh its fast
                    if (GenInfo[testx, testy].IsCavern)
                    {
                        continue;
                    }

                    int touchCount = 0;
                    // The switch handles values 0 to 4; any other value throws.
                    int pattern = Util.RandomBetween(0, 4);
                    bool[,] use;
                    switch (pattern)
                    {
                        case 0:
                            use = Patterns.Pattern_Cavern_Rnd1;
                            break;
                        case 1:
                            use = Patterns.Pattern_Cavern_Rnd2;
                            break;
                        case 2:
                            use = Patterns.Pattern_Cavern_Rnd3;
                            break;
                        case 3:
                            use = Patterns.Pattern_Cavern_Rnd4;
                            break;
                        case 4:
                            use = Patterns.Pattern_Cavern_Rnd5;
                            break;
                        default:
                            throw new Exception("Random fail");
                    }

                    Patterns.Options opts;
                    switch (Util.RandomBetween(0, 3))
                    {
                        case 0:
                            opts = Patterns.Options.Quad1Only;
                            break;
                        case 1:
                            opts = Patterns.Options.Quad2Only;
                            break;
                        case 2:
                            opts = Patterns.Options.Quad3Only;
                            break;
                        case 3:
                        default:
                            opts = Patterns.Options.Quad4Only;
                            break;
                    }

                    bool invalidPlacement = false;
                    int paddingCount = 0;
                    // Ensure that this pattern doesn't go onto the edge of the level
                    Patterns.FindInArray<LevelGenSquareInfo>(GenInfo, testx, testy, nil, use, opts,
                        delegate (LevelGenSquareInfo info, bool inPattern)
                    {
                        // A pattern square on the border or outside the grid rejects the spot.
                        // touchCount counts cavern cells inside the pattern, and paddingCount
                        // counts cavern cells anywhere the scan reaches, inside the pattern or
                        // not.
                        if (inPattern)
                        {
                            if (info.IsEdge || info.IsNil)
                            {
                                invalidPlacement = true;
                                return false;
                            }
                        }
                        if (info.IsCavern)
                        {
                            ++paddingCount;
                            if (inPattern)
                            {
                                ++touchCount;
                            }
                        }
                        return true;
                    });
                    
                    // A stamp is kept only if it touches 1 or 2 existing cavern cells inside the
                    // pattern and at most 3 cavern cells overall, so each stamp joins the cavern
                    // without covering much of it. For example, touching 2 with 4 nearby is
                    // rejected.
                    if (invalidPlacement || touchCount == 0 || touchCount > 2 || paddingCount > 3)
                    {
                        continue;
                    }

                    // easier to express with a lambda
                    // probably accompanied by a general type of loop, but less adaptable for re-merges?
                    Action<LevelGenSquareInfo> Fill = delegate(LevelGenSquareInfo info)
                    {
                        // Fill!
                        if (!info.IsCavern)
                        {
                            // Only newly filled cells count toward the 15 percent, so stamping
                            // over cells that are already cavern cannot end the loop early.
                            info.IsCavern = true;
                            numFilled += 1;
                        }
                    };
                    Patterns.PerformOnArray<LevelGenSquareInfo>(GenInfo, testx, testy, nil, use, opts, Fill);
                }


                // Fill in leftover squares - only if they border a room
                for (int x = 0; x < Constants.LEVEL_X_SIZE; ++x)
                {
                    for (int y = 0; y < Constants.LEVEL_Y_SIZE; y++)
                    {
                        if (!GenInfo[x,y].IsCavern)
                        {
                            bool isWall = false;
                            // A non-cavern cell becomes wall when Pattern_Range1 around it
                            // contains a cavern cell, and the callback stops the scan at the first
                            // one found. Other non-cavern cells stay empty.
                            Patterns.FindInArray<LevelGenSquareInfo>(GenInfo, x, y, nil, Patterns.Pattern_Range1,
                                Patterns.Options.Default, delegate(LevelGenSquareInfo info, bool inPattern)
                                {

                                    if (info.IsCavern)
                                    {
                                        if (inPattern)
                                        {
                                            isWall = true;
                                        }
                                    }
                                    return !isWall;
                                });

                            if(isWall)
                            {
                                Square sq = level.GetSquareCreateIfNeeded(x, y);
                                level.Squares.MakeNonEmpty(sq);
                                sq.MakeWall();
                            }
                        }
                        else
                        {
                            // Every cavern cell becomes a room square.
                            Square sq = level.GetSquareCreateIfNeeded(x, y);
                            level.Squares.MakeNonEmpty(sq);
                            sq.MakeRoom();
                        }
                    }
                }
            }
            private void LoadMonsters(Level level)
            {
                GeneratorUtils.LoadMonsters(level, null);
            }
        }
        #endregion
    }
}
