/*
 * Moves monsters one square at a time and drives automatic runs through halls and rooms. After
 * SetDirection, AutoMoveCommand's first activation follows the passage from the square ahead until
 * it reaches a fork, a dead end, a side opening, or a change between room and hall, and stores
 * that point as its target. Each activation, including the first, then takes one step towards the
 * target using MoveCommand's static checks. MoveCommand.IsValidTarget decides which squares may be
 * entered, and DoActivateAsync performs one step, handling overload, squares that refuse exit,
 * random movement and bumps into unseen monsters.
 */
using System;
using System.Linq;
using Dungeon.Platform;
using System.Threading.Tasks;

namespace Dungeon
{
    public class AutoMoveCommand : Command
    {
        /// <summary>
        /// Direction is the current heading and turns as the traced path bends. Target stays Nil
        /// until an activation computes the stopping point, and SetDirection clears it so that the
        /// path is traced again.
        /// </summary>
        Direction Direction;
        Coord Target = Coord.Nil;

        public AutoMoveCommand(Monster source)
            : base(source)
        {
            NeedsTarget = false;
        }

        public override string CommandName
        {
            get { return "AutoMove"; }
        }

        public void SetDirection(Direction dir)
        {
            Direction = dir;
            Target = Coord.Nil;
        }

        /// <summary>
        /// The passed square is ignored; the square one step in Direction from the monster is
        /// tested instead.
        /// </summary>
        public override bool IsValidTarget(Square sq)
        {
            if (Monster.IsBlind)
            {
                return false;
            }

            Coord pos = Monster.Coord.GetCoordInDir(Direction);
            sq = Monster.Level.GetExistingSquare(pos);
            if (sq == null)
            {
                return false;
            }

            if (!Monster.IsAlive)
            {
                return false;
            }

            return sq.CanMoveIntoIfNoMonster;
        }

        //Note that room square is definitionally different than sq.IsRoom (which includes halls)
        private bool? IsRoomForAutoMove(Square sq)
        {
            // There are three states: false for non-room squares, null for room squares that were
            // once wall, and true for other room squares. The traced run stops when this value
            // changes.
            if (!sq.IsRoom)
            {
                return false;
            }
            if (sq.IsRoom && sq.WasEverWall)
            {
                //This is what distiguishes an x hall from a normal hall
                return null;
            }
            return true;
        }


        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            // The argument is replaced by the square ahead, and the trace starts from that square,
            // not from the monster's own position.
            Coord pos = Monster.Coord.GetCoordInDir(Direction);
            sq = Monster.Level.GetExistingSquare(pos);

            if (Target.IsNil())
            {
                if (sq.IsNil)
                {
                    return CommandCompletedArgs.Canceled;
                }

                Direction nextDir = Direction;
                bool? roomState = IsRoomForAutoMove(sq);
                // Candidate headings are kept in priority order: straight, the two adjacent
                // directions, and, only outside rooms, the directions adjacent to those.
                Direction[] forks = new Direction[5];
                bool done;

                do
                {
                    forks[0] = Direction;
                    Util.AdjacentDirections(Direction, out forks[1], out forks[2]);

                    //Exclude sideways if in room
                    if (!sq.IsRoom)
                    {
                        Util.AdjacentDirections(forks[1], out forks[3], out _);
                        Util.AdjacentDirections(forks[2], out _, out forks[4]);
                    }
                    else
                    {
                        forks[3] = Direction.None;
                        forks[4] = Direction.None;
                    }


					var moveable = Util.AllDirections.Where(dir => dir != Direction.None && 
					                                        Monster.Level.GetExistingSquare(pos.GetCoordInDir(dir)).CanMoveIntoIfNoMonster).ToList();

                    var possibles = forks.Intersect(moveable).ToList();
                    // Example: a plain corridor leaves one open candidate, so the count is 1 and
                    // the run continues. A dead end gives 0, and a junction with three or more
                    // open candidates stops the trace.
                    var count = possibles.Count;

                    //found a fork
                    done = count == 0 || count > 2;
                    if (!done)
                    {
                        // Takes the first open candidate in forks order, so going straight is
                        // preferred over any turn.
                        nextDir = possibles.First();

                        //next move is something we could continue to follow i.e. the side room
                        if (moveable.Any(dir => !Util.IsEqualOrAdjacent(dir, nextDir) && !Util.IsEqualOrAdjacent(dir, Util.OpositeDir(Direction))))
                        {
                            done = true;
                        }
                    }

                    if (!done)
                    {
                        Square nextSq = Monster.Level.GetExistingSquare(pos.GetCoordInDir(nextDir));
                        // While the state is still null (the run began on a once-wall room
                        // square), it is taken from the first step, so that step alone does not
                        // end the run.
                        if (roomState == null)
                        {
                            roomState = IsRoomForAutoMove(nextSq);
                        }

                        bool? nextRoomState = IsRoomForAutoMove(nextSq);
                        if (nextRoomState != roomState)
                        {
                            done = true;
                        }

                        // The step is taken even when the room state changed, so the target
                        // becomes the first square of the new area.
                        Direction = nextDir;
                        pos = pos.GetCoordInDir(nextDir);
                        sq = nextSq;
                    }
                } while (!done);
                this.Target = pos;
            }

            Coord Next = Monster.GetMovePositionTowards(Target);
            Square nextSquare = Monster.Level.GetExistingSquare(Next);

            //In addition to going towards the target, this prevents the player from entering the dangerous squares - i.e. other players intentions
            //Of course, via waits, players can still end up next to one another.
            if (!MoveCommand.IsValidTarget(Monster, nextSquare))
            {
                return CommandCompletedArgs.Canceled;
            }

            var ret = await MoveCommand.DoActivateAsync(Monster, nextSquare);
            if (ret.CommandFailed || ret.CommandCanceled)
            {
                return ret;
            }
            // A successful step always reports Continue, so the run ends only when a later step
            // returns Canceled or Failed.
            return CommandCompletedArgs.Continue;
        }
    }

    public class MoveCommand : Command
    {
        public static async Task<CommandCompletedArgs> DoActivateAsync(Monster monster, Square sq)
        {
            CommandCompletedArgs ret;
            // Only players are checked for overload, and this check runs before any other.
            if (monster.IsPlayer && monster.EncumbranceState >= Monsters.Encumbrance.State.Overloaded)
            {
                Util.ShowMessage("You strain under the weight of your own load.");
                return CommandCompletedArgs.Failed;
            }

            if (!monster.Square.AttemptMoveOutOf())
            {
                return CommandCompletedArgs.Failed;
            }

            //Used for confused monsters, etc 
            //Used for Immobilized Players
            if (monster.ShouldMoveRandomly())
            {
                // If no random direction works, the result is Failed and execution falls through
                // to the requested move.
                ret = await MoveRandomlyAsync(monster);
                if (!ret.CommandFailed)
                {
                    return ret;
                }
            }

            //Hit invisible monster = quasimove
            if (monster.Coord.DumbDistance(sq.Coord) == 1 && sq.Monster != null &&
                     !sq.Monster.CanBeSeenBy(monster) && !sq.Monster.OnBumpedIntoBy(monster))
            {
                // When OnBumpedIntoBy returns false, the bump spends the action without moving.
                // IsValidTarget lets such squares through because their occupant is unseen.
                return CommandCompletedArgs.Completed;
            }

            // A refused move still returns Completed, so the turn is spent.
            if (!monster.MoveTowards(sq.Coord))
            {
                return CommandCompletedArgs.Completed;
            }


            //Uh oh this screws up targetting
            if (sq.Coord != monster.Coord)
            {
                // If the monster has not reached sq, Continue is returned and no sound plays.
                return CommandCompletedArgs.Continue;
            }

            //Audio Feedback hook -- sneak around silently; or incorporate sneaky feet
            if (!monster.IsLevitating && !monster.IsStealthy)  //trying to conserve
            {
                Platform.Platform.PlayRandomSound(ESoundSet.Move, monster.Coord, monster.Level.World.Player);
            }

            return CommandCompletedArgs.Completed;
        }

        protected override Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            return DoActivateAsync(Monster, sq);
        }


        public static async Task<CommandCompletedArgs> MoveRandomlyAsync(Monster monster)
        {
            //Calculate a random direction to move into
            int startDir = Util.Random.Next(Util.AllDirections.Length);
            Direction randomMove = Direction.None;
            for (int i = 0; i < Util.AllDirections.Length; i++)
            {
                randomMove = Util.AllDirections[(i + startDir) % Util.AllDirections.Length];
                Square newSq = monster.Level.GetExistingSquare(monster.Coord.GetCoordInDir(randomMove));
                if (!IsValidTarget(monster, newSq))
                {
                    continue;
                }
                return await DoActivateAsync(monster, newSq);
            }
            return CommandCompletedArgs.Failed;
        }

        public MoveCommand(Monster source)
            : base(source)
        {
            NeedsTarget = true;
        }

        public override string CommandName
        {
            get { return "Move"; }
        }

        public override bool IsValidTarget(Square sq)
        {
            return IsValidTarget(Monster, sq);
        }

        public static bool IsValidTarget(Monster monster, Square sq)
        {
            if (sq == null)
            {
                return false;
            }
            if (!monster.IsAlive)
            {
                return false;
            }
            if (monster.IsPlayer)
            {
                // Players may not enter unexplored squares unless they are blind.
                if (!sq.IsExplored && !monster.IsBlind)
                {
                    return false;
                }
            }
            // For an adjacent square, an occupant blocks the move if the square is not visible or
            // the occupant is visible. A visible square holding an unseen monster passes, which
            // leads to the bump case in DoActivateAsync.
            if (monster.Coord.DumbDistance(sq.Coord) == 1)
            {
                if (!monster.CanSee(sq.Coord) && sq.Monster != null)
                {
                    return false;
                }
                if (monster.CanSee(sq.Coord) && sq.Monster != null && sq.Monster.CanBeSeenBy(monster))
                {
                    return false;
                }
            }
            return sq.CanMoveIntoIfNoMonster;
        }

        public async Task<CommandCompletedArgs> TryMoveOneSquareAsync(Square sq)
        {
            // Checking here returns Failed instead of tripping the Invalid Target assertion inside
            // ActivateAsync.
            if (!this.IsValidTarget(sq))
            {
                return CommandCompletedArgs.Failed;
            }

            return await this.ActivateAsync(sq);
            
        }

        public async Task<CommandCompletedArgs> MoveTowardsAsync(Coord newPos)
        {
            Coord move = this.Monster.GetMovePositionTowards(newPos);
            if (move.IsNil())
            {
                return CommandCompletedArgs.Failed;
            }
            return await TryMoveOneSquareAsync(this.Monster.Level.GetExistingSquare(move));
        }
    }
}
