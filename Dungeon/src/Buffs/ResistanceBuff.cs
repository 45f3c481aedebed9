/*
 * Grants one resistance, held as a Resistances.ERes value, which shows on the information screen
 * rather than the buff list. Its activation and deactivation texts come from
 * Resistances.StatusChangeMessage, with a change of +100 or -100 and a hallucination flag. The
 * resistance is saved under "ERes"; a second member, "Res", only reads data in, mapping a
 * Util.Resistance value onto the same field.
 */
using System;
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class ResistanceBuff : Buff {

		private Resistances.ERes Resistance;

		public ResistanceBuff(Resistances.ERes resistance) {
			this.Resistance = resistance;
		}

		[DataMember(Name = "Res", EmitDefaultValue = false)]
		public Util.Resistance SerializeResistance_61 {
			get {
				return Util.Resistance.None;
			} set {
				if (value == Util.Resistance.None) {
					return;
				}
				switch (value) {
				case Util.Resistance.Acid:
					this.Resistance = Resistances.ERes.Acid;
					break;
				case Util.Resistance.Cold:
					this.Resistance = Resistances.ERes.Cold;
					break;
				case Util.Resistance.Disintegration:
					this.Resistance = Resistances.ERes.Disintegration;
					break;
				case Util.Resistance.Electricity:
					this.Resistance = Resistances.ERes.Electricity;
					break;
				case Util.Resistance.Fire:
					this.Resistance = Resistances.ERes.Fire;
					break;
				case Util.Resistance.Magic:
					this.Resistance = Resistances.ERes.Magic;
					break;
				case Util.Resistance.Petrification:
					this.Resistance = Resistances.ERes.Petrification;
					break;
				case Util.Resistance.Poison:
					this.Resistance = Resistances.ERes.Poison;
					break;
				case Util.Resistance.Shock:
					this.Resistance = Resistances.ERes.Shock;
					break;
				case Util.Resistance.Sleep:
					this.Resistance = Resistances.ERes.Sleep;
					break;
				case Util.Resistance.Stoning:
					this.Resistance = Resistances.ERes.Stoning;
					break;
				default:
					throw new Exception("Unknown resistance SerializeResistance_61");
				}
			}
		}

		/// <summary>
		/// Unless Order is set, the data contract serializer reads members in name order, so "ERes"
		/// is applied before "Res" and a non-None Res overrides it.
		/// </summary>
		[DataMember(Name = "ERes")]
		public Resistances.ERes SerializeResistance {
			get {
				return this.Resistance;
			} set {
				this.Resistance = value;
			}
		}

		public override bool Hidden {
			get {
				return true;
			}
		}

		public override bool ShowOnInfoScreen {
			get {
				return true;
			}
		}

		public override string Description {
			get {
				// Each listed resistance formats as its enum name, so Fire gives "Fire
				// Resistance"; None gives an empty string, and any other value throws.
				switch (this.Resistance) {
				case Resistances.ERes.Fire:
				case Resistances.ERes.Cold:
				case Resistances.ERes.Poison:
				case Resistances.ERes.Sleep:
				case Resistances.ERes.Shock:
				case Resistances.ERes.Acid:
				case Resistances.ERes.Petrification:
				case Resistances.ERes.Stoning:
				case Resistances.ERes.Disintegration:
				case Resistances.ERes.Electricity:
				case Resistances.ERes.Magic:
					return this.Resistance.ToString() + " Resistance";

				case Resistances.ERes.None:
					return "";

				default:
					throw new Exception(String.Format("NYI: Resistance type in Buffs.Resistance.Description, {0}", this.Resistance.ToString()));
				}
			}
		}

		public override string CureMessage {
			get {
				return null;
			}
		}

		public override string ActivateMessage {
			get {
				return Resistances.StatusChangeMessage(this.Resistance, 100, false);
			}
		}

		public override string ActivateHalluMessage {
			get {
				return Resistances.StatusChangeMessage(this.Resistance, 100, true);
			}
		}

		public override string DeactivateMessage {
			get {
				return Resistances.StatusChangeMessage(this.Resistance, -100, false);
			}
		}
	}
}
