/*
 * Combines two attacks into one: the primary attack alone decides whether it lands, and on a hit
 * both attacks are applied in order to the same target.
 */
namespace Dungeon.Attacks
{
	class Chain : Attack
	{

		#region - Fields (2) -

		private readonly Attack PrimaryAttack;
		private readonly Attack ChainedAttack;

		#endregion - Fields -

		#region - Constructors (1) -

		public Chain(Attack primary, Attack chained)
		{
			PrimaryAttack = primary;
			ChainedAttack = chained;
		}

		#endregion - Constructors -

		#region - Public Methods (3) -

		public override bool HitRoll(Monster target)
		{
			PrimaryAttack.Attacker = Attacker;
			return PrimaryAttack.HitRoll(target);
		}

		public override void Hit(Monster target)
		{
			PrimaryAttack.Hit(target);
			// The chained attack's HitRoll is never called, so it gets its attacker only here,
			// after the primary hit.
			ChainedAttack.Attacker = Attacker;
			ChainedAttack.Hit(target);
		}

		public override string ToString()
		{
			return string.Format("{0} {1}", PrimaryAttack, ChainedAttack);
		}

		#endregion - Methods (3) -
	}
}
