/*
 * Inventory command that clears the player's quiver slot without costing movement. It expects to
 * be used on the item that is currently quivered, and it sets QuiveredWeapon to null.
 */
using System.Threading.Tasks;

namespace Dungeon
{
public class UnreadyCommand : ItemCommand
{
	//----------------------------------------------------------------------------------
	public override string CommandName
	{
		get { return "Unready"; }
	}

	//----------------------------------------------------------------------------------
	public override string FullCommandDescription
	{
		get
		{
			return string.Format("Unready {0}", Item.ItemName);
		}
	}

	//----------------------------------------------------------------------------------
	public override bool OnlyValidOnInventory { get { return true; } }

	//----------------------------------------------------------------------------------
	public UnreadyCommand(Item item, Monster monster)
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
			// Only an assertion checks that this item is the quivered one; the slot is set to null
			// on the next line.
			Util.Assert(Monster.QuiveredWeapon == Item);

			Monster.QuiveredWeapon = null;
			return CommandCompletedArgs.CompletedNoMovementCost;
		}
		catch(System.Exception e)
		{
			// Exceptions are reported through an assertion carrying their text, then rethrown with
			// the stack intact.
			Util.Assert(false, e.ToString());
			throw;
		}
	}
}

}
