/*
 * Holds a monster's six stats, rolls their starting values and runs the periodic exercise check.
 * Assigning the owning monster subscribes OnTurnDone to its TurnDone event; after 600 turns, and
 * then every 800 to 1000 turns, each stat turns its exercise tally into a gain or loss. The
 * monster link is not serialized, so PostSerializeFixUp must be called after loading to restore it
 * and the turn subscription. The random increase and restore helpers start at a random stat and
 * walk the others in order until one succeeds.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
namespace Dungeon
{
	[DataContract]
	public class Attributes
	{
		/// <summary>
		/// Passed to every stat as its BaseMax, and also the limit for rolled starting values.
		/// </summary>
		public const int AttributeMax = 18;
		public const int DefaultEnemyStat = 15;
		private Monster _monster;
		/// <summary>
		/// Turns left until the next exercise check; serialized as TTC.
		/// </summary>
		private int TurnsUntilAttributeCheck = 600;
		public Strength Strength
		{
			get;
			private set;
		}
		[DataMember(Name = "St")]
		public Strength SerializeStrength
		{
			get
			{
				return this.Strength;
			}
			set
			{
				this.Strength = value;
			}
		}
		public Dexterity Dexterity
		{
			get;
			private set;
		}
		[DataMember(Name = "Dx")]
		public Dexterity SerializeDexterity
		{
			get
			{
				return this.Dexterity;
			}
			set
			{
				this.Dexterity = value;
			}
		}
		public Constitution Constitution
		{
			get;
			private set;
		}
		[DataMember(Name = "Cn")]
		public Constitution SerializeConstitution
		{
			get
			{
				return this.Constitution;
			}
			set
			{
				this.Constitution = value;
			}
		}
		public Intelligence Intelligence
		{
			get;
			private set;
		}
		[DataMember(Name = "In")]
		public Intelligence SerializeIntelligence
		{
			get
			{
				return this.Intelligence;
			}
			set
			{
				this.Intelligence = value;
			}
		}
		public Wisdom Wisdom
		{
			get;
			private set;
		}
		[DataMember(Name = "Wi")]
		public Wisdom SerializeWisdom
		{
			get
			{
				return this.Wisdom;
			}
			set
			{
				this.Wisdom = value;
			}
		}
		public Charisma Charisma
		{
			get;
			private set;
		}
		[DataMember(Name = "Ch")]
		public Charisma SerializeCharisma
		{
			get
			{
				return this.Charisma;
			}
			set
			{
				this.Charisma = value;
			}
		}
		/// <summary>
		/// The default bases total 90, more than the 75-point budget in Init, so no points are
		/// spread and every stat starts at 15, which is what IsDefaultEnemyValues checks.
		/// </summary>
		public Attributes(Monster monster)
		{
			this.Init(monster, new int[]
			{
				15,
				15,
				15,
				15,
				15,
				15
			}, new int[]
			{
				20,
				20,
				20,
				20,
				20,
				0
			});
		}
		/// <summary>
		/// Compares Current, so a bonus or a force makes this false even when the bases are
		/// untouched.
		/// </summary>
		public bool IsDefaultEnemyValues()
		{
			return this.Strength.Current == DefaultEnemyStat && this.Dexterity.Current == DefaultEnemyStat && this.Charisma.Current == DefaultEnemyStat && this.Constitution.Current == DefaultEnemyStat && this.Wisdom.Current == DefaultEnemyStat && this.Intelligence.Current == DefaultEnemyStat;
		}
		/// <summary>
		/// Both arrays are indexed Str, Int, Wis, Dex, Con, Cha, as the constructor calls at the
		/// end show, which differs from GetAttribute's order. The weights must sum to 100 so a roll
		/// of 0 to 99 always lands within the six entries.
		/// </summary>
		private void Init(Monster monster, int[] baseAttributes, int[] distribAttribues)
		{
			if (monster == null)
			{
				throw new ArgumentNullException("monster");
			}
			if (baseAttributes.Length != 6)
			{
				throw new ArgumentException("baseAtributes");
			}
			if (distribAttribues.Length != 6 || distribAttribues.Sum() != 100)
			{
				throw new ArgumentException("distribAttributes");
			}
			this.Monster = monster;
			// Spreads 75 minus the base total one point at a time; a zero or negative remainder
			// leaves the bases unchanged. Example: six bases of 10 leave 15 points to spread.
			int pointsLeft = 75 - baseAttributes.Sum();
			int[] values = baseAttributes.ToArray<int>();
			while (pointsLeft > 0)
			{
				int roll = Util.Random.Next(100);
				int index = 0;
				// Subtracts weights until the remainder is no longer positive. With weights
				// 20,20,20,20,20,0, a roll of 20 picks index 0, 21 picks index 1, and 99 picks
				// index 4.
				while ((roll -= distribAttribues[index]) > 0)
				{
					index++;
				}
				// A stat already at 18 does not use up the point, so the roll is repeated.
				if (values[index] < AttributeMax)
				{
					values[index]++;
					pointsLeft--;
				}
			}
			this.Strength = new Strength(values[0], AttributeMax);
			this.Dexterity = new Dexterity(values[3], AttributeMax);
			this.Constitution = new Constitution(values[4], AttributeMax);
			this.Intelligence = new Intelligence(values[1], AttributeMax);
			this.Wisdom = new Wisdom(values[2], AttributeMax);
			this.Charisma = new Charisma(values[5], AttributeMax);
		}
		public Attributes(Monster monster, int[] baseAttributes, int[] distribAttribues)
		{
			this.Init(monster, baseAttributes, distribAttribues);
		}
		public void PostSerializeFixUp(Monster monster)
		{
			if (monster == null)
			{
				throw new ArgumentNullException("monster");
			}
			this.Monster = monster;
		}
		[DataMember(Name = "TTC")]
		public int SerializeTurnsUntilAttributeCheck
		{
			get
			{
				return this.TurnsUntilAttributeCheck;
			}
			set
			{
				this.TurnsUntilAttributeCheck = value;
			}
		}
		public void OnTurnDone()
		{
			// The counter must be positive on entry; it reaches zero only here, and
			// CheckAttributes refills it at once.
			Util.Assert(this.TurnsUntilAttributeCheck > 0);
			if (--this.TurnsUntilAttributeCheck == 0)
			{
				this.CheckAttributes();
			}
		}
		private void CheckAttributes()
		{
			this.Strength.CheckAttributeExercise();
			this.Dexterity.CheckAttributeExercise();
			this.Constitution.CheckAttributeExercise();
			this.Intelligence.CheckAttributeExercise();
			this.Wisdom.CheckAttributeExercise();
			this.Charisma.CheckAttributeExercise();
			this.TurnsUntilAttributeCheck = Util.RandomBetween(800, 1000);
		}
		/// <summary>
		/// Same index order as GetAttribute, but it returns the stat object rather than an
		/// EAttribute value.
		/// </summary>
		public Attribute RandomAttribute()
		{
			switch (Util.Random.Next(6))
			{
			case 0:
				return this.Strength;
			case 1:
				return this.Dexterity;
			case 2:
				return this.Constitution;
			case 3:
				return this.Intelligence;
			case 4:
				return this.Wisdom;
			case 5:
				return this.Charisma;
			default:
				throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// Example: a start of 4 tries Wisdom, Charisma, Strength, Dexterity, Constitution, then
		/// Intelligence; if all are at BaseMax nothing changes.
		/// </summary>
		public void IncreaseRandomAttribute(bool fShowMessage)
		{
			int index = Util.Random.Next(6);
			for (int i = 0; i < 6; i++)
			{
				if (this.GetAttribute(index).IncreaseIntrinsic(fShowMessage))
				{
					break;
				}
				index = (index + 1) % 6;
			}
		}
		/// <summary>
		/// Each stat tries to gain one point on its own; a stat at its ceiling is skipped without a
		/// message.
		/// </summary>
		public void IncreaseAllAttributes(bool fShowMessage)
		{
			for (int i = 0; i < 6; i++)
			{
				this.GetAttribute(i).IncreaseIntrinsic(fShowMessage);
			}
		}
		/// <summary>
		/// Restores at most one stat: the first one found with a loss, starting from a random
		/// index.
		/// </summary>
		public void RestoreRandomAttribute(bool fShowMessage)
		{
			int index = Util.Random.Next(6);
			for (int i = 0; i < 6; i++)
			{
				if (this.GetAttribute(index).Restore(fShowMessage))
				{
					break;
				}
				index = (index + 1) % 6;
			}
		}
		public void RestoreAllAttributes(bool fShowMessage)
		{
			for (int i = 0; i < 6; i++)
			{
				this.GetAttribute(i).Restore(fShowMessage);
			}
		}
		public Attribute GetAttribute(EAttribute attrib)
		{
			return this.GetAttribute((int)attrib);
		}
		/// <summary>
		/// Index order Str, Dex, Con, Int, Wis, Cha; EAttribute values are cast straight into this
		/// switch.
		/// </summary>
		private Attribute GetAttribute(int i)
		{
			switch (i)
			{
			case 0:
				return this.Strength;
			case 1:
				return this.Dexterity;
			case 2:
				return this.Constitution;
			case 3:
				return this.Intelligence;
			case 4:
				return this.Wisdom;
			case 5:
				return this.Charisma;
			default:
				throw new ArgumentException();
			}
		}
		/// <summary>
		/// The setter asserts that the owner is set only once (or again to the same monster) and
		/// never to null, then subscribes OnTurnDone to its TurnDone event.
		/// </summary>
		private Monster Monster
		{
			get
			{
				return this._monster;
			}
			set
			{
				Util.Assert(this._monster == value || this._monster == null);
				Util.Assert(value != null);
				this._monster = value;
				this._monster.TurnDone += new Action(this.OnTurnDone);
			}
		}
	}
}
