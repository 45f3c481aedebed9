/*
 * Breaks a carried wand. For the player, activation fails when overtaxed or when current Strength
 * is below 10 (9 fails, 10 passes), and then asks for confirmation. Other monsters skip all three
 * checks and are announced only when the player can see them. The wand is then detached, its usage
 * fee charged and OnBreak called on the monster's square.
 */
using System;
using Dungeon.Platform;
using Dungeon.Items.Wands;

namespace Dungeon
{
	public class SnapCommand : ItemCommand
	{
		public Wand Wand {
			get {
				return (Wand)Item;
			}
		}

		public override string CommandName {
			get {
				return "Snap";
			}
		}

		public override string FullCommandDescription {
			get {
				return string.Format ("Snap {0}", Wand.ItemName);
			}
		}

		public override bool OnlyValidOnInventory {
			get {
				return true;
			}
		}

		public SnapCommand (Item item, Monster monster) : base (item, monster)
		{
			NeedsTarget = false;
		}

		protected override async System.Threading.Tasks.Task<CommandCompletedArgs> ActivateInternalAsync (Square sq)
		{
			try {
				if (Monster.IsPlayer && Monster.EncumbranceState >= Monsters.Encumbrance.State.Overtaxed) {
					Util.ShowMessage ("You strain under the weight of your own load.");
					return CommandCompletedArgs.Failed;
				}
				// Only the current Strength value is compared, not any base value.
				if (Monster.IsPlayer && Monster.Attributes.Strength.Current < 10) {
					Util.ShowMessage (string.Format ("You do not have the strength to break {0}", Item.ItemName));
					return CommandCompletedArgs.Failed;
				}
				if (Monster.IsPlayer) {
					var doIt = await Platform.Platform.Instance.ShowYesNoMessageAsync (string.Format ("Are you sure you with to snap {0}?", Item.ItemName));
					if (!doIt) {
						return CommandCompletedArgs.Canceled;
					}
				}
				if (!Monster.IsPlayer && Monster.Level.World.Player.CanSee (Monster.Coord))
					Util.ShowMessage (string.Format ("{0} snaps {1}", Monster.Description, Item.ItemName));
				// The returned item is ignored; the Wand property still casts the same Item, so
				// the following calls act on it.
				Monster.DetachItem (Wand);
				Wand.ChargeUsageFee (Monster);
				Wand.OnBreak (Monster.Square);
				return CommandCompletedArgs.Completed;
			} catch (Exception e) {
				Util.Assert (false, e.ToString ());
				throw;
			}
		}	
	}
}
