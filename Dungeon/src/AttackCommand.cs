/*
 * Implements a monster's attack as a command that needs a target square. IsValidTarget accepts a
 * square only when the attacker is alive, the square holds a monster of the other allegiance, the
 * square is in range, and the square is explored (or the attacker is blind). On activation, an
 * overtaxed player fails, and a monster that should move randomly tries a random move first. The
 * player must confirm before hitting a friendly Enemy, and then the monster's attack table
 * resolves the hit.
 */
using System;
using System.Threading.Tasks;
using Dungeon.Monsters;
using Dungeon.Platform;

namespace Dungeon
{
    public class AttackCommand : Command
    {
        override public string CommandName { get { return "Attack"; } }
        /// <summary>
        /// Maximum DumbDistance at which a target still counts as in range; it is set once by the
        /// constructor.
        /// </summary>
        protected int Range { get; set; }

        public AttackCommand(Monster source, int range) : base(source)
        {
            NeedsTarget = true;
            Range = range;
        }
        
        /// <summary>
        /// A square is in range only when its distance is from 1 to Range inclusive; distance 0 is
        /// the attacker's own coordinate, so with Range 1 only adjacent squares qualify.
        /// </summary>
        protected bool IsInRange(Square sq)
        {
            var dist = Monster.Coord.DumbDistance(sq.Coord);
            if (dist == 0 || dist > this.Range)
            {
                return false;
            }
            return true;
        }

        override public bool IsValidTarget(Square sq)
        {
            if (sq == null)
            {
                return false;
            }
            if (!Monster.IsAlive)
            {
                return false;
            }
            if (sq.Monster == null)
            {
                return false;
            }
            // Unexplored squares are rejected unless the attacker is blind, so a blind attacker
            // can still swing at squares it has not explored.
            if (!sq.IsExplored && !Monster.IsBlind)
            {
                return false;
            }
            if (!IsInRange(sq))
            {
                return false;
            }
            if (Monster.IsPlayer == sq.Monster.IsPlayer)
            {
                return false; // Cannot attack those of same allegiance
            }
            return true;
        }

        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            try
            {
                // Only players are checked here: at Overtaxed or worse the attack fails with a
                // message, while other monsters skip this check.
                if (Monster.IsPlayer && Monster.EncumbranceState >= Encumbrance.State.Overtaxed)
                {
                    Util.ShowMessage("You strain under the weight of your own load.");
                    return CommandCompletedArgs.Failed;
                }

                // A random move replaces the attack when it succeeds; only if that move fails does
                // control fall through to the attack.
                if (Monster.ShouldMoveRandomly())
                {
                    CommandCompletedArgs commandCompletedArgs = await MoveCommand.MoveRandomlyAsync(Monster);
                    if (!commandCompletedArgs.CommandFailed)
                    {
                        return commandCompletedArgs;
                    }
                }

                var targetMonster = sq.Monster;
                var targetEnemy = targetMonster as Enemy;
                // Only the player is asked about attacking a friendly Enemy, and declining returns
                // Canceled rather than Failed.
                if (Monster.IsPlayer && targetEnemy != null && targetEnemy.IsFriendly)
                {
                    bool confirmed = await Platform.Platform.Instance.ShowYesNoMessageAsync(string.Format("Are you sure you want to attack {0}?", targetEnemy.Description));
                    if (!confirmed)
                    {
                        return CommandCompletedArgs.Canceled;
                    }
                }

                Monster.Info.Attacks.Attack(Monster, sq.Monster);
                return CommandCompletedArgs.Completed;
            }
            catch (Exception ex)
            {
                // The exception trips an assertion and is then rethrown unchanged to the caller.
                Util.Assert(false, ex.ToString());
                throw;
            }
        }
    }
}
