/*
 * Runs one monster's whole attack sequence against a target. Every attack is rolled first, then
 * the target may veto the volley, and the hits are applied in list order until the target dies.
 */
using System.Collections.Generic;

using Dungeon.Items;
using Dungeon.Monsters;


namespace Dungeon.Attacks
{
	public class Attacks : List<Attack>
	{


		#region - Public Methods (1) -

		public void Attack(Monster attacker, Monster target)
		{
			if (Count <= 0)
			{
				return;
			}
			attacker.OnBeforeAttack(target);

			var hits = new List<Attack>(Count);
			foreach (var entry in this)
			{
				Util.Assert(entry != null);

				if (entry != null)
				{
					entry.Attacker = attacker;

					if (entry.HitRoll(target))
					{
						hits.Add(entry);
					}
					else
					{
						if (target.IsPlayer)
						{
							Util.GameLogMessage("{0} misses you.", attacker.Description);
						}
						else if (attacker.IsPlayer)
						{
							Util.GameLogMessage("You miss {0}", target.Description);
						}
					}
				}
			}
			// A false return cancels every rolled hit, and none of them is applied.
			if (!target.OnBeforeAttackedBy(attacker, hits))
			{
				return;
			}

			if (hits.Count > 0)
			{
				foreach (var hit in hits)
				{
					if (!target.IsAlive)
					{
						break;
					}
					hit.Hit(target);
				}
				// The after-attack hook runs only when at least one attack hit and the target is
				// still alive.
				if (target.IsAlive)
				{
					target.OnAttackedBy(attacker, true);
				}
			}
		}
		#endregion - Methods (1) -
	}
}
