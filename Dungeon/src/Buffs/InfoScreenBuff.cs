/*
 * A hidden buff that carries a free-text description stored under "Desc"; it is listed only on the
 * information screen, not on the buff list.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	// These are buffs implied by for display on the Info Screen (e.g. religion).

	[DataContract]
	public class InfoScreenBuff : Buff {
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

		public InfoScreenBuff(string desc) {
			this._description = desc;
		}

		/// <summary>
		/// Not expected to be read: it calls Util.Assert(false) before returning an empty string.
		/// </summary>
		public override string CureMessage {
			get {
				Util.Assert(false);
				return "";
			}
		}

		public override bool ShowOnInfoScreen {
			get {
				return true;
			}
		}
	}
}
