/*
 * Spell that raises armor class for the monster on the given square, with the caster passed as the
 * source of the protection.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	[DataContract]
	public class Protection : Spell
	{
		public override bool NeedsTarget
		{
			get { return false; }
		}

		public override bool IsEmergencySpell
		{
			get { return false; }
		}

		public override SpellType Type
		{
			get { return SpellType.Protection; }
		}

		public Protection(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Temporarily increases your armor class.\n Amount increases with Experience Level"; }
		}
		
		
	    public async override Task DoSpell(Square sq)
	    {
            if (sq.Monster == null)
            {
                return;
            }

            // The caster and the target are passed separately, so the buff can scale from the
            // caster while applying to the target.
            sq.Monster.Buffs.Protection.CastProtection(Monster, sq.Monster);
        }
		
	}
}
