/*
 * Inventory command for applying a unicorn horn. The item is cast to UnicornHorn, the usage fee is
 * charged to the player, and the horn's Use result maps to Completed when true and Failed when
 * false.
 */
using System.Threading.Tasks;
using Dungeon.Items.Equipment.Weapons;

namespace Dungeon
{
public class UseCommand : ItemCommand
{
	//----------------------------------------------------------------------------------
	public UnicornHorn UnicornHorn { get { return (UnicornHorn) Item; } }

	//----------------------------------------------------------------------------------
	public override string CommandName
	{
		get { return "Use"; }
	}

	//----------------------------------------------------------------------------------
	public override string FullCommandDescription
	{
		get
		{
			return string.Format("Use {0}", Item.ItemName);
		}
	}

	//----------------------------------------------------------------------------------
	public override bool OnlyValidOnInventory { get { return true; } }

	//----------------------------------------------------------------------------------
	public UseCommand(Item item, Monster monster)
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

			// The fee is charged before Use runs, so it is taken even when Use returns false and
			// the command fails.
			UnicornHorn.ChargeUsageFee(Monster);
			bool bRet = await UnicornHorn.Use(Monster);
			if (bRet)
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
