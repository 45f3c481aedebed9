/*
 * Heals a drinker by up to 400 HP, letting any excess above the maximum raise the maximum by up to
 * 8 (blessed) or 4 (uncursed) points, then exercises Constitution and Strength and clears
 * ailments. Cursed potions still heal but neither raise the maximum nor cure food poisoning and
 * illness. The potion becomes known if the player drinks it or sees the drinker; vapors give 50 HP
 * and exercise Constitution.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class FullHealing : Potion
	{
		protected override string KnownName { get { return "Potion of Full Healing"; } }

		public FullHealing(ItemInfo info, ItemId id, Level level)
			: base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Heals up to 400HP\r\nExercises Constitution and Strength\r\nCures Hullucination and Blindness\r\nBlessed/Uncursed: Cures Food Poision and Illness\r\nWhen thrown target gains 50 health and exercises constitution."; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			int maxHealIncrease;
			int healed;
			switch (BUC) {
				case BUC.Blessed:
					maxHealIncrease = 8;
					break;
				case BUC.Uncursed:
					maxHealIncrease = 4;
					break;
				case BUC.Cursed:
					maxHealIncrease = 0;
					break;
				default:
					throw new System.Exception("Unknown BUC");
			}

			healed = 400;
			int maxInc = 0;
			// Example: at 90 of 100 HP a blessed potion overflows by 390, so maxInc is min(8, 390)
			// = 8, the max becomes 108, and healed is recomputed as 108 - 90 = 18, which is the
			// amount the message reports.
			if (monster.Health.Current + healed > monster.Health.Max) {
				maxInc = System.Math.Min(maxHealIncrease, monster.Health.Current + healed - monster.Health.Max);
				monster.Health.IncreaseMax(maxInc);
				healed = monster.Health.Max - monster.Health.Current;
				monster.GainHealth(healed);
			} else {
				maxInc = 0;
				monster.GainHealth(healed);
			}

			monster.Attributes.Constitution.Exercise();
			monster.Attributes.Strength.Exercise();

			if (BUC != BUC.Cursed) {
				if (monster.HasFoodPoison) {
					monster.Buffs.FoodPoision.Cure();
				}
				if (monster.IsIll) {
					monster.Buffs.Illness.Cure();
				}
			}
			
			// Hallucination and blindness are cured whatever the curse state.
			if (monster.IsHallucinating) {
				monster.Buffs.Hallucinating.Cure();
			}
			if (monster.IsBlind) {
				monster.Buffs.Blind.Cure();
			}

			if (monster.IsPlayer) {
				Util.ShowMessage("You feel completely healed. [+{0}HP]{1}", healed, maxInc != 0 ? string.Format(" [+{0} Max]", maxInc) : "");
			} else if (Level.World.Player.CanSee(monster.Coord)) {
				Util.ShowMessage("{0} looks completely healed. [+{1}HP]{2}", monster.Description, healed, maxInc != 0 ? string.Format(" [+{0} Max]", maxInc) : "");
			}

			if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord)) {
				PotionInfo.Known = true;
			}
		}

		public override void OnVapor(Monster monster)
		{
			monster.GainHealth(50);
			monster.Attributes.Constitution.Exercise();
		}
	}
}
