/*
 * Drinking paralyses the drinker for a duration set by curse state, longer when cursed; thrown
 * vapors paralyse for a separate roll and abuse Dexterity. The player's messages change when
 * levitating, and any drinker or vapor target the player can see identifies the potion.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class Paralysis : Potion
	{
		protected override string KnownName { get { return "Potion of Paralysis"; } }

		public Paralysis(ItemInfo info, ItemId id, Level level)
			: base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Makes you unable to move for a period of time.\r\nBlessed: 13-22 turns\r\nUncursed: 25-34 turns\r\nCursed: 37-46 turns.\r\nWhen thrown paralyzes target for 1-25 turns., and abuses dexterity."; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			int paraylizedFor;
			switch (BUC) {
				case BUC.Blessed:
					paraylizedFor = Util.RandomBetween(13, 22);
					break;
				case BUC.Uncursed:
					paraylizedFor = Util.RandomBetween(25, 34);
					break;
				case BUC.Cursed:
					paraylizedFor = Util.RandomBetween(37, 46);
					break;
				default:
					throw new System.Exception("Unknown BUC");
			}

			if (monster.IsPlayer) {
				if (monster.IsLevitating) {
					Util.ShowMessage("You are motionlessly suspended");
				} else {
					Util.ShowMessage("You are frozen in place!");
				}
			} else if (Level.World.Player.CanSee(monster.Coord)) {
				Util.ShowMessage(string.Format("{0} appears frozen in place!", monster.Description));
			}
			// The buff is activated whoever drinks it; the messages above only decide what the
			// player is told.
			monster.Buffs.Paralysis.Activate(paraylizedFor);

			if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord)) {
				PotionInfo.Known = true;
			}
		}

		public override void OnVapor(Monster monster)
		{
			// The player rolls Util.DX(5) while other monsters roll Util.DX(25), a larger die for
			// non-players.
			monster.Buffs.Paralysis.Activate(Util.DX(monster.IsPlayer ? 5 : 25));
			if (monster.IsPlayer) {
				if (monster.IsLevitating) {
					Util.ShowMessage("You are momentarialy motionlessly suspended");
				} else {
					Util.ShowMessage("You are momentarialy frozen in place!");
				}
			} else if (Level.World.Player.CanSee(monster.Coord)) {
				Util.ShowMessage(string.Format("{0} appears momentarialy frozen in place!", monster.Description));
			}
			if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord)) {
				PotionInfo.Known = true;
			}
			// Dexterity is abused whether or not anyone saw the effect, after identification has
			// been decided.
			monster.Attributes.Dexterity.Abuse();
		}
	}
}
