/*
 * A buff displayed as "Blind" whose cure message tells the player they can see again.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Blindness : Buff {

		public override string Description {
			get {
				return "Blind";
			}
		}

		public override string CureMessage {
			get {
				return "You can see again.";
			}
		}
		public Blindness() {
		}
	}
}
