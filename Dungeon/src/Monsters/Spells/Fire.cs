/*
 * Fire bolt spell. For a square of the beam, DoBeamEffect gives any monster there fire damage and
 * then applies the fire effect, which may burn items on the square and scorch the monster's gear.
 * The beam can bounce and spreads once the caster's skill is high enough.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Monsters.Spells
{
    [DataContract]
    public class Fire : BeamSpell
    {
        public override bool NeedsTarget { get { return true; } }

        public override bool IsEmergencySpell { get { return false; } }

        public override SpellType Type { get { return SpellType.Fire; } }

        protected override bool CanBounce { get { return true; } }

        protected override ETile Tile { get { return ETile.Fire; } }

        protected override bool IsSpreading(Monster caster)
        {
            // The skill level is compared as its enum number: a value of 2 or more makes the beam
            // spread.
            return (int)caster.GetSkillLevel(Skill) >= 2;
        }

        public Fire(Monster monster)
            : base(monster)
        {
        }

        public override string DetailedDescription
        {
            get
            {
                return "Shoots a bolt of fire in a direction.\nDeals 12-72 fire damage.";
            }
        }

        protected override void DoBeamEffect(Monster monster, Square sq)
        {
            int dmg;

            // 6-36 is half of the normal 12-72 range at both ends.
            if (Monster.Square == sq)
            {
                // in case the monster is on it's last square, or for trap implementation, apply a fraction the damage
                dmg = Util.RandomBetween(6, 36);
            }
            else
            {
                dmg = Util.RandomBetween(12, 72);
            }

            if (sq.Monster != null)
            {
                // The target is told who attacked it before the damage is applied.
                sq.Monster.OnAttackedBy(Monster, false);
                sq.Monster.TakeDamage(new Damage(dmg, DamageType.Fire, AttackType.MagicSpell,
                    Monster, null, null,
                    magicResLevel: MagicResLevel.ForSpell(Monster)));
            }

            // Runs whether or not a monster stands there, so items on an empty square can still
            // burn; it is given the same resistance level as the damage.
            Affects.Fire.SquareAffect(sq, MagicResLevel.ForSpell(Monster));
        }
    }
}
