/*
 * Spell that identifies items for the caster, using the blessed form of the identify effect.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	[DataContract]
	public class Identify : Spell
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
			get { return SpellType.Identify; }
		}

		public Identify(Monster monster) : base(monster) { }

		public override string DetailedDescription
		{
			get { return "Identifies one or more items."; }
		}


		public async override Task DoSpell(Square sq)
		{
			// The square is ignored, and the caster is always the one who identifies.
			await Dungeon.Affects.Identify.IdentifyForMonster_Blessed(Monster);
		}

	}
}
