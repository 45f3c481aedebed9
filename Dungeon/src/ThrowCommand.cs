/*
 * Throws any carried item at a target square. Target validity uses the same direction and range
 * test as firing, but with the item's own ThrowRange. Activation cancels when the item is
 * equipment the monster has equipped, and fails for an overtaxed player. Otherwise it awaits the
 * item's Throw.
 */
using System;
using System.Threading.Tasks;
using Dungeon.Items.Equipment;
using Dungeon.Platform;

namespace Dungeon
{
	public class ThrowCommand : ItemCommand
	{
		public override string CommandName {
			get {
				return "Throw";
			}
		}

		public override string FullCommandDescription {
			get {
				return string.Format ("Throw {0}", Item.ItemName);
			}
		}

		public override bool OnlyValidOnInventory {
			get {
				return true;
			}
		}

		public ThrowCommand (Item item, Monster monster) : base (item, monster)
		{
			NeedsTarget = true;
		}

		public override bool IsValidTarget (Square sq)
		{
			Direction dir;
			return Util.ThrowableDirectionFromPos (Monster.Square, sq, Item.ThrowRange (Monster), out dir);
		}

		protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
		{
			try {
				// The is test guards the cast, so items that are not Equipment skip this check.
				if (Item is Equipment && Monster.Equipment.Contains ((Equipment)Item)) {
					// Only the player is expected here; the message is still guarded, so any other
					// monster just cancels without output.
					Util.Assert (Monster.IsPlayer);
					if (Monster.IsPlayer)
						Util.ShowMessage ("You cannot throw that while you are wearing it.");
					return CommandCompletedArgs.Canceled;
				}
				if (Monster.IsPlayer && Monster.EncumbranceState >= Monsters.Encumbrance.State.Overtaxed) {
					Util.ShowMessage ("You strain under the weight of your own load.");
					return CommandCompletedArgs.Failed;
				}
				await Item.Throw (Monster, sq);
				return CommandCompletedArgs.Completed;
			} catch (Exception e) {
				Util.Assert (false, e.ToString ());
				throw;
			}
		}
	}
}
