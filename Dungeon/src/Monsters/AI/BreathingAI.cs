/*
 * Lets a breathing monster fire its configured breath weapon along a straight beam when the target
 * is in throwable line of sight and not adjacent; otherwise it uses the base monster AI. Every
 * breath setting comes from the monster's BreathingInfo.
 */
using Dungeon.Attacks;
using Dungeon.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Dungeon.Monsters.AI
{
	internal class BreathingAI : MonsterAI
	{
		private BreathingEnemy BreathingEnemy;
		public BreathingAI(BreathingEnemy monster)
			: base(monster)
		{
			this.BreathingEnemy = monster;
		}
		protected override async Task<CommandCompletedArgs> ThinkCore()
		{
			BreathingEnemyExtraInfo extraInfo = this.BreathingEnemy.BreathingInfo;
			// The chance roll happens only once line of sight holds, and DumbDistance above 1
			// keeps the breath from being used point-blank.
			if (base.IsInThrowableLineOfSight && Util.PercentChance(extraInfo.PercentChance) && base.DumbDistance > 1)
			{
				Dungeon.Attacks.Attacks breathAttacks = new Dungeon.Attacks.Attacks();
				breathAttacks.Add(extraInfo.BreathAttack);
				int range = extraInfo.Range;
				bool canBounce = extraInfo.CanBounce;
				ETile tile = extraInfo.Tile;
				List<CoordDirPair> beam = new List<CoordDirPair>(range);
				Coord startCoord = base.Monster.Coord.GetCoordInDir(base.ThrowableDirection);
				// The beam starts one square out; the callback attacks any occupant and applies
				// SquareAffect when one is set, then the filled beam list is drawn with the info's
				// tile.
				Util.DoBeam(base.Monster, startCoord, base.ThrowableDirection, range, canBounce, delegate(Monster monster, Square square)
				{
					if (square.Monster != null)
					{
						breathAttacks.Attack(this.Monster, square.Monster);
					}
					if (extraInfo.SquareAffect != null)
					{
						extraInfo.SquareAffect(square, MagicResLevel.ForSpell(this.Monster));
					}
				}, beam);
				base.Monster.Level.Beam(beam, tile);
				return CommandCompletedArgs.Completed;
			}
			return await base.ThinkCore();
		}
	}
}
