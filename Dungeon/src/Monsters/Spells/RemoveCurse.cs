/*
 * Spell that uncurses the caster's worn and wielded gear, with a stronger variant at higher skill.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	[DataContract]
	public class RemoveCurse : Spell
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
			get { return SpellType.RemoveCurse; }
		}

		public RemoveCurse(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Uncurses worn armor and wielded weapons."; }
		}
		
		
	    public async override Task DoSpell(Square sq)
	    {
            // The square must hold a monster, yet the uncursing below always applies to the
            // caster.
            if (sq.Monster == null)
            {
                return;
            }

            // Basic skill or better uses the blessed removal, and below Basic uses the basic one.
            if (this.Monster.GetSkillLevel(this.Skill) >= Dungeon.Skill.ESkillLevel.Basic)
            {
                Dungeon.Affects.RemoveCurse.RemoveCurseForMonster_Blessed(this.Monster);
            }
            else
            {
                Dungeon.Affects.RemoveCurse.RemoveCurseForMonster_Basic(this.Monster);
            }

        }
		
	}
}
