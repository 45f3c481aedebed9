/*
 * Spell that hastes the caster and exercises dexterity, with a longer haste at higher skill.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	[DataContract]
	public class SelfHaste : Spell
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
			get { return SpellType.SelfHaste; }
		}

		public SelfHaste(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Increases speed for a period of time.\nExcersises Dexterity"; }
		}
		
		
	    public async override Task DoSpell(Square sq)
	    {
            // The square must be occupied, but dexterity and speed are always applied to the
            // caster.
            if (sq.Monster == null)
            {
                return;
            }

            Monster.Attributes.Dexterity.Exercise();

            // Basic skill or better activates speed with 160 to 169, and lower skill with 100 to
            // 109.
            if (this.Monster.GetSkillLevel(this.Skill) >= Dungeon.Skill.ESkillLevel.Basic)
            { 
                Monster.Buffs.Speed.Activate(Util.RandomBetween(160, 169));
            }
            else 
            {
                Monster.Buffs.Speed.Activate(Util.RandomBetween(100, 109));
            }

        }
		
	}
}
