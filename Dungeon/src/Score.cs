/*
 * Holds one finished game's record, serialized as a data contract, and turns it into display text
 * and a sort order. Ranking puts higher Points first and breaks ties by earlier Date. Position is
 * not serialized and is filled in by whichever list holds the score. SS is a checksum over Points,
 * Turns and both level fields, so it stays valid only if EnsureSS runs after those fields last
 * change.
 */
namespace Dungeon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Dungeon.Buffs;
    using Dungeon.Platform;

    using System.Runtime.Serialization;

    [DataContract]
    public class Score : IComparable<Score>
    {
        public int Position { get; set; }
        
        [DataMember]
        public int SS { get; set; }

        /// <summary>
        /// Members with EmitDefaultValue false are left out of serialized output when they hold
        /// their default, such as null, zero or false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Class { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Points { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime Date { get; set; }

        [DataMember]
        public int Level { get; set; }

        [DataMember]
        public int MaxLevel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string KilledBy { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public GameEndReason Reason { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Version { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PlatformId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Turns { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int KillCount { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Achievements1 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Achievements2 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MonsterDescription { get; set; }


        [DataMember(EmitDefaultValue = false)]
        public string PlayerStatus { get; set; }
		
        [DataMember(EmitDefaultValue = false)]
        public bool NoBookworm { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Illiterate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool NoPointing { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Thirsty { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool NotSoFast { get; set; }

        /// <summary>
        /// Appends the earned conduct tags, e.g. NoBookworm and Thirsty with MaxLevel 10 give " [No
        /// Bookworm] [Thirsty]"; it yields an empty string when no conduct is set or MaxLevel is
        /// below 8.
        /// </summary>
        private string ConductsString
        {
            get
            {
                var list = new List<string>();
                if (this.NoBookworm) list.Add("[No Bookworm]");
                if (this.Illiterate) list.Add("[Illiterate]");
                if (this.NoPointing) list.Add("[No Pointing]");
                if (this.Thirsty) list.Add("[Thirsty]");
                if (this.NotSoFast) list.Add("[Not so fast]");

                return (list.Count == 0 || this.MaxLevel < 8) ? "" : " " + string.Join(" ", list);
            }
        }

        public string DeathString
        {
            get
            {
                // Level 5 with MaxLevel 7 reads "5 [Max 7]"; when the two match, only the number
                // is shown.
                var level = (this.Level == this.MaxLevel) ? this.Level.ToString() : string.Format("{0} [Max {1}]", this.Level, this.MaxLevel);
                if (this.Reason == GameEndReason.Died)
                {
                    return string.Format(" died in the dungeon on level {0}. Killed by {1}{2}{3}", level, this.KilledBy, this.PlayerStatus, this.ConductsString);
                }

                if (this.Reason == GameEndReason.Quit)
                {
                    return string.Format(" quit the dungeon on level {0}{1}", level, this.PlayerStatus);
                }

                // An escape reports only the deepest level reached, and PlayerStatus is not
                // included.
                if (this.Reason == GameEndReason.Escape)
                {
                    return string.Format(" successfully escaped the dungeon! [Max {0}]{1}", this.MaxLevel, this.ConductsString);
                }

                // Any other end reason makes this getter throw.
                throw new Exception("Unknown Reason");
            }
        }
    
        public bool FuzzyIsLastScore
        {
            get { return false; }
        }

        int IComparable<Score>.CompareTo(Score other)
        {
            if (other.Points != Points)
            {
                // A positive result when other has more points sorts this score after it, so lists
                // run from highest to lowest.
                return other.Points - Points;
            }

            return Date.CompareTo(other.Date);
        }

        /// <summary>
        /// E.g. Points 500, Turns 100, MaxLevel 7 and Level 5 give 500 + 200 + 7 + 5 = 712.
        /// </summary>
        private int CalculateSS()
        {
            return this.Points + (this.Turns * 2) + this.MaxLevel + this.Level;
        }

        public void EnsureSS()
        {
            this.SS = this.CalculateSS();
        }

        public bool IsValidSS
        {
            get
            {
                return this.SS == this.CalculateSS();
            }
        }

    }
}
