/*
 * Drives an exploding monster: if it is more than one step from the player it first tries to close
 * in, and if already adjacent or the move fails it tries to set off its own Explode on the
 * player's square.
 */
using System;
using System.Threading.Tasks;


namespace Dungeon.Monsters.AI
{
    class ExplodingAI : MonsterAI
    {
        #region Properties

        ExplodingEnemy ExplodingEnemy;

        #endregion

        #region Constructors

        public ExplodingAI(ExplodingEnemy monster)
            : base(monster)
        {
            ExplodingEnemy = monster;
        }

        #endregion

        #region Methods

        protected async override Task<CommandCompletedArgs> ThinkCore()
        {
            if(this.DumbDistance > 1)
            {
                var moveResult = await this.MoveTowardsPlayerAsync();
                if(!moveResult.CommandFailed)
                {
                    return moveResult;
                }
            }

            // The explosion fires only when the command accepts the square at ThinkPlayerCoord as
            // a valid target; otherwise the turn is reported as failed.
            var square = Monster.Level.GetExistingSquare(ThinkPlayerCoord);
            var attack = new MonsterToMonsterCommand(Monster,
                                                     new MonsterToMonsterCommand.MonsterCommandFunc(ExplodingEnemy.Explode));
            if(attack.IsValidTarget(square))
            {
                return await attack.ActivateAsync(square);
            }

			return CommandCompletedArgs.Failed;
		}

		#endregion
	}
}
