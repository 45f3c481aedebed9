using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Monsters.Spells
{
    /// <summary>
    /// Summons a monster on the target square instead of casting at a creature, so it needs no
    /// target and is not an emergency spell.
    /// </summary>
    [DataContract]
    public class CreateMonster : Spell
    {
        public override bool NeedsTarget { get { return false; } }

        public override bool IsEmergencySpell { get { return false; } }

        public override SpellType Type { get { return SpellType.CreateMonster; } }

        public CreateMonster(Monster monster)
            : base(monster)
        {
        }

        public override string DetailedDescription
        {
            get
            {
                return "Creates a random monster.\nWarning: Rapid and repeated use may open a dark rift creating many more creatures than expected.";
            }
        }

        public override async Task DoSpell(Square sq)
        {
            // The caster's player flag is forwarded so the summon can tell a player cast from a
            // monster cast.
            Affects.CreateMonster.SquareAffect(Affects.CreateMonster.CreateMonsterType.WandOrSpell, sq, Monster.IsPlayer);

            return;
        }
    }

    [DataContract]
    public class Fire : BeamSpell
    {
        public override bool NeedsTarget { get { return true; } }

        public override bool IsEmergencySpell { get { return false; } }

        public override SpellType Type { get { return SpellType.Fire; } }

        protected override bool CanBounce { get { return true; } }

        protected override ETile Tile { get { return ETile.Fire; } }

        /// <summary>
        /// Fire spreads only once the caster's skill in this spell's school reaches level 2 or
        /// higher.
        /// </summary>
        protected override bool IsSpreading(Monster caster)
        {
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

            // When the beam square is the caster's own square, damage is halved: 6-36 rather than
            // 12-72.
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
                // OnAttackedBy runs before TakeDamage so the victim still registers the attacker
                // if the hit kills it.
                sq.Monster.OnAttackedBy(Monster, false);
                sq.Monster.TakeDamage(new Damage(dmg, DamageType.Fire, AttackType.MagicSpell,
                    Monster, null, null,
                    magicResLevel: MagicResLevel.ForSpell(Monster)));
            }

            // The square effect applies even when no monster stands there, so fire still touches
            // the tile and what lies on it.
            Affects.Fire.SquareAffect(sq, MagicResLevel.ForSpell(Monster));
        }
    }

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
                // Hits when a d20 roll is below 10 plus the target's armor class; with armor class
                // 0 a roll of 10 or more misses.
                if (Util.D20() < (10 + sq.Monster.ArmorClass))
                {
                    sq.Monster.OnAttackedBy(Monster, false);
                    sq.Monster.TakeDamage(new Damage(Util.XDX(2, 12), DamageType.Magic, AttackType.MagicSpell,
                    Monster, null, null,
                    magicResLevel: MagicResLevel.ForSpell(Monster)));
                }
                else
                {
                    // A miss is reported through the level of the beam's monster argument at the
                    // target coordinate.
                    monster.Level.Miss(sq.Coord);
                }
            }
        }
    }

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
                // Dice count grows with caster experience: level 1 gives 1d6, level 4 gives 3d6,
                // level 10 gives 6d6.
                sq.Monster.TakeDamage(new Damage(Util.XDX((Monster.ExperienceLevel / 2) + 1, 6), DamageType.Magic, AttackType.MagicSpell,
                    Monster, null, null,
                    magicResLevel: MagicResLevel.ForSpell(Monster)));
            }
        }

    }
}
