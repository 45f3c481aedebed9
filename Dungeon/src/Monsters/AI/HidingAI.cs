/*
 * Makes a hiding monster conceal itself on a square holding items when the player is far off and
 * cannot see it, first walking toward a nearby item square if needed; in every other case it uses
 * the base monster AI.
 */
using Dungeon.Commands;
using System;
using System.Threading.Tasks;
namespace Dungeon.Monsters.AI
{
	internal class HidingAI : MonsterAI
	{
		private HidingEnemy HidingEnemy;
		public HidingAI(HidingEnemy monster)
			: base(monster)
		{
			this.HidingEnemy = monster;
		}
		protected override async Task<CommandCompletedArgs> ThinkCore()
		{
			// While Hiding is set, the turn ends without any action.
			if (this.HidingEnemy.Hiding)
			{
				return CommandCompletedArgs.Completed;
			}
			bool farAndUnseen = this.Monster.Coord.DumbDistance(this.Monster.Level.World.Player.Coord) > 5 && !this.Monster.Level.World.Player.CanSee(this.Monster.Coord);
			if (this.Monster.Square.HasItems && farAndUnseen)
			{
				this.HidingEnemy.Hiding = true;
				return CommandCompletedArgs.Completed;
			}
			if (farAndUnseen)
			{
				Square sqTarget = null;
				// The predicate records the first square with items and returns false, which
				// stops the search at that square.
				Patterns.FindInSquares(this.Monster.Square, Patterns.Pattern_Circle3, Patterns.Options.Default, (Square sq) => !(sq.HasItems && (sqTarget = sq) != null));
				if (sqTarget != null)
				{
					// A failed move falls through to the base AI, so the monster still acts this
					// turn.
					CommandCompletedArgs commandCompletedArgs = await this.Monster.MoveCommand.MoveTowardsAsync(sqTarget.Coord);
					if (!commandCompletedArgs.CommandFailed)
					{
						return commandCompletedArgs;
					}
				}
			}
			return await base.ThinkCore();
		}
	}
}
