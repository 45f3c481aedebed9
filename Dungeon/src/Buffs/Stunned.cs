/*
 * A buff displayed as "Stunned" whose cure message says the player feels a bit steadier.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Stunned : Buff {

		public override string Description {
			get {
				return "Stunned";
			}
		}

		public override string CureMessage {
			get {
				return "You feel a bit steadier.";
			}
		}

		public Stunned() {
		}
	}
}
