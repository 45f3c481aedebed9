/*
 * Base for spell-like attacks. Their hit roll always succeeds, so only Hit decides the outcome.
 */
namespace Dungeon.Attacks
{
	public abstract class Magic : Attack
	{

		#region - Constructors (1) -

		public Magic()
		{
		}

		#endregion - Constructors -

		#region - Public Methods (1) -

		public override bool HitRoll(Monster target)
		{
			// Magic doesn't miss
			return true;
		}

		#endregion - Methods (1) -
	}
}
