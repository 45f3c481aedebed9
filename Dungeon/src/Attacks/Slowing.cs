/*
 * Slows the target on a 30% chance per use and never misses. The length follows the same wisdom
 * and experience-level rule as Paralysis, and the player is told it came from a gaze.
 */
using Dungeon.Monsters;


namespace Dungeon.Attacks
{
	class Slowing : Attack
	{
		#region - Constructors (1) -

		public Slowing()
		{
		}

		#endregion - Constructors -

		#region - Public Methods (2) -

		public override bool HitRoll(Monster target)
		{
			return true;
		}

		public override void Hit(Monster target)
		{
			const int ChancenotToAffect = 30;

			if (Util.PercentChance(ChancenotToAffect))
			{
				int turns;
				if (target.Attributes.Wisdom.Current <= 12 && Util.PercentChance(25))
				{
					turns = 127;
				}
				else
				{
					turns = Util.XDX(Attacker.ExperienceLevel + 1, 70);
				}
				// With doubling, the fixed 127-turn case lasts 254 turns.
				turns *= 2;	// Increase the turns more.  These are now slow for a very long time
				target.Buffs.Slow.Activate(turns);

				Util.Assert(Attacker != null);
				if (target.IsPlayer && Attacker != null)
				{
					Util.ShowMessage(string.Format("The {0}'s {1} slows you.", Attacker.Description, Util.AttackTypeToString(AttackType.Gaze)));
				}
			}
		}

		public override string ToString()
		{
			return "Slowing";
		}

		#endregion - Methods (2) -
	}
}
