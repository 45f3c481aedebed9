/*
 * Base for commands that act on one item, keeping that item and logging its identified name. An
 * item counts as valid only if its stack is non-empty and, when the subclass requires it, the
 * monster carries it.
 */
using Dungeon.Items;
using System;

namespace Dungeon
{
  public abstract class ItemCommand : Command
  {
    public Item Item { get; protected set; }
    public abstract bool OnlyValidOnInventory { get; }
    public override string ExtraLoggedInfo { get { return Item.ItemIdentifiedName; } }

    public ItemCommand(Item item, Monster monster) : base(monster)
    {
      Item = item;
    }

    public virtual bool IsValidItem(Item item)
    {
      if (item.Count == 0)
      {
        return false;
      }

      // Example: with OnlyValidOnInventory false, an item on the floor with Count 3 is valid; with
      // it true, it must also be in Monster.Items.
      return !OnlyValidOnInventory || Monster.Items.Contains(item);
    }
  }
}
