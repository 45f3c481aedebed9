/*
 * Adds armor to a monster and makes it wear off one point at a time. CastProtection raises the
 * target's ArmorClass and the stored protection by the same amount, and TurnCheck later lowers
 * both in step, at an interval set by the clerical spell skill. While any protection remains,
 * TurnCheck resets TurnsLeft to 2, so the base countdown cannot expire the buff. Once protection
 * reaches zero, the base expires it on the next call. Messages are shown directly, so
 * ActivateMessage, CureMessage and DeactivateMessage all return null.
 */
using System;
using System.Runtime.Serialization;

namespace Dungeon.Buffs {
	[DataContract]
	public class Protection : Buff {
		private int currentProtection;

		public override string Description {
			get {
				return "Protection";
			}
		}

		public override bool Hidden {
			get {
				return true;
			}
		}

		/// <summary>
		/// Field initializers do not run when the data contract serializer restores an object. TTC
		/// is stored whenever it is nonzero, so a saved -1 comes back as -1.
		/// </summary>
		private int turnsTillCheck = -1;
		// -1 indicates no cached value.

		public Protection() {
		}

		public override string CureMessage {
			get {
				// The actual message is deferred to the TurnCheck.
				return null;
			}
		}

		public override string ActivateMessage {
			get {
				return null;
			}
		}

		public override string DeactivateMessage {
			get {
				return this.CureMessage;
			}
		}

		[DataMember(Name = "TTC", EmitDefaultValue = false)]
		public int SerializeTTC {
			get {
				return this.turnsTillCheck;
			}
			set {
				this.turnsTillCheck = value;
			}
		}

		[DataMember(Name = "CurProt", EmitDefaultValue = false)]
		public int SerializeCurrentProtection {
			get {
				return this.currentProtection;
			}
			set {
				this.currentProtection = value;
			}
		}

		public static int TurnsToProtectionDecay(Monster monster) {
			Skill.ESkillLevel skillLevel = monster.GetSkillLevel(Skills.ESkill.SpellClerical);
			if (skillLevel >= Skill.ESkillLevel.Skilled) {
				return 20;
			} else if (skillLevel >= Skill.ESkillLevel.Basic) {
				return 15;
			} else {
				return 10;
			}
		}

		public void CastProtection(Monster caster, Monster target) {
			// Example: caster level 8 gives log2 = 3. A target at 13 armor holding 3 protection
			// gives (13-3)/10 = 1, a divisor of 4-1 = 3 and a bonus of 3/3 = 1, so the gain is 2.
			// Math.Min caps the subtraction at 3, so the divisor is at least 1.
			int nIncreaseProtection = (int)(Math.Log((double)caster.ExperienceLevel, 2.0));
			int nBonusProtection = currentProtection / (4 - Math.Min(3, (target.ArmorClass - currentProtection) / 10));
			int nIncrease = Math.Max(0, nIncreaseProtection - nBonusProtection);
			if (caster.IsPlayer && caster == target) {
				if (nIncrease == 0) {
					Util.ShowMessage("Your skin feels warm for a moment. [0 additional armor]");
				} else if (currentProtection == 0) {
					Util.ShowMessage("The air around you begins to shimmer with a golden haze. [{0} additional armor]", nIncrease);
				} else {
					Util.ShowMessage("The golden haze around you becomes more dense. [{0} additional armor]", nIncrease);
				}
			}
			target.ArmorClass += nIncrease;
			currentProtection += nIncrease;
			// Duration scales with the gain; a zero increase adds no turns.
			this.Activate(nIncrease * TurnsToProtectionDecay(caster));
		}

		public override void TurnCheck(Monster monster) {
			Util.Assert(turnsTillCheck >= -1, "Protection buff TTC out of bounds");
			if (currentProtection != 0) {
				if (turnsTillCheck == -1) {
					turnsTillCheck = TurnsToProtectionDecay(monster);
				}
				// Post-decrement: with an interval of 15, the first loss comes on the 16th call,
				// and later losses come every 16 calls.
				if (turnsTillCheck-- == 0) {
					monster.ArmorClass--;
					currentProtection--;
					if (monster.IsPlayer) {
						if (currentProtection != 0) {
							Util.ShowMessage("The golden haze around you becomes less dense. [1 less armor]");
						} else {
							Util.ShowMessage("The golden haze around you disappears. [1 less armor]");
						}
					}
					turnsTillCheck = TurnsToProtectionDecay(monster);
				}
				this.TurnsLeft = 2; // Deals with race conditions between TurnCheck order and Decay turns.
			}
			base.TurnCheck(monster);
		}
	}
}
