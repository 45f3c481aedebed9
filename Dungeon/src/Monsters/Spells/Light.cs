/*
 * Spell that lights up a radius around a square, like Dark but in reverse.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
    [DataContract]
    public class Light : Spell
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
            get { return SpellType.Light; }
        }

        public Light(Monster monster) : base(monster) { }

        public override string DetailedDescription
        {
            get { return "Lightens an area around you."; }
        }


        public async override Task DoSpell(Square sq)
        {
            // Centred on the passed square, whatever the caster's own position.
            Dungeon.Affects.Light.Light5Radius(sq);
        }

    }
}
