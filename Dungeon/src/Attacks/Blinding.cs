/*
 * Blinds the target for d6 turns on a 17% chance per hit. It announces this only when the target
 * is the player or the player can see the target's square.
 */
using Dungeon.Monsters;


namespace Dungeon.Attacks
{
	class Blinding : Attack
	{
		/// <summary>
		/// Verb phrase placed between the attacker's description and the target's eyes in the
		/// message.
		/// </summary>
		protected string Message;

		#region - Constructors (1) -

		public Blinding(string message)
		{
			Message = message;
		}

		#endregion - Constructors -

		#region - Public Methods (2) -

		public override void Hit(Monster target)
		{
			if (Util.PercentChance(17))
			{
				if (target.IsPlayer || target.Level.World.Player.CanSee(target.Coord))
				{
					Util.ShowMessage("The {0} {1} at {2} eyes.", Attacker.Description, Message, Util.your(target));
				}
				target.Buffs.Blind.Activate(Util.D6());
			}
		}

		public override string ToString()
		{
			return "Blinding for d6 turns";
		}

		#endregion - Methods (2) -
	}
}
