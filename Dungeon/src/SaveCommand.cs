/*
 * Saves the whole world through the monster's level and completes with no movement cost, so saving
 * does not use up a turn. It needs no target and stays allowed while incapacitated.
 */
using System;
using System.Threading.Tasks;

namespace Dungeon
{
  public class SaveCommand : Command
  {
    public override string CommandName
    {
      get
      {
        return "Save";
      }
    }

    public override string FullCommandDescription
    {
      get
      {
        return "Save";
      }
    }

    public override bool AllowWhileIncapacited
    {
      get
      {
        return true;
      }
    }

    public SaveCommand(Monster monster) : base(monster)
    {
      NeedsTarget = false;
    }

    protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
    {
      try
      {
        // The save is awaited, so completion is reported only after it has finished; a thrown
        // error is asserted and then rethrown.
        await Monster.Level.World.SaveWorldAsync();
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
