/*
 * Makes the player or another monster drink a potion from inventory. A non-player drinker is
 * announced only when the player can see it, and a player drinker has thirst cleared. The potion
 * is then detached, its usage fee charged, a sound played and its drink effect awaited, after
 * which its count is zeroed.
 */
using System;
using System.Threading.Tasks;
using Dungeon.Items.Potions;
using Dungeon.Platform;

namespace Dungeon
{
	public class DrinkCommand : ItemCommand
	{
		public override string CommandName {
			get {
				return "Drink";
			}
		}

		public override string FullCommandDescription {
			get {
				return string.Format ("Drink {0}", Item.ItemName);
			}
		}

		public override bool OnlyValidOnInventory {
			get {
				return true;
			}
		}

		public DrinkCommand (Item item, Monster monster) : base (item, monster)
		{
			NeedsTarget = false;
		}

		protected override async Task<CommandCompletedArgs> ActivateInternalAsync (Square sq)
		{
			try {
				if (!Monster.IsPlayer && Monster.Level.World.Player.CanSee (Monster.Coord))
					Util.ShowMessage (string.Format ("{0} drinks {1}", Monster.Description, Item.ItemName));
				if (Monster.IsPlayer) {
					((Player)Monster).Thirsty = false;
				}
				// The cast throws InvalidCastException if the detached item is not a Potion.
				var potion = (Potion)Monster.DetachItem (Item);
				potion.ChargeUsageFee (Monster);
				Platform.Platform.PlayRandomSound (ESoundSet.Potions, Monster.Coord, Monster.Level.World.Player);
				await potion.OnDrinkAsync (Monster);
				// Runs only after the drink effect finishes, leaving the potion with a count of
				// zero.
				potion.Count = 0;
				return CommandCompletedArgs.Completed;
			} catch (Exception e) {
				Util.Assert (false, e.ToString ());
				throw;
			}
		}
	}
}
