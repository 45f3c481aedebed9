/*
 * Command that lets the player pick items held inside the container this command was created for,
 * then moves each chosen item into the player's inventory. A null selection cancels. After the
 * move, the command reports Completed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dungeon.Items.Tools;

namespace Dungeon
{
public class TakeOutCommand : ItemCommand
{
	//----------------------------------------------------------------------------------
	public Container Container { get { return (Container) Item; } }

	//----------------------------------------------------------------------------------
	public override string CommandName
	{
		get { return "Take out of"; }
	}

	//----------------------------------------------------------------------------------
	public override string FullCommandDescription
	{
		get
		{
			return string.Format("Take out of {0}", Item.ItemName);
		}
	}

	//----------------------------------------------------------------------------------
	public override bool OnlyValidOnInventory { get { return false; } }

	//----------------------------------------------------------------------------------
	public TakeOutCommand(Item item, Monster monster)
		: base(item, monster)
	{
		NeedsTarget = false;
	}

	//----------------------------------------------------------------------------------
	protected async override Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
	{
		try
		{
			Util.Assert(Monster.IsPlayer);

			IEnumerable<Item> list = await Util.UserChosenItemsAsync(Container.Items, "Take out of", "Loot");
			if (list == null)
				return CommandCompletedArgs.Canceled;

			// Each item is removed from the container before it is added to the player's items.
			foreach (var tItem in list)
			{
				Container.RemoveItem(tItem);
				Monster.Items.AddItem(tItem);
			}

			return CommandCompletedArgs.Completed;
		}
		catch(System.Exception e)
		{
			Util.Assert(false, e.ToString());
			throw;
		}
	}
}

}
