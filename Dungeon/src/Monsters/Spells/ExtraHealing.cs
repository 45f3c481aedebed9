/*
 * Targeted heal that restores health and also cures blindness in the monster on the chosen square.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	[DataContract]
	public class ExtraHealing : Spell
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
			get { return SpellType.ExtraHealing; }
		}

		public override bool IsBeam
		{
			get { return false; }
		}

		public ExtraHealing(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Heals 6d8 health, and cures blindness."; }
		}
		
		
	    public async override Task DoSpell(Square sq)
	    {
            if (sq.Monster == null)
            {
                return;
            }

            // Heals Util.XDX(6, 8), which the description gives as 6d8. An empty square returns
            // before any effect.
            sq.Monster.Health.GainHealth(Util.XDX(6, 8));

            if (sq.Monster.IsBlind)
            {
                sq.Monster.Buffs.Blind.Cure();
            }
        }
		
	}
}
