/*
 * A buff displayed as "Fast", the mirror of Slow: activation reports moving faster, while cure and
 * deactivation share the slowing text.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Speed : Buff {

		public override string Description {
			get {
				return "Fast";
			}
		}

		public Speed() {
		}

		public override string CureMessage {
			get {
				return "You feel yourself moving slower.";
			}
		}

		public override string ActivateMessage {
			get {
				return "You feel yourself moving faster.";
			}
		}

		public override string DeactivateMessage {
			get {
				return this.CureMessage;
			}
		}
	}
}
