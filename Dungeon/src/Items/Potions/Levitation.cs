/*
 * Drinking starts the levitation buff for a random duration (250 to 299 turns blessed, 10 to 149
 * otherwise) after announcing it to the player or describing a visible drinker. A cursed potion
 * also either moves the player up a linked staircase by awaiting a level change, or damages the
 * drinker against the ceiling. Vapors do nothing.
 */
using Dungeon.Features;
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Items.Potions
{
	[DataContract]
	public class Levitation : Potion
	{
		protected override string KnownName { get { return "Potion of Levitation"; } }

		public Levitation(ItemInfo info, ItemId id, Level level)
			: base(info, id, level)
		{
		}

		protected override string PotionDescription
		{
			get { return "Causes you to levitate.\r\nBlessed: 250-299 turns\r\nUncursed: 10-149 turns\r\nCursed: 10-149 turns.  Causes you to hit your head."; }
		}

		public async override Task OnDrinkAsync(Monster monster)
		{
			if (monster.IsPlayer) {
				if (monster.IsHallucinating) {
					Util.ShowMessage("Up, up, and awaaaay! You're walking on air!");
				} else {
					Util.ShowMessage("You start to float in the air!");
				}
			} else if (Level.World.Player.CanSee(monster.Coord)) {
				Util.ShowMessage(string.Format("{0} starts floating in the air!", monster.Description));
			}

			// Identification happens before the BUC switch, so the potion is marked known even
			// when the switch later throws.
			if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord)) {
				this.PotionInfo.Known = true;
			}

			int levitationTime;
			switch (BUC) {
				case BUC.Blessed:
					levitationTime = Util.RandomBetween(250, 299);
					monster.Buffs.Levitation.Activate(levitationTime);
					break;
				case BUC.Uncursed:
					levitationTime = Util.RandomBetween(10, 149);
					monster.Buffs.Levitation.Activate(levitationTime);
					break;
				// A cursed potion still levitates. On normal up-stairs with a linked level it
				// carries the player up the stairs. Anywhere else, or for a monster, it hits its
				// head on the ceiling instead.
				case BUC.Cursed:
					levitationTime = Util.RandomBetween(10, 149);
					monster.Buffs.Levitation.Activate(levitationTime);

					var stairs = monster.Square.Feature as Stairs;
					// All four conditions are needed: a player, a Stairs feature on the square, a
					// destination level, and an up-stairs link; failing any one falls through to
					// the ceiling hit.
					if (monster.IsPlayer && stairs != null && stairs.LevelLink.ToLevel != null && stairs.LevelLink.Type == LevelLink.ConnectionType.Upstairs) {
						Util.ShowMessage("{0} up the stairs.", Strings.YouVerb(monster, "float"));
						await Level.World.SetCurrentLevelAsync(stairs.LevelLink.ToLevel);
					} else {
						bool wearingHelm = false;
						// Any equipped item in the Helm slot counts; the loop keeps scanning after
						// finding one.
						foreach (var equipment in monster.Equipment) {
							if (equipment.Slot == EquipmentSlot.Helm) {
								wearingHelm = true;
							}
						}

						// A helm fixes the damage at exactly 1; without one it is drawn from 1 to
						// 10 via RandomBetween.
						int dmg = wearingHelm ? 1 : Util.RandomBetween(1, 10);
						if (monster.IsPlayer) {
							if (wearingHelm) {
								Util.ShowMessage("You hit your head on the ceiling. Luckly you are wearing a hat. [{0} damage]", dmg);
							} else {
								Util.ShowMessage("You hit your head on the ceiling. [{0} damage]", dmg);
							}
						} else if (Level.World.Player.CanSee(monster.Coord)) {
							Util.ShowMessage(string.Format("{0} hits its head on the ceiling. [{1} damage]", monster.Description, dmg));
						}
						// Applied as unblockable damage and attack types with trap-level magic
						// resistance and no source objects.
						monster.TakeDamage(new Damage(dmg, DamageType.Unblockable, AttackType.Unblockable, null, null, "hitting your head on the ceiling.", MagicResLevel.ForTrap()));
					}
					break;
				default:
					throw new Exception("Unknown BUC");
			}
		}

		public override void OnVapor(Monster monster)
		{
		}
	}
}
