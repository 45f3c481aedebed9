/*
 * Lets a monster drink from a fountain on its own square, with no target. The command fails when
 * the square's feature is not a Fountain, or when the player is Stressed or worse by encumbrance;
 * otherwise it awaits the fountain's DrinkFrom for this monster.
 */
using Dungeon.Features;
using System;
using System.Threading.Tasks;

namespace Dungeon
{
  public class DrinkHereCommand : Command
  {
    public override string CommandName
    {
      get
      {
        return "Drink";
      }
    }

    public DrinkHereCommand(Monster source) : base(source)
    {
      NeedsTarget = false;
    }

    protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
    {
      try
      {
        // The `is Fountain` test already yields false for null, so either half alone rejects an
        // empty square.
        if (Monster.Square.Feature == null || !(Monster.Square.Feature is Fountain))
        {
          if (Monster.IsPlayer)
          {
            Util.ShowMessage("There is no fountain here.");
          }
          return CommandCompletedArgs.Failed;
        }

        // Only the player is blocked by load, and the check covers Stressed and every state
        // ordered above it.
        if (Monster.IsPlayer && Monster.EncumbranceState >= Monsters.Encumbrance.State.Stressed)
        {
          Util.ShowMessage("You strain under the weight of your own load.");
          return CommandCompletedArgs.Failed;
        }

        var fountain = (Fountain)Monster.Square.Feature;
        await fountain.DrinkFrom(Monster);
        return CommandCompletedArgs.Completed;
      }
      catch (Exception ex)
      {
        // Any exception is reported through an assertion carrying its text, then rethrown
        // unchanged to the caller.
        Util.Assert(false, ex.ToString());
        throw;
      }
    }
  }
}
