/*
 * A buff displayed as "Paralyzed" whose cure message says the player can move again.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Paralysis : Buff {

		public override string Description {
			get {
				return "Paralyzed";
			}
		}

		public override string CureMessage {
			get {
				return "You can move again.";
			}
		}

		public Paralysis() {
		}
	}
}
