/*
 * Force bolt: a beam that does not bounce and acts only where a monster stands. Each such monster
 * must first be hit by a d20 roll against its armour class; on a hit it takes 2d12 magic damage,
 * otherwise the level shows a miss. Items and empty squares are left alone.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Monsters.Spells
{
    [DataContract]
    public class ForceBolt : BeamSpell
    {
        public override bool NeedsTarget { get { return true; } }

        public override bool IsEmergencySpell { get { return false; } }

        public override SpellType Type { get { return SpellType.ForceBolt; } }

        protected override bool CanBounce { get { return false; } }

        protected override ETile Tile { get { return ETile.ForceBolt; } }

        public ForceBolt(Monster monster)
            : base(monster)
        {
        }

        public override string DetailedDescription
        {
            get
            {
                return "Deals damage in a direction.\nDeals 2d12 damage.";
            }
        }

        protected override void DoBeamEffect(Monster monster, Square sq)
        {
            if (sq.Monster != null)
            {
                // A hit needs the roll below 10 + AC; with a d20 of 1 to 20, AC 0 is hit on 1-9,
                // AC 11 or more always, AC -9 or lower never.
                if (Util.D20() < (10 + sq.Monster.ArmorClass))
                {
                    sq.Monster.OnAttackedBy(Monster, false);
                    sq.Monster.TakeDamage(new Damage(Util.XDX(2, 12), DamageType.Magic, AttackType.MagicSpell,
                    Monster, null, null,
                    magicResLevel: MagicResLevel.ForSpell(Monster)));
                }
                else
                {
                    // Marks the miss at the target's square.
                    monster.Level.Miss(sq.Coord);
                }
            }
        }
    }
}
