/*
 * An enemy that can corrode the weapon of whoever strikes it in melee. When a hit includes a melee
 * weapon attack, a 25 percent roll decides whether that attacker's main weapon erodes by
 * corrosion. The normal attacked handling then runs and decides the return value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dungeon.Attacks;

namespace Dungeon.Monsters
{
    [DataContract]
    public class AcidBlob : Enemy
    {
        public AcidBlob(MonsterInfo info, MonsterId id, Level level)
            : base(info, id, level)
        {
        }

        public override bool OnBeforeAttackedBy(Monster monster, IEnumerable<Attack> hitAttacks)
        {
            if (hitAttacks != null)
            {
                // Only the first melee weapon attack in the hit list is looked at, so several
                // melee hits in one strike still make just one corrosion roll.
                var melee = hitAttacks.OfType<MeleeWeapon>().FirstOrDefault();
                if (melee != null)
                {
                    if (Util.PercentChance(25))
                        melee.Attacker.ErodeMainWeapon(ErosionType.Corrosion);
                }
            }

            // The corrosion roll happens before the base handling, so it takes place whatever the
            // base call returns.
            return base.OnBeforeAttackedBy(monster, hitAttacks);
        }
    }
}
