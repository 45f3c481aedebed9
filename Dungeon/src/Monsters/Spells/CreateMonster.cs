/*
 * Spell that summons monsters by handing off to the shared summoning effect as a wand or spell,
 * the kind that adds no extra creatures of its own, so at most one random monster is made near the
 * square unless the player's dark rift is open.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Monsters.Spells
{
    [DataContract]
    public class CreateMonster : Spell
    {
        public override bool NeedsTarget { get { return false; } }

        public override bool IsEmergencySpell { get { return false; } }

        public override SpellType Type { get { return SpellType.CreateMonster; } }

        public CreateMonster(Monster monster)
            : base(monster)
        {
        }

        public override string DetailedDescription
        {
            get
            {
                return "Creates a random monster.\nWarning: Rapid and repeated use may open a dark rift creating many more creatures than expected.";
            }
        }

        public override async Task DoSpell(Square sq)
        {
            // Passing Monster.IsPlayer means only the player's casts raise and trigger the world's
            // rift counter; a monster's cast never does.
            Affects.CreateMonster.SquareAffect(Affects.CreateMonster.CreateMonsterType.WandOrSpell, sq, Monster.IsPlayer);

            return;
        }
    }
}
