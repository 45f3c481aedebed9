/*
 * Drinking rolls 8, 6 or 4 d4 of healing by curse state, exercises Constitution, and when blessed
 * also cures food poisoning and illness. A non-cursed roll that would pass maximum HP raises the
 * maximum by 1 and fills health to it. The player or a seen drinker identifies the potion; vapors
 * heal 2d4.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class Healing : Potion
	{
		protected override string KnownName { get { return "Potion of Healing"; } }

		public Healing(ItemInfo info, ItemId id, Level level)
			: base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Blessed: +8d4 HP + cures food poisoning\r\nUncursed: +6d4 HP\r\nCursed: +4d4 HP\r\nMay increase max HP\r\nExercises Constitution\r\nWhen thrown target gains 2d4 HP."; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			int numD4;
			switch (BUC) {
				case BUC.Blessed:
					numD4 = 8;
					break;
				case BUC.Uncursed:
					numD4 = 6;
					break;
				case BUC.Cursed:
					numD4 = 4;
					break;
				default:
					throw new System.Exception("Unknown BUC");
			}

			int healed = 0;
			for (int i = 0; i < numD4; i++) {
				healed += Util.D4();
			}

			bool healedMax = false;
			// Example: uncursed at 95 of 100 HP rolling 12 overflows, so the max becomes 101 and
			// healed drops to 101 - 95 = 6. Cursed potions never take this branch and pass the
			// full roll to GainHealth.
			if (monster.Health.Current + healed > monster.Health.Max && BUC != BUC.Cursed) {
				healedMax = true;
				monster.Health.IncreaseMax(1);
				healed = monster.Health.Max - monster.Health.Current;
				monster.GainHealth(healed);
			} else {
				monster.GainHealth(healed);
			}

			monster.Attributes.Constitution.Exercise();

			if (BUC == BUC.Blessed) {
				if (monster.HasFoodPoison) {
					monster.Buffs.FoodPoision.Cure();
				}
				if (monster.IsIll) {
					monster.Buffs.Illness.Cure();
				}
			}

			if (monster.IsPlayer) {
				Util.ShowMessage("You feel better. [+{0}HP]{1}", healed, healedMax ? " [+1 Max]" : "");
			} else if (Level.World.Player.CanSee(monster.Coord)) {
				Util.ShowMessage("{0} looks better. [+{1}HP]{2}", monster.Description, healed, healedMax ? " [+1 Max]" : "");
			}

			if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord)) {
				PotionInfo.Known = true;
			}
		}

		public override void OnVapor(Monster monster)
		{
			monster.GainHealth(Util.XDX(2, 4));
		}
	}
}
