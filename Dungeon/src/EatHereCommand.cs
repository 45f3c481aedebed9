/*
 * Lets a monster eat food lying on its own square by gathering the floor's comestibles, asking
 * which one to eat, and handing the choice to a new EatCommand on the same square. The checks run
 * in a fixed order: the player's encumbrance first, then whether any food exists, then levitation.
 * Because of that order, an empty floor reports "no food" even for a levitating monster.
 */
using Dungeon.Items.Comestibles;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Dungeon
{
  public class EatHereCommand : Command
  {
    public override string CommandName
    {
      get
      {
        return "Eat";
      }
    }

    public EatHereCommand(Monster source) : base(source)
    {
      NeedsTarget = false;
    }

    protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
    {
      try
      {
        if (Monster.IsPlayer && Monster.EncumbranceState >= Monsters.Encumbrance.State.Stressed)
        {
          Util.ShowMessage("You strain under the weight of your own load.");
          return CommandCompletedArgs.Failed;
        }

        // A fresh collection holds only the Comestible items, so the prompt never offers anything
        // inedible.
        var foodItems = new ItemCollection(false, null);
        foreach (var food in Monster.Square.Items.OfType<Comestible>())
        {
          foodItems.AddItem(food);
        }

        if (foodItems.FlatList.Count == 0)
        {
          // Only the player is expected to reach this point with no food present; the assertion
          // flags any other monster that does.
          Util.Assert(Monster.IsPlayer);
          if (Monster.IsPlayer)
          {
            Util.ShowMessage("There is no food to eat here.");
          }
          return CommandCompletedArgs.Canceled;
        }

        if (Monster.IsLevitating)
        {
          if (Monster.IsPlayer)
          {
            Util.ShowMessage("You cannot reach the floor.");
          }
          return CommandCompletedArgs.Failed;
        }

        // A null choice means the prompt was dismissed, and the command returns Canceled instead
        // of eating.
        var item = await Util.UserChosenItemAsync(foodItems, "Eat what?");

        if (item == null)
        {
          return CommandCompletedArgs.Canceled;
        }

        var eatCommand = new EatCommand(item, Monster);
        // The result of the inner EatCommand, including its movement cost, becomes this command's
        // result.
        return await eatCommand.ActivateAsync(Monster.Square);
      }
      catch (Exception ex)
      {
        Util.Assert(false, ex.ToString());
        throw;
      }
    }
  }
}
