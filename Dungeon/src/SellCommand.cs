/*
 * Inventory command for the player to sell an item. Unpaid items are excluded by IsValidItem, and
 * equipped items are refused with a message and Canceled. Otherwise the sale is attempted on the
 * player's square. If it succeeds, the item is dropped through DropCommand, whose result becomes
 * this command's result.
 */
using System.Threading.Tasks;

namespace Dungeon
{
public class SellCommand : ItemCommand
{
	//----------------------------------------------------------------------------------
	public override string CommandName
	{
		get { return "Sell"; }
	}

	//----------------------------------------------------------------------------------
	public override string FullCommandDescription
	{
		get
		{
			return string.Format("Sell {0}", Item.ItemName);
		}
	}

	//----------------------------------------------------------------------------------
	public override bool OnlyValidOnInventory { get { return true; } }

	//----------------------------------------------------------------------------------
	public SellCommand(Item item, Monster monster)
		: base(item, monster)
	{
		NeedsTarget = false;
	}

	//----------------------------------------------------------------------------------
	public override bool IsValidItem(Item item)
	{
		// Unpaid items are never offered as candidates for selling.
		return base.IsValidItem(item) && !item.IsUnpaid;
	}

	//----------------------------------------------------------------------------------
	protected async override Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
	{
		try
		{
			Util.Assert(Monster.IsPlayer, "Enemy trying to sell?");
			Util.Assert(!Item.IsUnpaid, "Selling paid item?");

			if (Item.IsEquipped)
			{
				if (Monster.IsPlayer)
					Util.ShowMessage("You cannot sell {0} while you are wearing it", Item.FullItemName);

				return CommandCompletedArgs.Canceled;
			}

			// A false result from the sale attempt cancels before anything is dropped.
			if (!await Item.AttemptSellItemAsync(Monster.Square, true))
				return CommandCompletedArgs.Canceled;

			// drop them. Call into that command
			DropCommand drop = new DropCommand(Item, Monster);
			// Selling reuses the drop path so the item leaves the inventory the same way as a
			// normal drop; sq is passed through unchanged.
			return await drop.ActivateAsync(sq);
		}
		catch(System.Exception e)
		{
			Util.Assert(false, "SellExcept" + e.ToString());
			throw;
		}
		
	}
}

}
