/*
 * Eats a comestible from either a square or the eater's inventory. A player who is overtaxed is
 * refused. When WarnStuffedBeforeEating returns true, the player must confirm through a yes/no
 * prompt, and declining cancels. The item is then detached, a sound plays, the usage fee is
 * charged, OnEat runs and the count is set to zero.
 */
using System;
using Dungeon.Items.Comestibles;
using Dungeon.Platform;

namespace Dungeon
{
	public class EatCommand : ItemCommand
	{
		public override string CommandName {
			get {
				return "Eat";
			}
		}

		public override string FullCommandDescription {
			get {
				return string.Format ("Eat {0}", Item.ItemName);
			}
		}

		/// <summary>
		/// False because the food may also lie on a square, which activation receives as sq.
		/// </summary>
		public override bool OnlyValidOnInventory {
			get {
				return false;
			}
		}

		public EatCommand (Item item, Monster monster) : base (item, monster)
		{
			NeedsTarget = false;
		}

		protected override async System.Threading.Tasks.Task<CommandCompletedArgs> ActivateInternalAsync (Square sq)
		{
			try {
				// The >= test also refuses any encumbrance state ordered above Overtaxed.
				if (Monster.IsPlayer && Monster.EncumbranceState >= Monsters.Encumbrance.State.Overtaxed) {
					Util.ShowMessage ("You strain under the weight of your own load.");
					return CommandCompletedArgs.Failed;
				}
				// The stuffed warning and its confirmation apply only to the player.
				if (Monster.IsPlayer && ((Comestible)Item).WarnStuffedBeforeEating (Monster)) {
					var doIt = await Platform.Platform.Instance.ShowYesNoMessageAsync (string.Format ("You have trouble keeping it all down.  Are you sure you wish to eat the {0}?", Item.ItemName));
					if (!doIt) {
						return CommandCompletedArgs.Canceled;
					}
				}
				Comestible item;
				// A non-null square means the food is taken from there; null means it is carried
				// by the monster.
				if (sq != null)
					item = (Comestible)sq.DetachItem (Item);
				else
					item = (Comestible)Monster.DetachItem (Item);
				Dungeon.Platform.Platform.PlayRandomSound (ESoundSet.Eat, Monster.Coord, Monster.Level.World.Player);
				item.ChargeUsageFee (Monster);
				item.OnEat (Monster);
				item.Count = 0;
				return CommandCompletedArgs.Completed;
			} catch (Exception e) {
				Util.Assert (false, e.ToString ());
				throw;
			}
		}
	}
}
