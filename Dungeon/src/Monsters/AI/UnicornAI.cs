/*
 * Makes the unicorn keep its distance from the player. Beyond a distance of 10 it wanders at
 * random. Closer in it tries, in order, a melee attack when adjacent, a step away onto a square
 * off the player's line, any step off that line, a step toward the player, and finally a random
 * move. Each option runs only if the ones before failed or were skipped, and several are gated by
 * 85% rolls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Dungeon.Monsters.AI
{
    class UnicornAI : MonsterAI
    {
        #region Constructors

        public UnicornAI(Enemy monster)
            : base(monster)
        {
        }

        #endregion

        #region Methods

        protected async override Task<CommandCompletedArgs> ThinkCore()
        {
            var player = this.Player;
            if(CoordExtensions.DumbDistance(player.Coord, Monster.Coord) > 10)
            {
                // Random Move
                return await MoveCommand.MoveRandomlyAsync(this.Monster);
            }
            else
            {
                // Holds the latest attempt's result; a failed attempt falls through to the next
                // option.
                CommandCompletedArgs results;

                // Melee Attack
                if(CoordExtensions.DumbDistance(player.Coord, Monster.Coord) == 1 
                    && Util.PercentChance(85))
                {
                    // When adjacent, the attack is tried 85% of the time; the other 15% the
                    // unicorn goes straight to retreating.
                    results = await this.MeleeAttackAsync();
                    if(!results.CommandFailed)
                    {
                        return results;
                    }
                }

                // Move away and out of line of shot
                results = await this.MoveAwayAndNotInLineOfShot();
                if(!results.CommandFailed)
                {
                    return results;
                }

                // Move to any spot out of line of shot
                if(Util.PercentChance(85))
                {
                    // This drops the distance test, so it may accept a square closer to the player
                    // as long as it is off the line.
                    results = await this.MoveNotInLineOfShot();
                    if(!results.CommandFailed)
                    {
                        return results;
                    }
                }

                // Move Towards Player
                if(Util.PercentChance(85))
                {
                    // Reached only when both line-avoiding moves failed or were skipped, so 85% of
                    // the time it then closes in.
                    results = await this.MoveTowardsPlayerAsync();
                    if(!results.CommandFailed)
                    {
                        return results;
                    }
                }

                // Random Move
                return await MoveCommand.MoveRandomlyAsync(this.Monster);
            }
        }

        /// <summary>
        /// Collects each neighbouring square that is no nearer the player than the current one and
        /// from which IsDirectionFromPos finds no direction to the player, keeps those with
        /// CanMoveInto true, and tries one at random; returns Failed when none qualify.
        /// </summary>
        async private Task<CommandCompletedArgs> MoveAwayAndNotInLineOfShot()
        {
            var player = this.Player;

            var squares = new List<Square>();
            foreach(Direction direction in Util.AllDirections)
            {
                var otherCoord = Monster.Coord.GetCoordInDir(direction);
                Direction dirToPlayer;
                // Example: at distance 3, neighbours at distance 3 or 4 pass the first test and
                // one at distance 2 is rejected.
                if(otherCoord.DumbDistance(player.Coord)
                        >= Monster.Coord.DumbDistance(player.Coord)
                    && !Util.IsDirectionFromPos( 
                                otherCoord,
                                player.Coord,
                                out dirToPlayer))
                {
                    var otherSquare = Monster.Level.GetExistingSquare(otherCoord);
                    if(otherSquare.CanMoveInto)
                    {
                        squares.Add(otherSquare);
                    }
                }
            }

            if(squares.Count <= 0)
            {
                return CommandCompletedArgs.Failed;
            }
            // Util.Random.Next(Count) picks an index from 0 to Count − 1, so each candidate is
            // equally likely.
            return await this.Monster.MoveCommand.TryMoveOneSquareAsync(squares[Util.Random.Next(squares.Count)]);
        }

        /// <summary>
        /// Same search as MoveAwayAndNotInLineOfShot without the no-nearer test, so any enterable
        /// neighbour off the player's line qualifies.
        /// </summary>
        async private Task<CommandCompletedArgs> MoveNotInLineOfShot()
        {
            // The player is reached through the level's world here instead of this.Player.
            var player = this.Monster.Level.World.Player;

            var squares = new List<Square>();
            foreach(Direction direction in Util.AllDirections)
            {
                var otherCoord = Monster.Coord.GetCoordInDir(direction);
                Direction dirToPlayer;
                if(!Util.IsDirectionFromPos(
                                otherCoord,
                                player.Coord,
                                out dirToPlayer))
                {
                    var otherSquare = Monster.Level.GetExistingSquare(otherCoord);
                    if(otherSquare.CanMoveInto)
                    {
                        squares.Add(otherSquare);
                    }
                }
            }

            if(squares.Count <= 0)
            {
                return CommandCompletedArgs.Failed;
            }
            return await this.Monster.MoveCommand.TryMoveOneSquareAsync(squares[Util.Random.Next(squares.Count)]);
        }

        #endregion
    }
}
