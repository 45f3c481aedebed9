/*
 * Identifies a dungeon level by its branch, its overall depth and its depth within that branch. It
 * converts that identity to and from data-contract members, a packed integer, a string ID and
 * display names. It also chooses the map generator for the level. Construction goes only through
 * GenerateNewLevelId, Deserialize or the shared Empty instance, because the constructor is
 * private. Equality uses Depth and Branch, while the hash uses the string ID, which is built from
 * Branch and BranchDepth.
 */
using System;
using System.Runtime.Serialization;
using Dungeon.MapGenerators;

namespace Dungeon
{
    [DataContract]
    public class LevelId : IID
    {        
        public WorldMap.DungeonBranch Branch { get; private set; }

        /// <summary>
        /// Branch has a private setter, so the serializer reads and writes it through this public
        /// wrapper under the short key "B"; the two wrappers below do the same for the depths.
        /// </summary>
        [DataMember(Name = "B")]
        public WorldMap.DungeonBranch SerializeBranch
        {
            get { return Branch; }
            set { Branch = value; }
        }
        
        public int Depth { get; private set; }

        [DataMember(Name = "Depth")]
        public int SerializeDepth
        {
            get { return Depth; }
            set { Depth = value; }
        }

        public int BranchDepth { get; private set; }

        [DataMember(Name = "BranchDepth")]
        public int SerializeBranchDepth
        {
            get { return BranchDepth; }
            set { BranchDepth = value; }
        }
        
        /// <summary>
        /// Packs Depth into bits 16 and up, Branch into bits 8-15 and BranchDepth into bits 0-7.
        /// For example Depth 3, Branch value 2 and BranchDepth 1 give 3&lt;&lt;16 | 2&lt;&lt;8 | 1
        /// = 197121. XOR acts as OR only while each of the lower two fields is between 0 and 255.
        /// </summary>
        public int Serialize()
        {
            int serialized = Depth;
            serialized <<= 8;
            serialized ^= (int)Branch;
            serialized <<= 8;
            serialized ^= BranchDepth;
            return serialized;
        }

        /// <summary>
        /// Reverses Serialize by masking one byte per field, so Depth is also cut to 8 bits; a
        /// depth above 255 does not come back unchanged.
        /// </summary>
        public static LevelId Deserialize(int val)
        {
            int branchDepth = val & 0xff;
            val >>= 8;
            WorldMap.DungeonBranch branch = (WorldMap.DungeonBranch)(val & 0xff);
            val >>= 8;
            int depth = val & 0xff;


            return new LevelId(depth, branch, branchDepth);
        }

        public Level.BaseMapGenerator CreateMapGenerator()
        {
            // The global overrides are checked before the branch, and the cavern setting wins when
            // both are set.
            if (GlobalSettings.AllMapsCavern)
            {
                return new Level.CavernMapGenerator();
            }
            if (GlobalSettings.AllMapsMaze)
            {
                return new Level.MazeMapGenerator();
            }

            switch (Branch)
            {
                case WorldMap.DungeonBranch.RatCellar:
                    return new Level.RatCellarMapGenerator(BranchDepth);
                case WorldMap.DungeonBranch.GnomishMines:
                    return new Level.GnomishMinesMapGenerator(BranchDepth);
                case WorldMap.DungeonBranch.SlynsLair:
                    return new Level.SolsavexLairMapGenerator();
                // The default case also covers DungeonBranch.None. Levels from depth 11 down have
                // a 10% chance of a maze; every other level gets the normal layout.
                case WorldMap.DungeonBranch.MainDungeon:
                default:
                    // Maze on deeper levels
                    if (Depth > 10 && Util.PercentChance(10))
                    {
                        return new Level.MazeMapGenerator();
                    }

                    return new Level.NormalMapGenerator();
            }
        }
        
        /// <summary>
        /// Gives the branch enum name followed by the branch depth, for example "GnomishMines3".
        /// </summary>
        public string ID { get { return GetInternalID(Depth, Branch, BranchDepth); } }

        private static string GetInternalID(int depth, WorldMap.DungeonBranch branch, int branchDepth)
        {
            return string.Format("{0}{1}", branch, branchDepth);
        }

        public static LevelId GenerateNewLevelId(int depth, WorldMap.DungeonBranch branch, int branchDepth)
        {
            return new LevelId(depth, branch, branchDepth);
        }

        private LevelId(int depth, WorldMap.DungeonBranch branch, int branchDepth)
        {
            Depth = depth;
            Branch = branch;
            BranchDepth = branchDepth;
        }

        /// <summary>
        /// Only Depth and Branch decide equality; a differing BranchDepth trips the assert instead
        /// of making the result false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is LevelId))
                return false;

            var levelId = (LevelId)obj;
            
            var fRet = levelId.Depth == Depth && levelId.Branch == Branch;
            if (fRet)
                Util.Assert(levelId.BranchDepth == BranchDepth);
            return fRet;
        }

        /// <summary>
        /// Null-safe wrapper: two nulls count as equal, and a null never equals a non-null id.
        /// </summary>
        public static bool AreEqual(LevelId id1, LevelId id2)
        {
            if (id1 == null)
                return (id2 == null);

            return id1.Equals(id2);

        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public override string ToString()
        {
            // Gnomish mines depth 5 and rat cellar depth 2 get special names. DungeonBranch.None
            // throws, so calling ToString on Empty throws InvalidOperationException.
            switch (Branch)
            {      
                case WorldMap.DungeonBranch.GnomishMines:
                    if (BranchDepth == 5)
                        return string.Format("Dragon's Lair");
                    return string.Format("Gnomish mines: {0}", BranchDepth);                    
                case WorldMap.DungeonBranch.MainDungeon:
                    return string.Format("Dungeon of Solsavex: {0}", BranchDepth);
                case WorldMap.DungeonBranch.RatCellar:
                    if (BranchDepth == 2)
                        return string.Format("Rat King Level", BranchDepth);
                    return string.Format("Rat Cellar: {0}", BranchDepth);
                case WorldMap.DungeonBranch.SlynsLair:
                    return "Solsavex's Lair";
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Abbreviated form that follows the same branch cases and special depths as ToString, and
        /// also throws for None.
        /// </summary>
        public string ShortName
        {
            get
            {
                switch (Branch)
                {
                    
                    case WorldMap.DungeonBranch.GnomishMines:
                        if (BranchDepth == 5)
                            return "DL";
                        return string.Format("G{0}", BranchDepth);
                    case WorldMap.DungeonBranch.MainDungeon:
                        return string.Format("D{0}", BranchDepth);
                    case WorldMap.DungeonBranch.RatCellar:
                        if (BranchDepth == 2)
                            return string.Format("RK");
                        return string.Format("R{0}", BranchDepth);
                    case WorldMap.DungeonBranch.SlynsLair:
                        return "SL";
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// The result is positive when the other id is deeper, so sorting puts deeper levels first.
        /// For example this depth 2 against other depth 5 returns 3, placing this after the other.
        /// Ties on depth order by descending branch enum value. A non-LevelId argument fails the
        /// cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = (LevelId)obj;

            // First order by depth
            if (other.Depth != Depth)
                return other.Depth - Depth;            

            if (other.Branch != Branch)
                // Order by branch (enum val)
                return (int)other.Branch - (int)Branch;

            Util.Assert(other.BranchDepth == BranchDepth);
            return 0;
        }

        public bool IsEmpty
        {
            get { return Branch == WorldMap.DungeonBranch.None; }
        }

        private static LevelId _empty;
        /// <summary>
        /// Creates the None-branch sentinel on first access and returns that same instance
        /// afterwards; IsEmpty recognises it, and any other id built with Branch None, by its
        /// branch.
        /// </summary>
        public static LevelId Empty
        {
            get
            {
                if (_empty == null)
                    _empty = new LevelId(0, WorldMap.DungeonBranch.None, 0);
                return _empty;
            }
        }
    }
}
