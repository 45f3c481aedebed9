/*
 * A buff displayed as "Hallucinating" that adds only its name and cure message to Buff.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Hallucinating : Buff {

		public override string Description {
			get {
				return "Hallucinating";
			}
		}

		public override string CureMessage {
			get {
				return "Everything looks SO boring now.";
			}
		}

		public Hallucinating() {
		}
	}
}
