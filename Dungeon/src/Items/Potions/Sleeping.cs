/*
 * Drinking puts the drinker to sleep for a duration set by curse state, longest when cursed;
 * vapors put the target to sleep for a separate roll and abuse Dexterity. The player, or any
 * drinker the player can see, identifies the potion.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class Sleeping : Potion
	{
		protected override string KnownName { get { return "Potion of Sleep"; } }

		public Sleeping(ItemInfo info, ItemId id, Level level) :
			base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Puts you to sleep for a number of turns.\r\nBlessed: 13-23 turns\r\nUncursed: 25-35 turns\r\nCursed: 37-47 turns.\r\n\r\nWhen thrown puts target to sleep for 1-12 turns and abuses dexterity."; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			int turns;
			// Cases run cursed to blessed; any other BUC throws before any effect is applied.
			switch (BUC) {
				case BUC.Cursed:
					turns = Util.RandomBetween(37, 47);
					break;
				case BUC.Uncursed:
					turns = Util.RandomBetween(25, 35);
					break;
				case BUC.Blessed:
					turns = Util.RandomBetween(13, 23);
					break;
				default:
					throw new System.Exception("Unknown BUC");
			}
			monster.Buffs.Sleep.Activate(turns);
			if (monster.IsPlayer) {
				Util.ShowMessage("You feel rather tired.");
			} else if (Level.World.Player.CanSee(monster.Coord)) {
				Util.ShowMessage(string.Format("{0} falls a sleep.", monster.Description));
			}
			if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord)) {
				PotionInfo.Known = true;
			}
		}

		public override void OnVapor(Monster monster)
		{
			// The tiredness message is skipped for a player already asleep, but the sleep buff
			// below is activated either way.
			if (monster.IsPlayer && monster.IsSleeping == false) {
				Util.ShowMessage("You feel rather tired");
			}
			// The player rolls Util.DX(5), other monsters the larger Util.DX(12).
			monster.Buffs.Sleep.Activate(Util.DX(monster.IsPlayer ? 5 : 12));
			monster.Attributes.Dexterity.Abuse();
			if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord)) {
				PotionInfo.Known = true;
			}
		}
	}
}
