/*
 * Inventory command that sets the player's quivered weapon without costing movement. An arrow is
 * accepted only if GetLauncherFromMonster finds a bow for the player; otherwise a message is shown
 * and the command fails. Potions, wands and throwing items are quivered directly. Any other item
 * leaves the quiver unchanged but still reports the same no-cost completion.
 */
using System.Threading.Tasks;
using Dungeon.Items.Equipment.Weapons;
using Dungeon.Items.Potions;
using Dungeon.Items.Tools;
using Dungeon.Items.Wands;

namespace Dungeon
{
public class ReadyCommand : ItemCommand
{
	//----------------------------------------------------------------------------------
	public override string CommandName
	{
		get { return "Ready"; }
	}

	//----------------------------------------------------------------------------------
	public override string FullCommandDescription
	{
		get
		{
			return string.Format("Ready {0}", Item.ItemName);
		}
	}

	//----------------------------------------------------------------------------------
	public override bool OnlyValidOnInventory { get { return true; } }

	//----------------------------------------------------------------------------------
	public ReadyCommand(Item item, Monster monster)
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

			Arrow arrow = Item as Arrow;
			if (arrow != null)
			{
				// The launcher check comes first so an arrow is never quivered when no bow is
				// found.
				Bow launcher = arrow.GetLauncherFromMonster(Monster);

				if (launcher == null)
				{
					Util.ShowMessage("{0} requires a bow to ready.", arrow.ItemName);
					return CommandCompletedArgs.Failed;
				}

				Monster.QuiveredWeapon = arrow;
				return CommandCompletedArgs.CompletedNoMovementCost;
			}
			else if (Item is Potion || Item is Wand || Item.IsThrowingItem)
			{
				Monster.QuiveredWeapon = Item;
				return CommandCompletedArgs.CompletedNoMovementCost;
			}

			return CommandCompletedArgs.CompletedNoMovementCost;
		}
		catch(System.Exception e)
		{
			// Any exception triggers an assertion with its text and is then rethrown with its
			// original stack, as throw; keeps it.
			Util.Assert(false, e.ToString());
			throw;
		}
		
	}
}

}
