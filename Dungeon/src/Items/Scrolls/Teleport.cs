/*
 * Reading this scroll teleports the reader, player or monster, to a random square on its current
 * level and always identifies the scroll type.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon.Events;

namespace Dungeon.Items.Scrolls
{
    [DataContract]
    public class Teleport : Scroll
    {
        protected override string KnownName { get { return "Teleportation Scroll"; } }

        public Teleport(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

        protected override string ScrollDescription
        {
            get
            {
                return "Instantly teleports you to to a random location on the current level.";
            }
        }

        public override async Task OnReadAsync(Monster monster)
        {
            // This is computed before the teleport, so the disappearance message reflects where
            // the reader was standing.
            bool monsterVisible = !Level.World.Player.IsBlind && Level.World.Player.CanSee(monster.Coord);

            // A player reader gets no message here.
            if (!monster.IsPlayer)
            {
                if (monsterVisible) { Util.ShowMessage(string.Format("{0} disappears in a flash.", monster.Description)); }
            }
            monster.TeleportToRandomSquareOnLevel();
            // The scroll is identified even when the player saw nothing.
            this.ScrollInfo.Known = true;
        }
    }
}
