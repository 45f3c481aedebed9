/*
 * Tracks how many monsters the player has killed. Ordinary kills are counted in an int array whose
 * slots line up with Constants.Monsters.MonsterChanceTable. Each named monster is kept as its own
 * KillInfo entry with Number 1. Every recorded kill raises a running total, completes achievements
 * at exactly 10, 100 and 1000 kills and for killing the shopkeeper, and is passed on to the
 * platform's kill logger. GetAllKillInfos merges both stores into one list for display.
 */
using System.Linq;

namespace Dungeon
{
    public class KillInfo
    {
        public ETile Tile { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            // For example, Number 3 with Name "bat" gives "3 x bat".
            return string.Format("{0} x {1}", Number, Name);
        }
    }

    [System.Runtime.Serialization.DataContract]
    public class KillLog
    {
        int[] _kills;
        int _totalkills;
        System.Collections.Generic.List<KillInfo> _extraInfos;

        [System.Runtime.Serialization.DataMember]
        public int[] Kills 
        { 
            get
            {
                return _kills;
            }
            set
            {
                // A saved array shorter than the current monster table is copied into a
                // zero-filled array of full length. For example, 3 saved counts against a table of
                // 5 give the 3 counts followed by two zeros, so indexing by table position stays
                // in range.
                if (value.Length < Constants.Monsters.MonsterChanceTable.Count)
                {
                    var newKills = new int[Constants.Monsters.MonsterChanceTable.Count];
                    value.CopyTo(newKills, 0);
                    _kills = newKills;
                }
                else
                {
                    _kills = value;
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        public int Totalkills 
        {
            get { return _totalkills; }
            set { _totalkills = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public System.Collections.Generic.List<KillInfo> ExtraInfos
        {
            get 
            {
                // Created on first read, so a log whose list was never set still returns an empty
                // list instead of null.
                if (_extraInfos == null)
                {
                    _extraInfos = new System.Collections.Generic.List<KillInfo>();
                }
                return _extraInfos;
            }
            set
            {
                _extraInfos = value;
            }
        }

        public System.Collections.Generic.IEnumerable<KillInfo> GetAllKillInfos()
        {
            // Named-monster entries come first, followed by one entry per table slot with a
            // nonzero count. For example, Kills of [0,2,0] adds a single entry for the table's
            // second monster with Number 2.
            return ExtraInfos.Concat(Kills.Select((nKills, index) => new KillInfo {Tile=Constants.Monsters.MonsterChanceTable[index].Tile, Name=Constants.Monsters.MonsterChanceTable[index].Name, Number=nKills}).Where(killinfo=>killinfo.Number!=0));
        }

        public KillLog()
        {
            // The array is sized to the monster table so that slot i counts kills of table entry
            // i.
            _kills = new int[Constants.Monsters.MonsterChanceTable.Count];
        }

        public void RecordKill(Monster monster)
        {
            // The player's own death is never counted.
            if (monster.IsPlayer)
            {
                return;
            }

            if (monster.NamedMobInfo != null)
            {
                // A named monster gets its own entry instead of a table slot; killing the same
                // name twice adds two entries.
                ExtraInfos.Add(new KillInfo { Name = monster.NamedMobInfo.Name, Tile = monster.Info.Tile, Number = 1 });
            }
            else
            {
                var index = Constants.Monsters.MonsterChanceTable.IndexOf(monster.Info);
                _kills[index]++;
            }

            // Named and unnamed kills both count toward the total.
            _totalkills++;
            // Equality checks complete each achievement once, when the total steps through that
            // exact value.
            if (_totalkills == 10)
            {
                Dungeon.Achievements.KillTen.Complete();
            }
            if (_totalkills == 100)
            {
                Dungeon.Achievements.KillOneHundred.Complete();
            }
            if (_totalkills == 1000)
            {
                Dungeon.Achievements.KillOneThousand.Complete();
            }
            // This checks the monster's Info, so it holds for a named monster as well.
            if (monster.Info == Constants.Monsters.ShopKeeper)
            {
                Dungeon.Achievements.BruteForceTheif.Complete();
            }

            Dungeon.Platform.Platform.Instance.LogKill(monster);
        }
    }
}
