/*
 * Pays for an unpaid item in inventory. IsValidItem narrows the base check to unpaid items.
 * Activation awaits AttemptPayForAsync and reports Completed on true, Canceled otherwise.
 */
using System;
using System.Threading.Tasks;

namespace Dungeon
{
	public class PayCommand : ItemCommand
	{
		public override string CommandName {
			get {
				return "Pay For";
			}
		}

		public override string FullCommandDescription {
			get {
				return string.Format ("Pay for {0}", Item.ItemName);
			}
		}

		public override bool OnlyValidOnInventory {
			get {
				return true;
			}
		}

		public PayCommand (Item item, Monster monster) : base (item, monster)
		{
			NeedsTarget = false;
		}

		public override bool IsValidItem (Item item)
		{
			// Validity depends on whether the checked item is unpaid.
			return base.IsValidItem (item) && item.IsUnpaid;
		}

		protected override async Task<CommandCompletedArgs> ActivateInternalAsync (Square sq)
		{
			try {
				// Relies on IsValidItem having already filtered out paid items.
				Util.Assert (Item.IsUnpaid, "trying to pay for already paid item");
				var payed = await Item.AttemptPayForAsync ();
				if (payed) {
					return CommandCompletedArgs.Completed;
				} else {
					return CommandCompletedArgs.Canceled;
				}
			} catch (Exception e) {
				// The prefix marks the assertion text as coming from this command.
				Util.Assert (false, "paycmd" + e.ToString());
				throw;
			}
		}
	}
}
