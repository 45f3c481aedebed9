/*
 * Tracks a monster's current and maximum hit points and raises PropertyChanged when either changes
 * through its property setters. The owner is set once, from the constructor or, after
 * data-contract deserialization, from PostSerializeFixUp, and that assignment subscribes
 * OnTurnDone and OnGainLevel to the owner's events. TakeDamage, GainHealth and IncreaseMax change
 * the values for other code, and TakeDamage checks for death before it reports the damage to the
 * monster's level.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Dungeon
{
    [DataContract(Name = "Health")]
    public class Health : INotifyPropertyChanged 
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public int Current {
            get { return _current; }
            private set {
                if (_current == value) return;
                _current = value;
                NotifyPropertyChanged("Current");
            }
        }

        /// <summary>
        /// Data-contract view of the current value; it writes the field directly, so loading a save
        /// raises no PropertyChanged.
        /// </summary>
        [DataMember(Name = "Current")] 
        public int SerializeCurrent
		{ 
			get { return this._current; }
            set { this._current = value; }
		}

        [DataMember(Name = "Max")]
        public int SerializeMax
        {
            get { return this._max; }
            set { this._max = value; }
        }

        public int Max {
            get { return _max; }
            private set {
                if (_max == value) return;
                _max = value;
                NotifyPropertyChanged("Max");
            }
        }

        [DataMember(Name = "TurnsUntilHealthGain")]
        public int SerializeTurnsUntilHealthGain {
            get { return this.TurnsUntilHealthGain;}
            set { this.TurnsUntilHealthGain = value;}
        }

        private int _current;
        private int _max;
        private int TurnsUntilHealthGain;

        private Monster _monster;
       
        /// <summary>
        /// The assertions let the owner be set only once and never to null, so the handlers are
        /// attached exactly once. The field is not a data member, so PostSerializeFixUp must run on
        /// a loaded Health before anything uses Monster.
        /// </summary>
        private Monster Monster
        {
            get { return _monster; }
            set
            {
                Util.Assert(_monster == null);
                Util.Assert(value != null);
				_monster = value;
                // Attach monster event handlers that must be serialized at serialization time
                _monster.TurnDone += OnTurnDone;
                _monster.GainedLevel += OnGainLevel;
            }
        }

		public Health(Monster monster)
        {
            if (monster == null) {
                throw new ArgumentOutOfRangeException("monster");
            }
			Monster = monster;
		}

        // Fixup the parent reference after deserialization
        public void PostSerializeFixUp(Monster monster)
		{
			if (monster == null) {
                throw new ArgumentOutOfRangeException("monster");
            }
			this.Monster = monster;
		}

        public void Init(int health)
        {
            Current = Max = health;
        }

        public void OnTurnDone() 
        {
            if (!Monster.CanRegenHealth) 
                return;
            int heal;
            // The counter is compared before it is decremented, so after a reset to N the next
            // gain comes N + 1 turns later. Example: level 1 gives 42 / 3 + 1 = 15, so a gain
            // every 16 turns; level 10 gives 42 / 12 + 1 = 4, so every 5 turns.
            if(TurnsUntilHealthGain-- == 0) {
                TurnsUntilHealthGain = 42 / (Monster.ExperienceLevel + 2) + 1;
                heal = 1;
                // The cap is ExperienceLevel - 9, so at level 5 it is -4 and the next line raises
                // the heal back to 1.
                if (Monster.Attributes.Constitution.Current > 12) {
                    heal = Math.Min(Util.DX(Monster.Attributes.Constitution.Current), Monster.ExperienceLevel - 9);
                }
                heal = Math.Max(heal, 1);
                // A player at Stressed encumbrance or worse still has the counter reset but gains
                // nothing.
                if (Monster.IsPlayer && ((Player)Monster).Encumbrance.Current >= Monsters.Encumbrance.State.Stressed) {
                    heal = 0;
                }
                // InteruptLongRest fires when this heal changes whether health is full, here when
                // it reaches Max.
                bool wasFull = (Current == Max);
                Current = Math.Min(Current + heal, Max);
                if (wasFull != (Current == Max)) {
                    Monster.InteruptLongRest();
                }
            }
        }

        /// <summary>Checks current health. Kills monster if current health is less than one.</summary>
        public virtual void CheckHealth(String deathdesc, Monster causedBy)
        {
            if (Current < 1) {
                Monster.Kill(deathdesc, causedBy);
            }
        }

        /// <summary>Reduces monster current health.</summary>
        public void TakeDamage(int damage, String deathDesc, Monster source)
        {
            Current -= damage;
            CheckHealth(deathDesc, source);
            Monster.Level.TakeDamage(Monster.Coord, damage);
        }

        /// <summary>Increases monster current health.</summary>
        public void GainHealth(int heal)
        {
            Util.Assert(heal >= 0);
            Current += heal;
            Current = Math.Min(Current, Max);
            Monster.Level.Heal(Monster.Coord, heal);
        }

        public void IncreaseMax(int i)
        {
            // Max never drops below 1, and Current is clamped to it. Example: Max 10, Current 8
            // and i = -12 give Max 1 and Current 1.
            if ((i + Max) <= 0) {
                Max = 1;
            } else {
                Max += i;
            }
            if (Current > Max) {
                Current = Max;
            }
        }

        public void OnGainLevel()
        {
            // For players, the Constitution bonus runs from -2 (3 or less) to +4 (above 18), then
            // 2 is taken off, HealthGainForLevel is added at any level but 1, and the result is at
            // least 1. Example: Constitution 16 gives 1 - 2 = -1 before the level gain. Other
            // monsters get Util.D4 at level 0 and Util.D9 otherwise.
            int hp = 0;
            if (Monster.IsPlayer) {
                if (Monster.Attributes.Constitution.Current <= 3) {
                    hp -= 2;
                } else if (Monster.Attributes.Constitution.Current <= 6) {
                    hp -= 1;
                } else if (Monster.Attributes.Constitution.Current <= 14) {
                    hp += 0;
                } else if (Monster.Attributes.Constitution.Current <= 16) {
                    hp += 1;
                } else if (Monster.Attributes.Constitution.Current <= 17) {
                    hp += 2;
                } else if (Monster.Attributes.Constitution.Current <= 18) {
                    hp += 3;
                } else {
                    hp += 4;
                }
                hp -= 2;
                if (Monster.ExperienceLevel != 1) {
                    hp += Monster.HealthGainForLevel(Monster.ExperienceLevel);
                }
                if (hp <= 0){
                    hp = 1;
                }
            } else {
                if (Monster.ExperienceLevel == 0){
                    hp = Util.D4();
                } else {
                    hp = Util.D9();
                }
            }
            // Both rise by the same amount, so the gap below Max is kept.
            Max += hp;
            Current += hp;
        }
    }
}
