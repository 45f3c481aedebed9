/*
 * Drinking raises every attribute when blessed or one random attribute when uncursed; breathing
 * the vapors instead restores reduced attributes on the same blessed/uncursed split. Cursed
 * potions only print a message to the player, and only the player identifies the potion.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]   
	public class GainAbility : Potion
	{
		protected override string KnownName { get { return "Potion of Gain Ability"; } }

		public GainAbility(ItemInfo info, ItemId id, Level level)
			: base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Blessed: Increases all attributes.\r\nUncursed: Increases a random attribute.\r\nHas same effect when thrown."; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			// No default branch here: a BUC value outside the three cases does nothing rather than
			// throwing.
			switch (BUC) {	
				case BUC.Blessed:
					monster.Attributes.IncreaseAllAttributes(monster.IsPlayer);
					break;
				case BUC.Uncursed:
					monster.Attributes.IncreaseRandomAttribute(monster.IsPlayer);
					break;
				case BUC.Cursed:
					if (monster.IsPlayer)
						Util.ShowMessage("Ulch! That potion tasted foul!");
					break;
			}
			if (monster.IsPlayer) {
				PotionInfo.Known = true;
			}
		}

		public override void OnVapor(Monster monster)
		{
			// Vapor calls the Restore methods, not the Increase methods used when drinking.
			switch (BUC) {	
				case BUC.Blessed:
					monster.Attributes.RestoreAllAttributes(monster.IsPlayer);
					break;
				case BUC.Uncursed:
					monster.Attributes.RestoreRandomAttribute(monster.IsPlayer);
					break;
				case BUC.Cursed:
					if (monster.IsPlayer)
						Util.ShowMessage("Ulch! That potion smells terrible! Your eyes string!");
					break;
			}
			if (monster.IsPlayer) {
				PotionInfo.Known = true;
			}
		}
	}
}
