/*
 * Command that lets the player choose items from the inventory's flat list and stash them into the
 * container this command was created for, which need not be in the inventory. The container itself
 * is left out of the choices, so it cannot be stashed into itself. A null choice cancels, and
 * otherwise the outcome depends on Container.StashItems returning true or false.
 */
using System.Threading.Tasks;
using Dungeon.Items.Tools;

namespace Dungeon
{
public class StashCommand : ItemCommand
{
	//----------------------------------------------------------------------------------
	public Container Container { get { return (Container) Item; } }

	//----------------------------------------------------------------------------------
	public override string CommandName
	{
		get { return "Stash into"; }
	}

	//----------------------------------------------------------------------------------
	public override string FullCommandDescription
	{
		get
		{
			return string.Format("Stash into {0}", Item.ItemName);
		}
	}

	//----------------------------------------------------------------------------------
	public override bool OnlyValidOnInventory { get { return false; } }

	//----------------------------------------------------------------------------------
	public StashCommand(Item item, Monster monster)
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

			// A temporary collection built on each activation and used only to feed the chooser.
			var itemsNoContainer = new ItemCollection(false, null);
			foreach (var item in Monster.Items.FlatList)
				{
				if (item != Container)
					itemsNoContainer.AddItem(item);
				}

			// A null result means the player backed out of the selection.
			var chosen = await Util.UserChosenItemsAsync(itemsNoContainer, "Stash into", "Loot");
			if (chosen == null)
				return CommandCompletedArgs.Canceled;

			if (await Container.StashItems(Monster, chosen))
				return CommandCompletedArgs.Completed;

			return CommandCompletedArgs.Failed;
		}
		catch(System.Exception e)
		{
			Util.Assert(false, e.ToString());
			throw;
		}
	}
}

}
