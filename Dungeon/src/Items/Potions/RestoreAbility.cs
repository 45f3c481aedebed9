/*
 * Blessed potions restore every reduced attribute and uncursed ones a random reduced attribute,
 * acting the same whether drunk or inhaled as vapor. Cursed potions only print a message to the
 * player. Only drinking identifies the potion, and only for the player.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class RestoreAbility : Potion
	{
		protected override string KnownName { get { return "Potion of Restore Ability"; } }

		public RestoreAbility(ItemInfo info, ItemId id, Level level) :
			base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Blessed: Restores all attributes that have been reduced.\r\nUncursed: Restores a random attribute that has been reduced.\r\nHas same effect when thrown."; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			// No default branch, so an unrecognised BUC does nothing.
			switch (BUC) {
				case BUC.Blessed:
					if (monster.IsPlayer)
						Util.ShowMessage("Wow! This makes you feel better!");
					monster.Attributes.RestoreAllAttributes(monster.IsPlayer);
					break;
				case BUC.Uncursed:
					if (monster.IsPlayer)
						Util.ShowMessage("Wow! This makes you feel good!");
					monster.Attributes.RestoreRandomAttribute(monster.IsPlayer);
					break;
				case BUC.Cursed:
					if (monster.IsPlayer)
						Util.ShowMessage("Ulch! This makes you feel mediocre!");
					break;
			}
			if (monster.IsPlayer) {
				PotionInfo.Known = true;
			}
		}

		/// <summary>
		/// Mirrors OnDrinkAsync except for the cursed message, and leaves PotionInfo.Known
		/// unchanged.
		/// </summary>
		public override void OnVapor(Monster monster)
		{
			switch (BUC) {
				case BUC.Blessed:
					if (monster.IsPlayer)
						Util.ShowMessage("Wow! This makes you feel better!");
					monster.Attributes.RestoreAllAttributes(monster.IsPlayer);
					break;
				case BUC.Uncursed:
					if (monster.IsPlayer)
						Util.ShowMessage("Wow! This makes you feel good!");
					monster.Attributes.RestoreRandomAttribute(monster.IsPlayer);
					break;
				// Cursed vapor reuses the eye-stinging message from Gain Ability.
				case BUC.Cursed:
					if (monster.IsPlayer)
						Util.ShowMessage("Ulch! That potion smells terrible! Your eyes string!");
					break;
			}
		}
	}
}
