/*
 * Spell that cures both illness and food poisoning in the monster on the targeted square.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	[DataContract]
	public class CureSickness : Spell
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
			get { return SpellType.CureSickness; }
		}

		public override bool IsBeam
		{
			get { return false; }
		}

		public CureSickness(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Cures food poisioning and illness."; }
		}
		
		
	    public async override Task DoSpell(Square sq)
	    {
            if (sq.Monster == null)
            {
                return;
            }

            // The two checks are independent, so a monster with both conditions has both cured in
            // one cast.
            if (sq.Monster.IsIll)
            {
                sq.Monster.Buffs.Illness.Cure();
            }

            if (sq.Monster.HasFoodPoison)
            {
                sq.Monster.Buffs.FoodPoision.Cure();
            }
        }
		
	}
}
