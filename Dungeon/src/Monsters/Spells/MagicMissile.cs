/*
 * Magic missile: a bouncing beam whose damage grows with the caster's experience level. Each
 * monster it reaches is told of its attacker and takes magic damage; squares without a monster and
 * any items are left untouched.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Monsters.Spells
{
    [DataContract]
    public class MagicMissile : BeamSpell
    {
        public override bool NeedsTarget { get { return true; } }

        public override bool IsEmergencySpell { get { return false; } }

        public override SpellType Type { get { return SpellType.MagicMissile; } }

        protected override bool CanBounce { get { return true; } }
        protected override ETile Tile { get { return ETile.Missile; } }

        public MagicMissile(Monster monster) : base(monster)
        {
        }

        public override string DetailedDescription
        {
            get
            {
                return "Shoots magic missile in a direction.\nDeals damage based on experience level.";
            }
        }

        protected override void DoBeamEffect(Monster monster, Square sq)
        {
            if (sq.Monster != null)
            {
                sq.Monster.OnAttackedBy(Monster, false);
                // Dice count is ExperienceLevel / 2 + 1 with integer division: level 1 gives 1d6,
                // level 5 gives 3d6, level 14 gives 8d6.
                sq.Monster.TakeDamage(new Damage(Util.XDX((Monster.ExperienceLevel / 2) + 1, 6), DamageType.Magic, AttackType.MagicSpell,
                    Monster, null, null,
                    magicResLevel: MagicResLevel.ForSpell(Monster)));
            }
        }

    }
}
