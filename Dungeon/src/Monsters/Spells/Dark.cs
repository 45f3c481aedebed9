/*
 * Spell that darkens a radius around a square.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
    [DataContract]
	public class Dark : Spell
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
			get { return SpellType.Dark; }
		}

		public Dark(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Darkens an area around you."; }
		}
		
		
	    public async override Task DoSpell(Square sq)
	    {
            // Centred on whatever square is passed in, and the caster is not consulted.
            Dungeon.Affects.Light.Dark5Radius(sq);
        }
		
	}
}
