/*
 * Tracks one character stat as a base value plus an equipment bonus, cached as Current, capped at
 * 25, and optionally overridden by a forced value. Every change to base, bonus or force runs
 * UpdateCurrent, which recomputes Current, raises BaseGameMax as a high-water mark and notifies
 * listeners only when Current actually moves. Intrinsic gains are capped by BaseMax, losses are
 * not floored here, and Restore returns base to BaseGameMax. Exercise and Abuse only tally a
 * counter; CheckAttributeExercise turns that tally into at most a one-point change and clears it.
 * The six subclasses supply only a name and message texts.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
namespace Dungeon
{
	/// <summary>
	/// KnownType lists the six concrete stats so a serializer working with the abstract type can
	/// read and write each subclass.
	/// </summary>
	[DataContract, KnownType(typeof(Strength)), KnownType(typeof(Dexterity)), KnownType(typeof(Constitution)), KnownType(typeof(Intelligence)), KnownType(typeof(Wisdom)), KnownType(typeof(Charisma))]
	public abstract class Attribute : INotifyPropertyChanged
	{
		private int _forceCurrent;
		private string _forceMessage;
		private int _currentBase;
		private int _currentBonus;
		private int _Current;
		/// <summary>
		/// Net count of Exercise minus Abuse calls since the last CheckAttributeExercise; only its
		/// sign matters there.
		/// </summary>
		private int CurrentExercise;
		protected abstract string Name
		{
			get;
		}
		protected abstract string IncreaseMessage
		{
			get;
		}
		protected abstract string DecreaseMessage
		{
			get;
		}
		protected abstract string IncreaseExerciseMessage
		{
			get;
		}
		protected abstract string DecreaseExerciseMessage
		{
			get;
		}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// UpdateCurrent raises this with "Current" only when the cached value actually changed.
		/// </summary>
		public void NotifyPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// CurrentBase is set through its setter, so UpdateCurrent computes Current from the
		/// starting value while bonus and force are still zero; BaseGameMax then starts at the same
		/// value and BaseMax becomes the ceiling for intrinsic gains. Example: new Strength(15, 18)
		/// gives Current 15, BaseGameMax 15, BaseMax 18.
		/// </summary>
		protected Attribute(int current, int max)
		{
			this.BaseGameMax = (this.CurrentBase = current);
			this.BaseMax = max;
		}
		/// <summary>
		/// Zero means no override; the setter recomputes Current at once, so a nonzero force takes
		/// effect immediately.
		/// </summary>
		private int ForceCurrent
		{
			get
			{
				return this._forceCurrent;
			}
			set
			{
				this._forceCurrent = value;
				this.UpdateCurrent(true);
			}
		}
		/// <summary>
		/// Serializer access: the setter writes the field without running UpdateCurrent.
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ForceCurrent")]
		public int SerializeForceCurrent
		{
			get
			{
				return this._forceCurrent;
			}
			set
			{
				this._forceCurrent = value;
			}
		}
		private string ForceMessage
		{
			get
			{
				return this._forceMessage;
			}
			set
			{
				this._forceMessage = value;
			}
		}
		[DataMember(EmitDefaultValue = false, Name = "ForceMessage")]
		public string SerializeForceMessage
		{
			get
			{
				return this._forceMessage;
			}
			set
			{
				this._forceMessage = value;
			}
		}
		/// <summary>
		/// The message is stored before the value so the recompute run by the ForceCurrent setter
		/// can already show it. Example: StartForceCurrent(25, msg) makes Current 25 whatever base
		/// and bonus are.
		/// </summary>
		public void StartForceCurrent(int value, string message)
		{
			this.ForceMessage = message;
			this.ForceCurrent = value;
		}
		/// <summary>
		/// The message is cleared first so the recompute triggered by setting zero shows nothing;
		/// Current then falls back to base plus bonus, capped at 25.
		/// </summary>
		public void StopForceCurrent()
		{
			this.ForceMessage = null;
			this.ForceCurrent = 0;
		}
		private int CurrentBase
		{
			get
			{
				return this._currentBase;
			}
			set
			{
				this._currentBase = value;
				this.UpdateCurrent(true);
			}
		}
		/// <summary>
		/// Used when loading: writes the field and reruns UpdateCurrent so the cached Current is
		/// rebuilt from the stored parts.
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "CurrentBase")]
		public int SerializeCurrentBase
		{
			get
			{
				return this._currentBase;
			}
			set
			{
				this._currentBase = value;
				this.UpdateCurrent(false);
			}
		}
		private int CurrentBonus
		{
			get
			{
				return this._currentBonus;
			}
			set
			{
				this._currentBonus = value;
				this.UpdateCurrent(true);
			}
		}
		/// <summary>
		/// Like SerializeCurrentBase, the setter rebuilds Current after writing the field.
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "CurrentBonus")]
		public int SerializeCurrentBonus
		{
			get
			{
				return this._currentBonus;
			}
			set
			{
				this._currentBonus = value;
				this.UpdateCurrent(false);
			}
		}
		/// <summary>
		/// Picks one of the EAttribute values 0 to 5 uniformly; the cast depends on the six stats
		/// having exactly those values.
		/// </summary>
		public static EAttribute RandomAttribute()
		{
			return (EAttribute)Util.Random.Next(6);
		}
		/// <summary>
		/// Raised with (old, new) after PropertyChanged, and only when Current changes.
		/// </summary>
		public event Action<int, int> CurrentChanged;
		public int Current
		{
			get
			{
				return this._Current;
			}
		}
		/// <summary>
		/// Order matters: base plus bonus, cap at 25, then the force override, which replaces the
		/// capped value and is itself not capped. Example: base 18 and bonus 9 give 25; base 18,
		/// bonus 2 and force 3 give 3. BaseGameMax follows only base, so bonuses never raise the
		/// restore target.
		/// </summary>
		private void UpdateCurrent(bool fShowUI)
		{
			int oldCurrent = this._Current;
			this._Current = this.CurrentBase + this.CurrentBonus;
			if (this._Current > 25)
			{
				this._Current = 25;
			}
			if (this.CurrentBase > this.BaseGameMax)
			{
				this.BaseGameMax = this.CurrentBase;
			}
			if (this.ForceCurrent != 0)
			{
				this._Current = this.ForceCurrent;
				// The force message is shown on every recompute while the override is active, not
				// only when it starts.
				if (this.ForceMessage != null)
				{
					Util.ShowMessage(this.ForceMessage);
				}
			}
			// Comparing with the value before recomputation means no event fires when the cap or
			// the force hides a change, e.g. raising the bonus while Current is already capped at
			// 25.
			if (oldCurrent != this._Current)
			{
				this.NotifyPropertyChanged("Current");
				if (this.CurrentChanged != null)
				{
					this.CurrentChanged(oldCurrent, this._Current);
				}
			}
		}
		/// <summary>
		/// Highest base value reached so far; Restore brings base back up to it after losses.
		/// </summary>
		private int BaseGameMax
		{
			get;
			set;
		}
		[DataMember(EmitDefaultValue = false, Name = "BaseGameMax")]
		public int SerializeBaseGameMax
		{
			get
			{
				return this.BaseGameMax;
			}
			set
			{
				this.BaseGameMax = value;
			}
		}
		/// <summary>
		/// Ceiling that IncreaseIntrinsic will not push base past; bonuses and the force are not
		/// limited by it.
		/// </summary>
		private int BaseMax
		{
			get;
			set;
		}
		[DataMember(EmitDefaultValue = false, Name = "BaseMax")]
		public int SerializeBaseMax
		{
			get
			{
				return this.BaseMax;
			}
			set
			{
				this.BaseMax = value;
			}
		}
		[DataMember(EmitDefaultValue = false, Name = "Exercise")]
		public int SerializeCurrentExercise
		{
			get
			{
				return this.CurrentExercise;
			}
			set
			{
				this.CurrentExercise = value;
			}
		}
		public void Exercise()
		{
			this.CurrentExercise++;
		}
		public void Abuse()
		{
			this.CurrentExercise--;
		}
		public bool IncreaseIntrinsic(bool fShowMessage)
		{
			return this.IncreaseIntrinsic(1, fShowMessage);
		}
		/// <summary>
		/// A negative amount is handed to DecreaseIntrinsic and still reports true. Otherwise the
		/// method returns false only when base is already at or above BaseMax, and a gain that
		/// would overshoot is trimmed. Example: base 17, BaseMax 18, amount 3 shows "+1" and sets
		/// base to 18.
		/// </summary>
		public bool IncreaseIntrinsic(int amount, bool fShowMessage)
		{
			if (amount < 0)
			{
				this.DecreaseIntrinsic(-amount, fShowMessage);
				return true;
			}
			if (this.CurrentBase >= this.BaseMax)
			{
				return false;
			}
			if (this.CurrentBase + amount > this.BaseMax)
			{
				amount = this.BaseMax - this.CurrentBase;
			}
			if (fShowMessage)
			{
				Util.ShowMessage(string.Format("{0} [+{1} {2}]", new object[]
				{
					this.IncreaseMessage,
					amount,
					this.Name
				}));
			}
			// The compound assignment runs the CurrentBase setter, so Current and BaseGameMax are
			// updated here.
			this.CurrentBase += amount;
			return true;
		}
		/// <summary>
		/// Bonuses accumulate; item attachments add their amount on equip and subtract it on
		/// removal, so the total returns to where it was.
		/// </summary>
		public void ModifyBonus(int dBonus)
		{
			this.CurrentBonus += dBonus;
		}
		/// <summary>
		/// All DecreaseIntrinsic overloads end at the (int, string) form, where a null message
		/// means a silent loss.
		/// </summary>
		public void DecreaseIntrinsic(bool fShowMessage)
		{
			this.DecreaseIntrinsic(fShowMessage ? this.DecreaseMessage : null);
		}
		public void DecreaseIntrinsic(string message)
		{
			this.DecreaseIntrinsic(1, message);
		}
		/// <summary>
		/// A negative amount becomes a gain and is then subject to the BaseMax ceiling.
		/// </summary>
		public void DecreaseIntrinsic(int amount, bool showMessage)
		{
			if (amount < 0)
			{
				this.IncreaseIntrinsic(-amount, showMessage);
				return;
			}
			this.DecreaseIntrinsic(amount, showMessage ? this.DecreaseMessage : null);
		}
		/// <summary>
		/// Requires a positive amount. The format prints "[-amount Name]" even though the name is
		/// passed before the amount, so amount 2 on Strength with "You feel weak!" shows "You feel
		/// weak! [-2 Strength]". Base is not clamped from below here.
		/// </summary>
		public void DecreaseIntrinsic(int amount, string message)
		{
			Util.Assert(amount > 0);
			if (message != null)
			{
				Util.ShowMessage(string.Format("{0} [-{2} {1}]", new object[]
				{
					message,
					this.Name,
					amount
				}));
			}
			this.CurrentBase -= amount;
		}
		/// <summary>
		/// A positive tally raises base by one without the usual gain message, and the exercise
		/// message appears only if that raise happened, i.e. base was below BaseMax. A negative
		/// tally lowers base by one silently and always shows the abuse message. The counter is
		/// cleared in every case, so each check reflects only the period since the previous one.
		/// </summary>
		public void CheckAttributeExercise()
		{
			if (this.CurrentExercise > 0)
			{
				if (this.IncreaseIntrinsic(false))
				{
					Util.ShowMessage(string.Format("{0} [+1 {1}]", this.IncreaseExerciseMessage, this.Name));
				}
			}
			else if (this.CurrentExercise < 0)
			{
				this.DecreaseIntrinsic(false);
				Util.ShowMessage(string.Format("{0} [-1 {1}]", this.DecreaseExerciseMessage, this.Name));
			}
			this.CurrentExercise = 0;
		}
		/// <summary>
		/// Returns false when nothing has been lost; otherwise raises base to BaseGameMax in one
		/// step. Example: BaseGameMax 16 and base 13 show "+3" and set base to 16.
		/// </summary>
		public bool Restore(bool fShowMessage)
		{
			if (this.CurrentBase >= this.BaseGameMax)
			{
				return false;
			}
			if (fShowMessage)
			{
				Util.ShowMessage(string.Format("{0} [+{1} {2}]", new object[]
				{
					this.IncreaseMessage,
					this.BaseGameMax - this.CurrentBase,
					this.Name
				}));
			}
			this.CurrentBase = this.BaseGameMax;
			return true;
		}
	}
	/// <summary>
	/// Strength and the five classes after it differ only in their display name and messages.
	/// </summary>
	[DataContract]
	public class Strength : Attribute
	{
		public Strength(int current, int max) : base(current, max)
		{
		}
		protected override string Name
		{
			get
			{
				return "Strength";
			}
		}
		protected override string IncreaseMessage
		{
			get
			{
				return "You feel strong!";
			}
		}
		protected override string DecreaseMessage
		{
			get
			{
				return "You feel weak!";
			}
		}
		protected override string IncreaseExerciseMessage
		{
			get
			{
				return "You feel strong! You must have been exercising.";
			}
		}
		protected override string DecreaseExerciseMessage
		{
			get
			{
				return "You feel weak! You must have been abusing your body.";
			}
		}
	}
	[DataContract]
	public class Dexterity : Attribute
	{
		public Dexterity(int current, int max) : base(current, max)
		{
		}
		protected override string Name
		{
			get
			{
				return "Dexterity";
			}
		}
		protected override string IncreaseMessage
		{
			get
			{
				return "You feel agile!";
			}
		}
		protected override string DecreaseMessage
		{
			get
			{
				return "You feel clumsy!";
			}
		}
		protected override string IncreaseExerciseMessage
		{
			get
			{
				return "You feel agile! You must have been working on your reflexes.";
			}
		}
		protected override string DecreaseExerciseMessage
		{
			get
			{
				return "You feel clumsy! You haven't been working on your reflexes.";
			}
		}
	}
	[DataContract]
	public class Constitution : Attribute
	{
		public Constitution(int current, int max) : base(current, max)
		{
		}
		protected override string Name
		{
			get
			{
				return "Constitution";
			}
		}
		protected override string IncreaseMessage
		{
			get
			{
				return "You feel in shape!";
			}
		}
		protected override string DecreaseMessage
		{
			get
			{
				return "You feel frail!";
			}
		}
		protected override string IncreaseExerciseMessage
		{
			get
			{
				return "You feel in shape! You must have been taking care of your body.";
			}
		}
		protected override string DecreaseExerciseMessage
		{
			get
			{
				return "You feel frail! You haven't been taking care of your body.";
			}
		}
	}
	[DataContract]
	public class Intelligence : Attribute
	{
		public Intelligence(int current, int max) : base(current, max)
		{
		}
		protected override string Name
		{
			get
			{
				return "Intelligence";
			}
		}
		protected override string IncreaseMessage
		{
			get
			{
				return "You feel smart!";
			}
		}
		protected override string DecreaseMessage
		{
			get
			{
				return "You feel stupid!";
			}
		}
		protected override string IncreaseExerciseMessage
		{
			get
			{
				return "You feel in smart! You must have been exercising your mind.";
			}
		}
		protected override string DecreaseExerciseMessage
		{
			get
			{
				return "You feel stupid! You haven't been exercising your mind.";
			}
		}
	}
	[DataContract]
	public class Wisdom : Attribute
	{
		public Wisdom(int current, int max) : base(current, max)
		{
		}
		protected override string Name
		{
			get
			{
				return "Wisdom";
			}
		}
		protected override string IncreaseMessage
		{
			get
			{
				return "You feel wise!";
			}
		}
		protected override string DecreaseMessage
		{
			get
			{
				return "You feel foolish!";
			}
		}
		protected override string IncreaseExerciseMessage
		{
			get
			{
				return "You feel wise!  You must have been very observant.";
			}
		}
		protected override string DecreaseExerciseMessage
		{
			get
			{
				return "You feel foolish!  You haven't been paying attention.";
			}
		}
	}
	[DataContract]
	public class Charisma : Attribute
	{
		public Charisma(int current, int max) : base(current, max)
		{
		}
		protected override string Name
		{
			get
			{
				return "Charisma";
			}
		}
		protected override string IncreaseMessage
		{
			get
			{
				return "You feel compelling!";
			}
		}
		protected override string DecreaseMessage
		{
			get
			{
				return "You feel unconvincing!";
			}
		}
		protected override string IncreaseExerciseMessage
		{
			get
			{
				return "You feel compelling!  You must have been interesting.";
			}
		}
		protected override string DecreaseExerciseMessage
		{
			get
			{
				return "You feel unconvincing!  You haven't been interesting.";
			}
		}
	}
}
