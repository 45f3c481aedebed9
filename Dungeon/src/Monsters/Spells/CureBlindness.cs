/*
 * Spell that removes blindness from the monster on the chosen square and never acts on the caster
 * unless the caster stands there.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	[DataContract]
	public class CureBlindness : Spell
	{
		public override bool NeedsTarget
		{
			get { return true; }
		}

		public override bool IsEmergencySpell
		{
			get { return true; }
		}

		public override SpellType Type
		{
			get { return SpellType.CureBlindness; }
		}

		public override bool IsBeam
		{
			get { return false; }
		}

		public CureBlindness(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Cures blindness."; }
		}
		
		
	    public async override Task DoSpell(Square sq)
	    {
            // An empty square does nothing, and a monster that is not blind is left as it is.
            if (sq.Monster == null)
            {
                return;
            }

            if (sq.Monster.IsBlind)
            {
                sq.Monster.Buffs.Blind.Cure();
            }
        }
		
	}
}
