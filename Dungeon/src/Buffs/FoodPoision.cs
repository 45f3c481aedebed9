/*
 * A sickness buff displayed as "FoodPoision"; curing it reports that the player no longer feels
 * sick.
 */
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class FoodPoision : Buff {

		public override string Description {
			get {
				return "FoodPoision";
			}
		}

		public override string CureMessage {
			get {
				return "You no longer feel sick.";
			}
		}

		public FoodPoision() {
		}
	}
}
