/*
 * Rest completes at once without acting, and target validation is left to the base Command.
 */
using System.Threading.Tasks;

namespace Dungeon
{
    public class RestCommand : Command
    {
        override public string CommandName { get { return "Rest"; } }
        public RestCommand(Monster source) : base(source)
        {
            NeedsTarget = false;
        }

        override public bool IsValidTarget(Square sq)
        {
            return base.IsValidTarget(sq);
        }

        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            // This always reports Completed; there is no failure or cancel path.
            return CommandCompletedArgs.Completed;
        }
    }
}
