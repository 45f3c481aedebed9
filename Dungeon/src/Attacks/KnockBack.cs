/*
 * Wraps another attack so that a hit first pushes the target one square directly away from the
 * attacker, then applies the wrapped attack. The wrapped attack also makes the hit roll.
 */
namespace Dungeon.Attacks
{
	public class KnockBack : Attack
	{

		#region - Fields (1) -

		private readonly Attack Attack;

		#endregion - Fields -

		#region - Constructors (1) -

		public KnockBack(Attack attack)
		{
			Attack = attack;
		}

		#endregion - Constructors -

		#region - Public Methods (3) -

		public override bool HitRoll(Monster target)
		{
			Attack.Attacker = Attacker;
			return Attack.HitRoll(target);
		}

		public override void Hit(Monster target)
		{
			if (Util.IsDirectionFromPos(Attacker.Coord, target.Coord, out var direction))
			{
				var newcoord = target.Coord.GetCoordInDir(direction);
				var newsquare = target.Level.GetExistingSquare(newcoord);
				// When the square behind is blocked, or no direction links the two monsters, the
				// target stays put but still takes the wrapped hit.
				if (newsquare.CanMoveInto)
				{
					target.MoveOneSquare(newsquare.Coord);
				}
			}
			Attack.Attacker = Attacker;
			Attack.Hit(target);
		}

		public override string ToString()
		{
			return string.Format("Knock Back - {0}", Attack);
		}

		#endregion - Methods (3) -
	}
}
