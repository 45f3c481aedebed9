/*
 * Long rest queues 49 Rest moves on the monster and then performs one rest immediately, which
 * makes 50 rests in all.
 */
using System;
using System.Threading.Tasks;

namespace Dungeon
{
    public class LongRestCommand : Command
    {
        override public string CommandName { get { return "Long Rest"; } }
        public LongRestCommand(Monster source) : base(source)
        {
            NeedsTarget = false;
        }
        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            try
            {
                // One RestCommand instance is shared by every queued move and by the immediate
                // activation.
                RestCommand cmd = new RestCommand(Monster);
                for (int j = 0; j < 49; j++) // 50 turns total
                {
                    Monster.AddMove(cmd, sq);
                }
                // The immediate rest's result becomes this command's result; the queued moves are
                // left to the monster's move queue.
                return await cmd.ActivateAsync(sq);
            }
            catch (Exception ex)
            {
                Util.Assert(false, ex.ToString());
                throw;
            }
        }
    }
}
