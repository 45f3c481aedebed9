/*
 * A buff displayed as "Levitating"; when it is cured, the player is told they float to the ground.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Levitation : Buff {

		public override string Description {
			get {
				return "Levitating";
			}
		}

		public Levitation() {
		}

		public override string CureMessage {
			get {
				return "You float to the ground.";
			}
		}
	}

}
