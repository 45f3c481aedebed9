/*
 * Gives a dragon a chance to cast one of three ranged spells (fire, cold or lightning) when its
 * target is two to four squares away and in throwable line of sight; failing that, it uses the
 * base monster AI. Each spell sends a non-bouncing beam out from the square beside the dragon,
 * damages any monster on the beam's squares, and draws the beam with a matching tile.
 */
using Dungeon;
using Dungeon.Affects;
using Dungeon.Attacks;
using Dungeon.Monsters;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Dungeon.Monsters.AI
{
	internal class DragonAI : MonsterAI
	{
		public DragonAI(Enemy monster)
			: base(monster)
		{
		}
		protected override async Task<CommandCompletedArgs> ThinkCore()
		{
			// The distance must be 2, 3 or 4, and the beam range is set to this same distance.
			if (base.DumbDistance < 5 && base.DumbDistance > 1)
			{
				// The three branches roll in turn. With line of sight and a 20% chance per roll,
				// the odds are fire 20%, cold 0.8 x 0.2 = 16% and lightning 0.8 x 0.8 x 0.2 =
				// 12.8%, leaving 51.2% for the base AI.
				if (Util.PercentChance(20) && base.IsInThrowableLineOfSight)
				{
					List<CoordDirPair> beam = new List<CoordDirPair>(base.DumbDistance);
					Coord startCoord = base.Monster.Coord.GetCoordInDir(base.ThrowableDirection);
					Util.DoBeam(base.Monster, startCoord, base.ThrowableDirection, base.DumbDistance, false, delegate(Monster monster, Square square)
					{
						if (square.Monster != null)
						{
							square.Monster.TakeDamage(new Damage(Util.D6_x4(), DamageType.Fire, AttackType.MagicSpell, this.Monster, null, string.Format("{0}'s fireball", this.Monster.Description), MagicResLevel.ForSpell(this.Monster)));
						}
						// Fire and cold also affect each square on the beam, using the dragon's
						// spell resistance level; lightning only deals damage.
						Dungeon.Affects.Fire.SquareAffect(square, MagicResLevel.ForSpell(this.Monster));
					}, beam);
					base.Monster.Level.Beam(beam, ETile.Fire);
					return CommandCompletedArgs.Completed;
				}
				if (Util.PercentChance(20) && base.IsInThrowableLineOfSight)
				{
					List<CoordDirPair> beam = new List<CoordDirPair>(base.DumbDistance);
					Coord startCoord = base.Monster.Coord.GetCoordInDir(base.ThrowableDirection);
					Util.DoBeam(base.Monster, startCoord, base.ThrowableDirection, base.DumbDistance, false, delegate(Monster monster, Square square)
					{
						if (square.Monster != null)
						{
							square.Monster.TakeDamage(new Damage(Util.D6_x4(), DamageType.Cold, AttackType.MagicSpell, this.Monster, null, string.Format("{0}'s bolt of cold", this.Monster.Description), MagicResLevel.ForSpell(this.Monster)));
						}
						Dungeon.Affects.Freeze.SquareAffect(square, MagicResLevel.ForSpell(this.Monster));
					}, beam);
					base.Monster.Level.Beam(beam, ETile.Cold);
					return CommandCompletedArgs.Completed;
				}
				if (Util.PercentChance(20) && base.IsInThrowableLineOfSight)
				{
					List<CoordDirPair> beam = new List<CoordDirPair>(base.DumbDistance);
					Coord startCoord = base.Monster.Coord.GetCoordInDir(base.ThrowableDirection);
					Util.DoBeam(base.Monster, startCoord, base.ThrowableDirection, base.DumbDistance, false, delegate(Monster monster, Square square)
					{
						if (square.Monster != null)
						{
							square.Monster.TakeDamage(new Damage(Util.D6_x4(), DamageType.Shock, AttackType.MagicSpell, this.Monster, null, string.Format("{0}'s bolt of lightning", this.Monster.Description), MagicResLevel.ForSpell(this.Monster)));
						}
					}, beam);
					base.Monster.Level.Beam(beam, ETile.Lightning);
					return CommandCompletedArgs.Completed;
				}
			}
			return await base.ThinkCore();
		}
	}
}
