/*
 * Base for every status effect: a buff is active while it has timed turns, a nonzero permanence
 * count or the intrinsic flag. Members that change these compare IsActive before and after, and
 * raise ActiveChanged and property notifications only on a real change. Each turn TurnCheck counts
 * timed turns down and raises Expired at zero, while Cure clears only the timed part and raises
 * Cured. The serialized properties write the backing fields directly, so loading a saved buff
 * raises no events.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dungeon.Buffs {

	/// <summary>
	/// KnownType lets the data contract serializer restore each listed subclass from a Buff-typed
	/// member.
	/// </summary>
	[DataContract, KnownType(typeof(InfoScreenBuff))]
	[KnownType(typeof(Hallucinating))]
	[KnownType(typeof(Stunned))]
	[KnownType(typeof(Paralysis))]
	[KnownType(typeof(Speed))]
	[KnownType(typeof(FoodPoision))]
	[KnownType(typeof(Slow))]
	[KnownType(typeof(Protection))]
	[KnownType(typeof(Illness))]
	[KnownType(typeof(Blindness))]
	[KnownType(typeof(Levitation))]
	[KnownType(typeof(InternalBuff))]
	[KnownType(typeof(Sleep))]
	[KnownType(typeof(ResistanceBuff))]
	[KnownType(typeof(Confused))]
	public abstract class Buff : INotifyPropertyChanged {

		private PropertyChangedEventHandler _propertyChangedEvent;
		public event PropertyChangedEventHandler PropertyChanged { add { _propertyChangedEvent += value; } remove { _propertyChangedEvent -= value; } }

		public void NotifyPropertyChanged(string propertyName) {
			if (_propertyChangedEvent != null) {
				_propertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private Action<Buff> _activeChanged;
		public event Action<Buff> ActiveChanged { add { _activeChanged += value; } remove { _activeChanged -= value; } }
		/// <summary>
		/// Property notifications go out before ActiveChanged listeners run.
		/// </summary>
		private void OnActiveChanged() {
			NotifyPropertyChanged("IsActive");
			NotifyPropertyChanged("DisplayDescription");
			if (_activeChanged != null) {
				_activeChanged(this);
			}
		}

		private Action<Buff> _expired;
		public event Action<Buff> Expired { add { _expired += value; } remove { _expired -= value; } }
		private void OnExpired() {
			if (_expired != null) {
				_expired(this);
			}
		}

		private Action<Buff> _cured;
		public event Action<Buff> Cured { add { _cured += value; } remove { _cured -= value; } }
		private void OnCured() {
			if (_cured != null) {
				_cured(this);
			}
		}

		private int _turnsLeft;

		/// <summary>
		/// A count rather than a flag, so several sources can make the buff permanent; each
		/// MakePermanent needs its own RemovePermanent.
		/// </summary>
		private int _nMakePermanent = 0;

		/// <summary>
		/// A plain flag: any number of AddIntrinsic calls are undone by a single RemoveIntrinsic.
		/// </summary>
		private bool _fIntrinsic = false;


		public virtual string DeactivateMessage {
			get {
				return null;
			}
		}
		public virtual string ActivateMessage {
			get
			{
				return null;
			}
		}
		public virtual string ActivateHalluMessage {
			get { return ActivateMessage; }
		}
		public abstract string CureMessage {
			get;
		}
		public abstract string Description { get; }

		/// <summary>
		/// Indicates whether the buff is visible on the buff status list.
		/// </summary>
		public virtual bool Hidden {
			get { return false; }
		}

		/// <summary>
		/// Indicates whether the buff status should appear on the Information Screen.
		/// </summary>
		public virtual bool ShowOnInfoScreen {
			get { return false; }
		}

		public virtual bool InteruptWaitOnCure {
			get { return !Hidden; }
		}

		public int TurnsLeft {
			get
			{
				return _turnsLeft;
			}
			set
			{
				// Only a change between zero and nonzero can flip IsActive. Even then, permanence
				// or the intrinsic flag may keep the buff active, so the event fires only if
				// IsActive really changed.
				if ((_turnsLeft == 0) != (value == 0)) {
					bool fIsActive = this.IsActive;
					_turnsLeft = value;
					if (fIsActive != IsActive) {
						OnActiveChanged();
					}
				}
				_turnsLeft = value;
				NotifyPropertyChanged("TurnsLeft");
				NotifyPropertyChanged("DisplayDescription");
			}
		}

		public void MakePermanent() {
			bool fIsActive = this.IsActive;
			++_nMakePermanent;
			if (fIsActive != IsActive) {
				OnActiveChanged();
			}
		}
		public void RemovePermanent() {
			bool fIsActive = this.IsActive;
			--_nMakePermanent;
			if (fIsActive != IsActive) {
				OnActiveChanged();
			}
			// Checked after the decrement, so an unmatched RemovePermanent is caught here.
			Util.Assert(_nMakePermanent >= 0);
		}

		public void AddIntrinsic() {
			if (!_fIntrinsic) {
				bool fIsActive = this.IsActive;
				_fIntrinsic = true;
				if (fIsActive != IsActive) {
					OnActiveChanged();
				}
			}
		}

		public void RemoveIntrinsic() {
			if (_fIntrinsic) {
				bool fIsActive = this.IsActive;
				_fIntrinsic = false;
				if (fIsActive != IsActive) {
					OnActiveChanged();
				}
			}
		}

		public string DisplayDescription {
			get {
				// Turns are shown only while the buff is purely timed; for example, a Slow buff
				// with 5 turns gives "Slow (5)".
				if (_nMakePermanent == 0 && !_fIntrinsic && TurnsLeft != 0) {
					return String.Format("{0} ({1})", this.Description, this.TurnsLeft);
				} else {
					return this.Description;
				}
			}
		}

		public bool IsActive {
			get {
				// A TurnsLeft of -1 counts as active with no time limit.
				return _nMakePermanent != 0 || _fIntrinsic || TurnsLeft != 0;
			}
		}

		/// <summary>
		/// Zero and false are left out of the stored data; "Perm" and "Instrinsic" are the key
		/// names that saved data uses.
		/// </summary>
		[DataMember(Name = "Perm", EmitDefaultValue = false)]
		public int SerializeMakePermanent {
			get
			{
				return _nMakePermanent;
			}
			set
			{
				_nMakePermanent = value;
			}
		}


		[DataMember(Name="Instrinsic", EmitDefaultValue = false)]
		public bool SerializeIntrinsic {
			get
			{
				return _fIntrinsic;
			}
			set
			{
				_fIntrinsic = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public int SerializeTurnsLeft {
			get {
				return _turnsLeft;
			}
			set {
				_turnsLeft = value;
			}
		}

		public void Activate(int nTurns) {
			if (nTurns == -1) {
				TurnsLeft = -1; // Not time-limited.
			} else {
				// Adds to the remaining turns, so TurnsLeft 3 followed by Activate(5) gives 8.
				TurnsLeft += nTurns;
			}
		}

		public virtual void TurnCheck(Monster monster) {
			// Expired fires only on the call that brings a positive count to zero.
			if (TurnsLeft != 0) {
				if (TurnsLeft != -1) {
					// -1 indicates that there is no time limit on the buff.
					TurnsLeft--;
				}
				if (TurnsLeft == 0) {
					OnExpired();
				}
			}
		}

		public void Cure() {
			Util.Assert(IsActive, "Trying to cure a non-active buff will likely cause the buf to get realized");
			// Permanence or the intrinsic flag keep the buff active after this. Cured fires only
			// when turns were nonzero, and it comes after any ActiveChanged.
			if (TurnsLeft != 0) {
				TurnsLeft = 0;
				OnCured();
			}
		}

	}
}
