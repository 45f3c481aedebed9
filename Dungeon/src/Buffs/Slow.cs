/*
 * A buff displayed as "Slow" that announces slowing on activation; deactivation reuses the cure
 * text, so both report moving faster again.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Slow : Buff {

		public override string Description {
			get {
				return "Slow";
			}
		}

		public Slow() {
		}

		public override string CureMessage {
			get {
				return "You feel yourself moving faster.";
			}
		}

		public override string ActivateMessage {
			get {
				return "You feel yourself moving slower.";
			}
		}

		public override string DeactivateMessage {
			get {
				return this.CureMessage;
			}
		}
	}
}
