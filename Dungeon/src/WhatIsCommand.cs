/*
 * Shows information about a targeted square: a visible monster first, otherwise its items,
 * otherwise its feature. Targeting accepts a square only if it has a visible monster, a visible
 * top item, or any feature. The command completes with no movement cost and stays available while
 * dead.
 */
using System;
using System.Threading.Tasks;

namespace Dungeon
{
  public class WhatIsCommand : Command
  {
    public override string CommandName
    {
      get
      {
        return "What Is";
      }
    }

    public override bool IsAvailiableWhileDead
    {
      get
      {
        return true;
      }
    }

    public WhatIsCommand(Monster source) : base(source)
    {
      NeedsTarget = true;
    }

    public override bool IsValidTarget(Square sq)
    {
      if (sq == null)
      {
        return false;
      }

      // Example: a square with no monster, a hidden top item and a fountain is still valid,
      // because the feature alone is enough.
      if ((sq.Monster == null || !sq.Monster.IsVisibleToPlayer) && ((!sq.HasItems || !sq.TopItem.IsVisibleToPlayer) && sq.Feature == null))
      {
        return false;
      }

      return true;
    }

    protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
    {
      try
      {
        // A monster the player cannot see is skipped, so the items or feature beneath it are shown
        // instead.
        if (sq.Monster != null && sq.Monster.IsVisibleToPlayer)
        {
          Util.ShowMonsterInfoScreen(sq.Monster);
        }
        else if (sq.HasMultipleItems)
        {
          // With several items, the player picks one; dismissing the prompt returns null and shows
          // nothing.
          Item item = await sq.UserChosenItemAsync("What is");
          if (item != null)
          {
            Util.ShowItemInfoFunc(item);
          }
        }
        else if (sq.HasItems)
        {
          Util.ShowItemInfoFunc(sq.TopItem);
        }
        else if (sq.Feature != null)
        {
          Util.ShowMessage("That is {0}", sq.Feature.Description);
        }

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
