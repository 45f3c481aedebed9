/*
 * Pays a visible shopkeeper for every unpaid item the monster carries plus any outstanding usage
 * charge. It finds the keeper for the current square and checks that the square is a shop, that
 * the keeper is seen and that they accept payment. It then totals the bill, compares it with the
 * player's gold, and asks for confirmation. Paying clears each item's unpaid mark for that keeper,
 * deducts the gold, and settles the keeper's usage bill.
 */
using Dungeon.Items;
using Dungeon.Monsters;
using Dungeon.Platform;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Dungeon
{
  public class PayBillCommand : Command
  {
    public override string CommandName
    {
      get
      {
        return "Pay Bill";
      }
    }

    public override string FullCommandDescription
    {
      get
      {
        return "Pay Bill";
      }
    }

    public PayBillCommand(Monster monster) : base(monster)
    {
      NeedsTarget = false;
    }

    protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
    {
      try
      {
        var keeper = Monster.Square.TryGetShopOwner();
        if (!Monster.Square.IsShop || keeper == null || !Monster.CanSee(keeper.Coord))
        {
          Util.ShowMessage("You cannot find the shopkeeper to pay.");
          return CommandCompletedArgs.Canceled;
        }

        if (!keeper.AcceptingPayment)
        {
          Util.ShowMessage("{0} is too angry to accept your payment!", keeper.Description);
          return CommandCompletedArgs.Canceled;
        }

        // PlayerCredit is negated, so a credit of -15 adds 15 to the bill; unpaid items costing 30
        // and 20 then bring the balance to 65.
        int balance = -keeper.PlayerCredit;
        balance += Monster.Items.FlatList.Where(a => a.IsUnpaidOwner(keeper)).Sum(item => item.GetBuyFromShopCost(keeper));

        string itemsInfoText = string.Join("\n", Monster.Items.FlatList.Where(a => a.IsUnpaidOwner(keeper)).Select(a => string.Format("{0} {1}", a.GetBuyFromShopCost(keeper), a.ItemName)));
        // The usage line appears only when PlayerCredit is non-zero and shows the same negated
        // amount that was added to the balance.
        itemsInfoText = keeper.PlayerCredit == 0 ? itemsInfoText : string.Format("{0} used/damaged items\n{1}", -keeper.PlayerCredit, itemsInfoText);

        // A zero balance skips payment entirely, and the command still returns Completed.
        if (balance != 0)
        {
          // SingleOrDefault assumes the player holds at most one Gold stack, and the cast lets its
          // Count be changed directly.
          var goldCount = (Gold)Monster.Level.World.Player.Items.FlatList.SingleOrDefault(item => item.Info == Constants.Items.Gold);
          if (goldCount == null || goldCount.Count < balance)
          {
            // In the format string, {3} is the gold on hand and {2} is the item list built above.
            Util.ShowMessage("{0} wants {1} gold for payment of all items and used/damaged items. You do not have sufficient gold to settle your bill\n\nYou have {3} gold.\n\n{2}", keeper.Description, balance, itemsInfoText, goldCount == null ? 0 : goldCount.Count);
            return CommandCompletedArgs.Canceled;
          }

          var payment = await Dungeon.Platform.Platform.Instance.ShowYesNoMessageAsync(string.Format("{0} wants {1} gold for payment of all items and used/damaged items.  Do you wish to pay the man?\n\nYou have {3} gold.\n\n{2}", keeper.Description, balance, itemsInfoText, goldCount == null ? 0 : goldCount.Count));
          if (payment)
          {
            // The loop walks a snapshot array rather than the live list, and only items still
            // marked unpaid are passed to the keeper.
            foreach (var item in Monster.Items.FlatList.ToArray())
            {
              if (item.IsUnpaid)
              {
                item.RemoveUnpaidIfOwner(keeper);
              }
            }
            goldCount.Count -= balance;
            // A stack spent down to zero is removed, so no empty Gold item stays in the inventory.
            if (goldCount.Count == 0)
            {
              Monster.RemoveItem(goldCount);
            }

            keeper.PayUsageBill();
          }
        }

        return CommandCompletedArgs.Completed;
      }
      catch (Exception ex)
      {
        Util.Assert(false, ex.ToString());
        throw;
      }
    }
  }
}
