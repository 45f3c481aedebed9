/*
 * Lets the player dip another carried item into a potion held in inventory. Activation builds a
 * list of every carried item except the potion. It asks the user to pick one, then plays a potion
 * sound and passes the monster and the chosen item to the potion's Dip. If no item is chosen, the
 * command is canceled. Any exception trips an assertion and is rethrown.
 */
using System;
using System.Threading.Tasks;
using Dungeon.Items.Potions;
using Dungeon.Platform;

namespace Dungeon
{
	public class DipCommand : ItemCommand
	{
		public Potion Potion {
			get {
				// Throws InvalidCastException if the command was built for an item that is not a
				// Potion.
				return (Potion)Item;
			}
		}

		public override string CommandName {
			get {
				return "Dip";
			}
		}

		public override string FullCommandDescription {
			get {
				return string.Format ("Dip into {0}", Item.ItemName);
			}
		}

		public override bool OnlyValidOnInventory {
			get {
				return true;
			}
		}

		public DipCommand (Item item, Monster monster) : base (item, monster)
		{
			NeedsTarget = false;
		}

		protected override async Task<CommandCompletedArgs> ActivateInternalAsync (Square sq)
		{
			try {
				Util.Assert (Monster.IsPlayer);
				// The potion itself is left out so it cannot be offered as the thing to dip.
				var validItems = new ItemCollection (false, null);
				foreach (var i in Monster.Items.FlatList)
					if (i != Item)
						validItems.AddItem (i);
				var chosenItem = await Util.UserChosenItemAsync (validItems, string.Format("Dip into {0}", Item.ItemName), null);
				if (chosenItem != null) {
					Platform.Platform.PlayRandomSound (ESoundSet.Potions, Monster.Coord, Monster.Level.World.Player);
					Potion.Dip (Monster, chosenItem);
					return CommandCompletedArgs.Completed;
				} else
					return CommandCompletedArgs.Canceled;
			} catch (Exception e) {
				Util.Assert (false, e.ToString ());
				throw;
			}
		}
	}
}
