/*
 * Builds and stores the dungeon's level graph as a list of stair links, and records what the
 * player has learned about each level for the map screen. The constructor lays out the main
 * dungeon, its side branches and the final lair as paired downstairs and upstairs links.
 * GetAllLevels derives the set of levels from the links' FromLevel ends and sorts them for
 * display. Links are saved as text through Links2, each packed by LevelLink.Serialize, while the
 * Links and Map members write nothing. Per-level interests are keyed by the level id's string ID.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;
using System.IO;
using System.Linq;

namespace Dungeon
{
    [DataContract]
    public class WorldMap
    {
        List<LevelLink> _links;
        Dictionary<string, LevelMapInfo> _levelMapInfos;

        private List<LevelLink> Links
        {
            get
            {
                if (_links == null)
                {
                    _links = new List<LevelLink>();
                }

                return _links;
            }
        }

        /// <summary>
        /// The getter always returns null, so nothing is written; on load it still accepts a
        /// list-form Links, which Links2, read after it in name order, replaces when present.
        /// </summary>
        [DataMember(Name = "Links", EmitDefaultValue = false, IsRequired = false)]
        public List<LevelLink> SerializeLinks
        {
            get
            {
                return null;
            }
            set
            {
                _links = value;
            }
        }


        /// <summary>
        /// Text format: the first line is the link count, then one decimal packed value per line,
        /// so two links give three lines; int.Parse and ulong.Parse throw on missing or malformed
        /// lines.
        /// </summary>
        [DataMember(Name = "Links2")]
        public string SerializeLinks2
        {
            get
            {
                var writer = new StringWriter();

                writer.WriteLine(this.Links.Count);

                foreach (LevelLink ll in this.Links)
                {
                    writer.WriteLine(ll.Serialize());
                }

                return writer.ToString();
            }
            set
            {
                var reader = new StringReader(value);

                int count = int.Parse(reader.ReadLine());

                List<LevelLink> links = new List<LevelLink>(count);

                for (int i = 0; i < count; i++)
                {
                    links.Add(LevelLink.Deserialize(ulong.Parse(reader.ReadLine())));
                }

                this._links = links;
            }
        }


        /// <summary>
        /// Writes nothing, and any value read back is discarded.
        /// </summary>
        [DataMember(Name = "Map", IsRequired = false, EmitDefaultValue = false)]
        public Dictionary<string, LevelId> SerializeMap
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        Dictionary<string, LevelMapInfo> LevelMapInfos
        {
            get
            {
                if( _levelMapInfos == null)
                {
                    _levelMapInfos = new Dictionary<string,LevelMapInfo>();
                }

                return _levelMapInfos;
            }

        }

        /// <summary>
        /// The getter returns the raw field, so a map with no infos omits the member; if null is
        /// loaded, LevelMapInfos re-creates the dictionary on next use.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Name = "Infos")]
        public Dictionary<string, LevelMapInfo> SerialzedLevelMapInfos
        {
            get
            {
                return _levelMapInfos;
            }
            set
            {
                _levelMapInfos = value;
            }
        }


        /// <summary>
        /// Each generated level has a link leaving it (its upstairs, and for the first level the
        /// exit link), so taking FromLevel ends covers every level without duplicates after
        /// Distinct.
        /// </summary>
        public IEnumerable<LevelId> GetAllLevels()
        {
            return
                Links
                    .Select(a => a.FromLevel)
                    .Distinct()
                    .OrderBy(a => a, new LevelIdComparer());
        }


        class LevelIdComparer : IComparer<LevelId>
        {
            public int Compare(LevelId x, LevelId y)
            {
                // Sort key: main levels have Depth equal to BranchDepth and use Depth; a branch
                // level uses Depth - BranchDepth + 1, the depth just below its branch point, so a
                // mines level at Depth 9 with BranchDepth 3 gets 7.
                int xDepth = x.Depth == x.BranchDepth ? x.Depth : (x.Depth - x.BranchDepth) + 1 ;
                int yDepth = y.Depth == y.BranchDepth ? y.Depth : (y.Depth - y.BranchDepth) + 1;

                int depth = xDepth - yDepth;

                if(  depth != 0 ) return depth;

                if( x.Branch != y.Branch )
                {
                    // On equal keys the higher branch value sorts first, so mines levels with key
                    // 7 come before main depth 7; within one branch BranchDepth ascends.
                    return (int)y.Branch - (int)x.Branch;
                }

                return x.BranchDepth - y.BranchDepth;
            } 
        }

        public enum DungeonBranch
        {
            None,
            MainDungeon,
            RatCellar,
            GnomishMines,
            SlynsLair,
        }

        LevelId GenerateDungeonBranch(LevelId currentLevel, DungeonBranch branchType, int branchDepth)
        {
            // Main levels start numbering at 2 because the starting level is main BranchDepth 1;
            // every other branch starts at 1.
            int branchDepthForId = (branchType == DungeonBranch.MainDungeon) ? 2 : 1;
            
            for (int i = 0; i < branchDepth; i++)
            {
                // Each step goes one deeper than the level it hangs from, and every step adds a
                // downstairs link and a matching upstairs link.
                LevelId nextLevel = LevelId.GenerateNewLevelId(currentLevel.Depth + 1, branchType, branchDepthForId);

                Links.Add(new LevelLink()
                {
                    FromLevel = currentLevel,
                    ToLevel = nextLevel,
                    Type = LevelLink.ConnectionType.Downstairs
                });

                Links.Add(new LevelLink()
                {
                    FromLevel = nextLevel,
                    ToLevel = currentLevel,
                    Type = LevelLink.ConnectionType.Upstairs
                });

                // Unless branches are placed at the root, the main level at depth 6 gets a 5-level
                // mines branch and the one at depth 20 a 2-level rat cellar, both built
                // recursively into the same Links list.
                if (!GlobalSettings.DungeonBranchesAtRoot)
                {
                    if (nextLevel.Depth == 20 && branchType == DungeonBranch.MainDungeon)
                    {
                        GenerateDungeonBranch(nextLevel, DungeonBranch.RatCellar, 2);
                    }
                    if (nextLevel.Depth == 6 && branchType == DungeonBranch.MainDungeon)
                    {
                        GenerateDungeonBranch(nextLevel, DungeonBranch.GnomishMines, 5);
                    }
                }


                currentLevel = nextLevel;
                branchDepthForId++;
            }

            // Returns the deepest level generated, or the input level when branchDepth is 0.
            return currentLevel;
        }

        #region Static initializing code

        /// <summary>
        /// Deserialization skips this constructor, so a loaded map keeps its saved links instead of
        /// a fresh layout.
        /// </summary>
        public WorldMap()
        {
            var currentMainDepth = 1;

            LevelId initialLevel = LevelId.GenerateNewLevelId(currentMainDepth, DungeonBranch.MainDungeon, 1);

            // The starting level's upstairs leads to no level; its null ToLevel is packed as 0.
            Links.Add(new LevelLink()
            {
                Type = LevelLink.ConnectionType.Upstairs,
                FromLevel = initialLevel,
                ToLevel = null
            });

            // 28 main steps below depth 1 reach depth 29, and the one-level lair then sits at
            // depth 30.
            LevelId lastDungeonLevel = GenerateDungeonBranch(initialLevel, DungeonBranch.MainDungeon, 28);
            GenerateDungeonBranch(lastDungeonLevel, DungeonBranch.SlynsLair, 1);

            if (GlobalSettings.DungeonBranchesAtRoot)
            {
                GenerateDungeonBranch(initialLevel, DungeonBranch.RatCellar, 2);
            }
        }
        #endregion
        /// <summary>
        /// On a generated map this is the depth-1 starting level, the only level whose sort key is
        /// 1.
        /// </summary>
        public LevelId GetFirstLevel()
        {
            return GetAllLevels().First();
        }

        public IEnumerable<LevelLink> GetLinkedLevels(LevelId id)
        {
            // Returns both the downstairs and the upstairs links that leave the level.
            return Links.Where(link => LevelId.AreEqual(link.FromLevel, id));
        }

        [DataContract]
        public class LevelMapInfo
        {
            [DataMember(EmitDefaultValue = false)]
            public List<Interest> Interests;

            [DataMember(EmitDefaultValue = false)]
            public string UserString;
        }

        public enum Interest
        {
            None,
            Shop,
            Orb,
            Fountain
        }

        /// <summary>
        /// Ensures the level has an entry with a non-null Interests list; calling it again leaves
        /// an existing entry unchanged.
        /// </summary>
        public void RecordKnown(Level level)
        {
            LevelMapInfo valueOut;
            if (!LevelMapInfos.TryGetValue(level.ID.ID, out valueOut))
            {
                valueOut = new LevelMapInfo();
                LevelMapInfos.Add(level.ID.ID, valueOut);
            }

            if (valueOut.Interests == null)
            {
                valueOut.Interests = new List<Interest>();
            }
        }

        public void RecordInterest(Level level, Interest interest)
        {
            RecordKnown(level);

            // Duplicates are kept, so an interest recorded twice is listed twice.
            LevelMapInfos[level.ID.ID].Interests.Add(interest);
        }

        public void RemoveInterest(Level level, Interest interest)
        {
            // Throws KeyNotFoundException for a level never recorded; List.Remove drops only the
            // first matching interest.
            LevelMapInfos[level.ID.ID].Interests.Remove(interest);
        }

        /// <summary>
        /// Lists only levels the player knows, in GetAllLevels order, and indents every level
        /// outside the main dungeon.
        /// </summary>
        public List<LevelMapVM> GetMapVM()
        {
            List<LevelMapVM> toReturn = new List<LevelMapVM>();

            foreach (var id in GetAllLevels())
            {
                if (LevelMapInfos.ContainsKey(id.ID))
                {
                    var info = LevelMapInfos[id.ID];
                    LevelMapVM vm = new LevelMapVM();
                    vm.Name = id.ToString();
                    vm.Interests = new List<ETile>();
                    vm.Indent = id.Branch != DungeonBranch.MainDungeon; 

                    foreach (var inter in info.Interests)
                    {
                        vm.Interests.Add(LevelMapVM.InterestToTile(inter));
                    }

                    toReturn.Add(vm);
                }
            }
            
            return toReturn;
        }
    }

    
}
