/*
 * Drinking shifts a monster's power by a random signed amount (7 to 11 blessed, 2 to 6 uncursed,
 * -6 to -2 cursed), applies it to both the maximum and the current value, then exercises Wisdom.
 * Messages go to the player or describe a visible drinker, and either case identifies the potion;
 * vapors do nothing.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class GainEnergy : Potion
	{
		protected override string KnownName { get { return "Potion of Gain Energy"; } }

		public GainEnergy(ItemInfo info, ItemId id, Level level)
			: base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Restore some amount of MP (Will incrase max MP if max is hit).\r\nExercises Wisdom.\r\nBlesed: 7-11 MP\r\nUncursed: 2-6 MP\r\nCursed: Lose 2-6 MP"; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			int energy;
			switch (BUC) {
				case BUC.Blessed:
					energy = Util.RandomBetween(7, 11);
					if (monster.IsPlayer) {
						Util.ShowMessage("Magical energies course through your body.");
					} else if (Level.World.Player.CanSee(monster.Coord)) {
						Util.ShowMessage(string.Format("Magical energies course through {0}'s body", monster.Description));
					}
					break;
				case BUC.Uncursed:
					energy = Util.RandomBetween(2, 6);
					if (monster.IsPlayer) {
						Util.ShowMessage("Magical energies course through your body.");
					} else if (Level.World.Player.CanSee(monster.Coord)) {
						Util.ShowMessage(string.Format("Magical energies course through {0}'s body", monster.Description));
					}
					break;
				case BUC.Cursed:
					// The negative range is what makes cursed potions drain: the same signed value
					// flows unchanged into IncreaseMax and GainEnergy below.
					energy = Util.RandomBetween(-6, -2);
					if (monster.IsPlayer) {
						Util.ShowMessage("You feel lackluster.");
					} else if (Level.World.Player.CanSee(monster.Coord)) {
						Util.ShowMessage(string.Format("{0} looks lackluster", monster.Description));
					}
					break;
				default:
					throw new System.Exception("Unknown BUC");
			}

			// The maximum is adjusted before the energy is added, each by the same rolled amount.
			monster.Power.IncreaseMax(energy);
			monster.Power.GainEnergy(energy);
			monster.Attributes.Wisdom.Exercise();

			if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord)) {
				PotionInfo.Known = true;
			}
		}

		public override void OnVapor(Monster monster)
		{
		}
	}
}
