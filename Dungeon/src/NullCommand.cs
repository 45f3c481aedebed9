/*
 * Command that does nothing and completes at once with no movement cost. It needs no target and
 * stays available while the monster is incapacitated or dead, so it can be issued in any state.
 */
using System;
using System.Threading.Tasks;

namespace Dungeon
{
  public class NullCommand : Command
  {
    public override string CommandName
    {
      get
      {
        return "Null Command";
      }
    }

    public override string FullCommandDescription
    {
      get
      {
        return "Null Command";
      }
    }

    public override bool AllowWhileIncapacited
    {
      get
      {
        return true;
      }
    }

    public override bool IsAvailiableWhileDead
    {
      get
      {
        return true;
      }
    }

    public NullCommand(Monster monster) : base(monster)
    {
      NeedsTarget = false;
    }

    /// <summary>
    /// The try/catch follows the same pattern as the other commands, but the body holds only a
    /// return.
    /// </summary>
    protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
    {
      try
      {
        return CommandCompletedArgs.CompletedNoMovementCost;
      }
      catch (Exception ex)
      {
        Util.Assert(false, ex.ToString());
        throw;
      }
    }
  }
}
