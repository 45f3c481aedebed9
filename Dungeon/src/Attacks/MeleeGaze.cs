/*
 * Turns an attack into a gaze. It lands with no random roll whenever the target is not blind and
 * is adjacent, and it then applies the wrapped attack.
 */
namespace Dungeon.Attacks
{
	public class MeleeGaze : Attack
	{

		#region - Fields (1) -

		private readonly Attack Attack;

		#endregion - Fields -

		#region - Constructors (1) -

		public MeleeGaze(Attack attack)
		{
			Attack = attack;
		}

		#endregion - Constructors -

		#region - Public Methods (3) -

		public override bool HitRoll(Monster target)
		{
			// Return false if the monster is blind or not in an adjacent square
			if (target.IsBlind)
			{
				return false;
			}
			// A distance above 1 counts as out of reach, so the gaze fails without any miss
			// report.
			if (Attacker.Coord.DumbDistance(target.Coord) > 1)
			{
				return false;
			}
			return true;
		}

		public override void Hit(Monster target)
		{
			Attack.Attacker = Attacker;
			Attack.Hit(target);
		}

		public override string ToString()
		{
			return string.Format("Gaze - {0}", Attack);
		}

		#endregion - Methods (3) -
	}
}
