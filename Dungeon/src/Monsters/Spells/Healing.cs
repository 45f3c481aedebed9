/*
 * Targeted heal for the monster on the chosen square, which also cures blindness in non-player
 * monsters.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	[DataContract]
	public class Healing : Spell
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
			get { return SpellType.Healing; }
		}

		public override bool IsBeam
		{
			get { return false; }
		}

		public Healing(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Heals 6d4 health"; }
		}
		
		
	    public async override Task DoSpell(Square sq)
	    {
            if (sq.Monster == null)
            {
                return;
            }

            sq.Monster.Health.GainHealth(Util.XDX(6, 4));

            // A blind player stays blind after this heal, and only non-player monsters are cured.
            if (!sq.Monster.IsPlayer && sq.Monster.IsBlind)
            {
                sq.Monster.Buffs.Blind.Cure();
            }
        }
		
	}
}
