/*
 * Drinking the juice adds nutrition by curse state (30 blessed, 20 uncursed, 10 cursed), with
 * taste text only for the player; vapors do nothing. The player learns the potion type on
 * drinking, whatever its curse state.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class FruitJuice : Potion
	{
		protected override string KnownName { get { return "Potion of Fruit Juice"; } }

		public FruitJuice(ItemInfo info, ItemId id, Level level)
			: base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Blessed: +30 nutrition\r\nUncursed: +20 nutrition\r\nCursed: +10 nutrition"; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			// Only the player sees the taste message and identifies the potion; a monster drinking
			// it gets no message.
			if (monster.IsPlayer) {
				PotionInfo.Known = true;
				if (BUC == BUC.Cursed) {
					if (monster.IsHallucinating) {
						Util.ShowMessage("Yecch! This tastes overripe.");
					} else {
						Util.ShowMessage("Yecch! This tastes rotten.");
					}
				} else {
					if (monster.IsHallucinating) {
						Util.ShowMessage("This tastes like 10% real slime mold juice all-natural beverage.");
					} else {
						Util.ShowMessage("This tastes like slime mold juice.");
					}
				}
			}

			int nutrition;
			switch (BUC) {
				case BUC.Blessed:
					nutrition = 30;
					break;
				case BUC.Uncursed:
					nutrition = 20;
					break;
				case BUC.Cursed:
					nutrition = 10;
					break;
				default:
					throw new System.Exception("Unknown BUC");
			}

			// Monsters without a Nutrition tracker gain nothing, but the switch above has already
			// run, so an unknown BUC throws even for them.
			if (monster.Nutrition != null) {
				monster.Nutrition.ModifyNutrition(nutrition, true);
			}
		}

		public override void OnVapor(Monster monster)
		{
		}
	}
}
