/*
 * On every third world turn, a queen bee walks randomly from its own square through room squares
 * until it finds one a monster can enter, and spawns a killer bee there. Each spawn raises the
 * queen's own physical weapon damage by 1 to 3. The new bee copies that running total as its
 * weapon damage and also gains it as extra maximum and current health.
 */
namespace Dungeon.Monsters {
	using System.Runtime.Serialization;
	using System.Linq;
	using Dungeon.Monsters.Attachments;

	[DataContract]
	public class QueenBee : Enemy {
		public QueenBee(MonsterInfo info, MonsterId id, Level level)
			: base(info, id, level) {
		}

		protected override void OnTurnDone() {
			if (this.Level.World.Turn % 3 != 0)
				return;

			Coord coord = this.Coord;
			Square exSqr;
			// The walk stops without spawning as soon as it reaches a nil coordinate, a missing
			// square, a non-room square, or a square that was ever a wall.
			while ((!CoordExtensions.IsNil(coord)
				&& ((exSqr = Level.GetExistingSquare(coord)) != null)
				&& !exSqr.IsNil)
				&& exSqr.IsRoom
				&& !exSqr.WasEverWall
			) {
				if (exSqr.CanMoveInto) {
					WeaponDamage weaponDamage = this.MonsterAttachments.OfType<WeaponDamage>().FirstOrDefault();
					// The first spawn adds a zero-damage attachment, which the increase below then
					// raises.
					if (weaponDamage == null) {
						this.MonsterAttachments.Add(new WeaponDamage() { Amount = 0, DamageType = DamageType.Physical });
						weaponDamage = this.MonsterAttachments.OfType<WeaponDamage>().FirstOrDefault();
					}
					weaponDamage.Amount += Util.RandomBetween(1, 3);

					var bee = this.Level.MonsterLookup.CreateMonster(Constants.Monsters.KillerBee, this.Level).GetMonster(this.Level);
					bee.MonsterAttachments.Add(new WeaponDamage() { Amount = weaponDamage.Amount, DamageType = DamageType.Physical });
					bee.Health.IncreaseMax(weaponDamage.Amount);
					bee.Health.GainHealth(weaponDamage.Amount);
					bee.Create(coord, this.Level, MonsterGenerationType.NoGroups);
					// A sleeping queen's bees also start asleep.
					if (IsSleeping)
						bee.Buffs.Sleep.Activate(-1);
					break;
				}
				coord = coord.GetCoordInDir(Util.RandomDirection());
			}
			base.OnTurnDone();
		}
	}
}
