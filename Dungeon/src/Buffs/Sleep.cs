/*
 * A buff displayed as "Sleeping" whose cure message tells the player they wake up.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Sleep : Buff {

		public override string Description {
			get {
				return "Sleeping";
			}
		}

		public override string CureMessage {
			get {
				return "You wake up.";
			}
		}

		public Sleep() {
		}
	}
}
