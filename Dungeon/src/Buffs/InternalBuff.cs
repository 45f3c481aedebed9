/*
 * A hidden buff holding a free-text description stored under "Desc"; it appears neither on the
 * buff list nor on the information screen.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	// These are buffs implied by character class or equipment.
	[DataContract]
	public class InternalBuff : Buff {
		private string _description;

		[DataMember(Name = "Desc")]
		public string SerializeDescription {
			get {
				return this._description;
			} set {
				this._description = value;
			}
		}

		public override string Description {
			get {
				return _description;
			}
		}

		public override bool Hidden {
			get {
				return true;
			}
		}

		public InternalBuff(string desc) {
			this._description = desc;
		}

		/// <summary>
		/// Reading this calls Util.Assert(false) before returning an empty string.
		/// </summary>
		public override string CureMessage {
			get {
				Util.Assert(false);
				return "";
			}
		}
	}
}
