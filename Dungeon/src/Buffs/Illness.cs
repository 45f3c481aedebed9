/*
 * A buff displayed as "Ill" that adds only its display name and cure message to Buff.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Illness : Buff {

		public override string Description {
			get {
				return "Ill";
			}
		}

		public override string CureMessage {
			get {
				return "You no longer feel ill.";
			}
		}

		public Illness() {
		}
	}
}
