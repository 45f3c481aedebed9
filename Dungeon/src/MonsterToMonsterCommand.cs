/*
 * Wraps a callback that one monster applies to another as a targeted command. A target is valid
 * when its square holds a monster within distance 1 of the source's square, and activation simply
 * invokes the callback with both monsters.
 */
using System.Threading.Tasks;

namespace Dungeon
{
    public class MonsterToMonsterCommand : Command
    {
        public delegate void MonsterCommandFunc(Monster source, Monster target);

        /// <summary>
        /// The callback given at construction, invoked once per activation.
        /// </summary>
        MonsterCommandFunc m_Func;

        override public string CommandName { get { return "MonsterToMonsterCommand"; } }


        public MonsterToMonsterCommand(Monster source, MonsterCommandFunc func) : base(source)
        {
            m_Func = func;
            NeedsTarget = true;
        }

        override public bool IsValidTarget(Square sq)
        {

            // Unlike AttackCommand, distance 0 is accepted here, so a monster on the source's own
            // square also passes.
            return sq != null && sq.Monster != null && Monster.Square.Coord.DumbDistance(sq.Coord) <= 1;
        }

        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            try
            {
                m_Func(Monster, sq.Monster);
                return CommandCompletedArgs.Completed;
            }
            catch (System.Exception ex)
            {
                Util.Assert(false, ex.ToString());
                throw;
            }
        }
    }
}
