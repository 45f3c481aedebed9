/*
 * Paralyzes the target on a 33% chance per use, with no miss roll. The length depends on the
 * target's wisdom and the attacker's experience level, and the player is told it came from a gaze.
 */
using Dungeon.Monsters;


namespace Dungeon.Attacks
{
	class Paralysis : Attack
	{
		#region - Constructors (1) -

		public Paralysis()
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
			const int ChancenotToAffect = 33;

			if (Util.PercentChance(ChancenotToAffect))
			{
				int turns;
				// A target with wisdom 12 or less has a 25% chance of the fixed 127-turn length
				// instead of the rolled one.
				if (target.Attributes.Wisdom.Current <= 12 && Util.PercentChance(25))
				{
					turns = 127;
				}
				else
				{
					turns = Util.XDX(Attacker.ExperienceLevel + 1, 70);
				}
				// Integer halving, so the fixed case of 127 becomes 63 turns.
				turns /= 2;
				target.Buffs.Paralysis.Activate(turns);

				Util.Assert(Attacker != null);
				if (target.IsPlayer && Attacker != null)
				{
					Util.ShowMessage(string.Format("The {0}'s {1} paralyzes you.", Attacker.Description, Util.AttackTypeToString(AttackType.Gaze)));
				}
			}
		}

		public override string ToString()
		{
			return "Paralysis";
		}

		#endregion - Methods (2) -
	}
}
