/*
 * Holds a monster's power pool (current and maximum), regenerating it on a countdown run by the
 * monster's TurnDone event and raising it on GainedLevel. The monster must be attached once, by
 * the constructor or, after loading, by PostSerializeFixUp. Serialize* properties bypass change
 * notification, and Init sets both values at once.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Dungeon
{
	[DataContract]
	public class Power : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		int _current;

		public int Current 
		{
			get
			{
				return _current;
			}

			// Assigning the same value raises no notification.
			private set
			{
				if (_current == value)
				{
					return;
				}

				_current = value;
				this.NotifyPropertyChanged("Current");
			}
		}

		[DataMember(EmitDefaultValue=false, Name="Cur")]
		public int SerializeCurrent
		{
			get
			{
				return _current;
			}
			set
			{
				_current = value;
			}
		}

		int _max;

		public int Max 
		{ 
			get
			{
				return _max;
			}

			private set
			{
				if (_max == value)
				{
					return;
				}

				_max = value;
				this.NotifyPropertyChanged("Max");
			}
		}

		[DataMember(EmitDefaultValue = false, Name = "Max")]
		public int SerializeMax
		{
			get
			{
				return _max;
			}
			set
			{
				_max = value;
			}
		}

		// track how long it is until the power recovers
		[DataMember(EmitDefaultValue=false, Name="TTP")]
		public int SerializeTurnsUntilPowerGain
		{
			get
			{
				return TurnsUntilPowerGain;
			} 
			set
			{
				TurnsUntilPowerGain = value;
			}
		}

		/// <summary>
		/// Starts at 0, so the first finished turn regenerates.
		/// </summary>
		int TurnsUntilPowerGain;

		Monster _monster;

		Monster Monster
		{
			get
			{
				return _monster;
			}
			set
			{
				Util.Assert(value != null);
				Util.Assert(_monster == null);
				
				_monster = value;
				_monster.TurnDone += this.OnTurnDone;
				_monster.GainedLevel += this.OnGainLevel;
			}
		}

		public Power(Monster monster)
		{
			if (monster == null)
			{
				throw new ArgumentNullException("monster");
			}

			this.Monster = monster;
		}

		public void PostSerializeFixUp(Monster monster)
		{
			if (monster == null)
			{
				throw new ArgumentNullException("monster");
			}

			this.Monster = monster;
		}

		public void Init(int power)
		{
			this.Current = this.Max = power;
		}

		public void OnTurnDone()
		{
			// Post-decrement compares before counting down, so a reset value R brings the next
			// regen R+1 turns later. For example, level 8 with multiplier 6 gives (38-8)*6/6 = 30.
			if (TurnsUntilPowerGain-- == 0)
			{
				TurnsUntilPowerGain = (38 - Monster.ExperienceLevel) * Monster.TurnsTillPowerRegenMultiplier / 6;

				// Wisdom 12 and Intelligence 18 give 30/15 + 1 = 3 as the argument to Util.DX.
				int gain = Util.DX((this.Monster.Attributes.Wisdom.Current + this.Monster.Attributes.Intelligence.Current) / 15 + 1);

				// being encumbered prevents natural power regeneration
				if (Monster.IsPlayer && ((Player)Monster).Encumbrance.Current >= Monsters.Encumbrance.State.Stressed)
				{
					gain = 0;
				}

				// Regeneration never pushes Current above Max.
				this.Current = Math.Min(this.Current + gain, this.Max);
			}
		}

		public void UseEnergy(int energy)
		{
			// Subtracts directly, and the bounds are applied only by GainEnergy.
			this.Current -= energy;
		}

		public void GainEnergy(int energy)
		{
			// Clamps the result to 0..Max: with Current 8 and Max 10, gaining 5 gives 10. Each
			// step may raise its own notification.
			this.Current += energy;
			this.Current = Math.Min(this.Current, this.Max);
			this.Current = Math.Max(this.Current, 0);
		}

		public void IncreaseMax(int i)
		{
			this.Max += i;
			// Max is floored at 0, and Current is left as it is.
			this.Max = Math.Max(0, this.Max);
		}

		// on level gain, increase both max and current power by the gain.
		public void OnGainLevel()
		{
			// Non-players gain 2. Because Max and Current rise together, the gap between them
			// stays the same.
			int gain = 2;

			// players gain by their own formula, others gain a fixed amount
			if (Monster.IsPlayer)
			{
				gain = Monster.PowerGainForLevel();
			}

			this.Max += gain;
			this.Current += gain;
		}
	}
}
