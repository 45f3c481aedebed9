/*
 * Fires an arrow at a chosen square. A target is valid only when a throwable direction exists from
 * the shooter's square within the arrow's throw range for that monster. Activation fails when
 * GetLauncherFromMonster finds no launcher, or when the player is overtaxed. Otherwise it awaits
 * the arrow's Throw toward the square.
 */
using System;
using System.Threading.Tasks;
using Dungeon.Items.Equipment;
using Dungeon.Items.Tools;
using Dungeon.Items.Equipment.Weapons;
using Dungeon.Platform;

namespace Dungeon
{
	public class FireCommand : ItemCommand
	{
		public Arrow Arrow {
			get {
				return (Arrow)Item;
			}
		}

		public override string CommandName {
			get {
				return "Fire";
			}
		}

		public override string FullCommandDescription {
			get {
				return string.Format ("Fire {0}", Item.ItemName);
			}
		}

		public override bool OnlyValidOnInventory {
			get {
				return true;
			}
		}

		public FireCommand (Item item, Monster monster) : base (item, monster)
		{
			NeedsTarget = true;
		}

		public override bool IsValidTarget (Square sq)
		{
			Direction dir;
			// The direction itself is discarded; only whether one exists decides validity.
			return Util.ThrowableDirectionFromPos (Monster.Square, sq, Arrow.ThrowRange (Monster), out dir);
		}

		protected override async Task<CommandCompletedArgs> ActivateInternalAsync (Square sq)
		{
			try {
				// Checked before encumbrance, so a missing bow is reported even to an overtaxed
				// player.
				var bow = Arrow.GetLauncherFromMonster (Monster);			
				if (bow == null) {
					Util.ShowMessage ("{0} requires a bow to fire.", Arrow);
					return CommandCompletedArgs.Failed;
				}
				if (Monster.IsPlayer && Monster.EncumbranceState >= Monsters.Encumbrance.State.Overtaxed) {
					Util.ShowMessage ("You strain under the weight of your own load.");
					return CommandCompletedArgs.Failed;
				}
				await Arrow.Throw (Monster, sq);
				return CommandCompletedArgs.Completed;
			} catch (Exception e) {
				Util.Assert (false, e.ToString ());
				throw;
			}
		}
	}
}
