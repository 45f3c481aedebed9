/*
 * Cold beam spell that bounces, draws the Cold tile and spreads from Basic skill, lower than the
 * Skilled threshold of the base class. Every square the beam touches is damaged and frozen.
 */
using System;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	[DataContract]
	public class Cold : BeamSpell
	{
		public override bool NeedsTarget { get { return true; } }
		public override bool IsEmergencySpell { get { return false; } }
		public override SpellType Type { get { return SpellType.Cold; } }

		protected override bool CanBounce
		{
			get { return true; }
		}

		protected override ETile Tile
		{
			get { return ETile.Cold; }
		}

		protected override bool IsSpreading(Monster caster)
		{
			return caster.GetSkillLevel(this.Skill) >= Dungeon.Skill.ESkillLevel.Basic;
		}

		public Cold(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Shoots bolt of cold in a direction.\nDeals damage based on experience level and intelligence."; }
		}

		protected override void DoBeamEffect(Monster monster, Square sq)
		{
			// Uses the caster's level and intelligence: level 10 with Int 14 gives 10/5 + 8/2 = 6,
			// which deals 36 damage. Int 3 gives -3/2 = -1 in C# integer division.
			int mod = Monster.ExperienceLevel / 5 + (Monster.Attributes.Intelligence.Current - 6) / 2;

			// The caster's own square takes a random 12 to 72 damage instead of the scaled amount.
			int damage = Monster.Square == sq ? Util.RandomBetween(12, 72) : 6 * mod;

			if (sq.Monster != null)
			{
				sq.Monster.OnAttackedBy(Monster, false);
				sq.Monster.TakeDamage(new Damage(damage, DamageType.Cold, AttackType.MagicSpell, Monster, null, null, MagicResLevel.ForSpell(Monster)));
			}

			// The freeze is applied whether or not the square holds a monster.
			Dungeon.Affects.Freeze.SquareAffect(sq, MagicResLevel.ForSpell(Monster));
		}
	}
}
