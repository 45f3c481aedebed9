/*
 * A buff displayed as "Confused" whose cure message says the player feels less confused.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Confused : Buff {

		public override string Description {
			get {
				return "Confused";
			}
		}

		public override string CureMessage {
			get {
				return "You feel less confused.";
			}
		}

		public Confused() {
		}
	}
}
