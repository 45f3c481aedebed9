/*
 * Reading this scroll spawns monsters on the reader's square through
 * Affects.CreateMonster.SquareAffect. The spawn type comes from the scroll's blessed, uncursed or
 * cursed state, or is the confused type whenever the reader is confused. The reader's IsPlayer
 * flag is passed to the affect. Afterwards the scroll type becomes known if the player read it or
 * the player can see the reader.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon.Events;

namespace Dungeon.Items.Scrolls
{
    [DataContract]
    public class CreateMonster : Scroll
    {
        protected override string KnownName { get { return "Create Monster Scroll"; } }

        public CreateMonster(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

        protected override string ScrollDescription
        {
            get
            {
                return "Warning: Rapid and repeated use may open a dark rift creating many more creatures than expected.\r\n" +
                    "Blessed: One monster\r\n" + 
                    "Uncursed: Generally one monster\r\n" + 
                    "Cursed: A bunch of monsters";
            }
        }

        public override async Task OnReadAsync(Monster monster)
        {
            // Confusion is tested first, so a confused reader gets the confused spawn type
            // whatever the scroll's BUC is.
            if (!monster.IsConfused)
            {
                switch (BUC)
                {
                    case BUC.Blessed:
                        Affects.CreateMonster.SquareAffect(Affects.CreateMonster.CreateMonsterType.BlessedScroll, monster.Square, monster.IsPlayer);
                        break;
                    case BUC.Uncursed:
                        Affects.CreateMonster.SquareAffect(Affects.CreateMonster.CreateMonsterType.UnCursedScroll, monster.Square, monster.IsPlayer);
                        break;
                    case BUC.Cursed:
                        Affects.CreateMonster.SquareAffect(Affects.CreateMonster.CreateMonsterType.CursedScroll, monster.Square, monster.IsPlayer);
                        break;
                    default:
                        // Any BUC value other than the three handled ones throws instead of
                        // spawning anything.
                        throw new NotSupportedException();
                }
            }
            else
            {
                Affects.CreateMonster.SquareAffect(Affects.CreateMonster.CreateMonsterType.ConfusedScroll, monster.Square, monster.IsPlayer);
            }

            // Identification comes after the spawn in both branches, and IsPlayer short-circuits
            // the CanSee call.
            if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord))
            {
                ScrollInfo.Known = true;
            }
        }
    }
}
