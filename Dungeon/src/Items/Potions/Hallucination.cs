/*
 * Drinking starts the hallucination buff for a random duration picked by curse state, longest when
 * cursed (900 to 1099) and shortest when blessed (300 to 499). Only the player gets a message and
 * identifies the potion, both on drinking and on vapors, which have no other effect.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class Hallucination : Potion
	{
		protected override string KnownName { get { return "Potion of Hallucination"; } }

		public Hallucination(ItemInfo info, ItemId id, Level level)
			: base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "This will take you to another world.\r\nBlessed: 300-499 turns\r\nUncursed:  600-799 turns\r\nCursed: 900-1099 turns"; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			int min = 0, max = 0;
			// Cases are listed out of order; an unlisted BUC throws InvalidOperationException, not
			// the plain Exception the other potions here throw.
			switch (BUC) {
				case BUC.Blessed:
					min = 300;
					max = 499;
					break;
				case BUC.Cursed:
					min = 900;
					max = 1099;
					break;
				case BUC.Uncursed:
					min = 600;
					max = 799;
					break;
				default:
					throw new System.InvalidOperationException();
			}

			monster.Buffs.Hallucinating.Activate(Util.RandomBetween(min, max));
			if (monster.IsPlayer) {
				Util.ShowMessage("Oh WOW, everything looks so cosmic.");
			}

			if (monster.IsPlayer) {
				PotionInfo.Known = true;
			}
		}

		public override void OnVapor(Monster monster)
		{
			if (monster.IsPlayer) {
				Util.ShowMessage("You have a momentary vision.");
				PotionInfo.Known = true;
			}
		}
	}
}
