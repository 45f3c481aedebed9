/*
 * Debug command that curses its bound item in place and reports completion with no movement cost.
 * It stays usable while the monster is incapacitated or dead, and the item need not be in the
 * monster's inventory.
 */
using System.Threading.Tasks;

namespace Dungeon.Commands
{
  class Debug_CurseItemCommand : ItemCommand
  {
    public Debug_CurseItemCommand(Item item, Monster monster) : base(item, monster)
    {
    }

    public override string CommandName
    {
      get { return "<Curse>"; }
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

    public override bool OnlyValidOnInventory
    {
      get
      {
        return false;
      }
    }

    protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
    {
      Item.Curse();
      return CommandCompletedArgs.CompletedNoMovementCost;
    }
  }
}
