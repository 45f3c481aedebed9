/*
 * Reading this scroll maps the reader's level for the player, fully when the scroll is blessed or
 * uncursed and the reader is unconfused, and partly when it is cursed or the reader is confused.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon.Events;

namespace Dungeon.Items.Scrolls
{
    [DataContract]
    public class MagicMapping : Scroll
    {
        protected override string KnownName { get { return "Magic Mapping Scroll"; } }

        public MagicMapping(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

        protected override string ScrollDescription
        {
            get
            {
                return "Reveals the whole current level.\r\n" + 
                    "Cursed: Reveals only part of the level";
            }
        }

        public override async Task OnReadAsync(Monster monster)
        {
            // A monster reader has no effect and does not identify the scroll.
            if (!monster.IsPlayer) { return; }

            // Confusion and a cursed scroll both give the same partial map.
            if (BUC == BUC.Cursed || monster.IsConfused) { monster.Level.MapPartialLevel(); Util.ShowMessage("A map coalesces in your mind!\nUnfortunately, you can't grasp the details"); }
            else { monster.Level.MapWholeLevel(); Util.ShowMessage("A map coalesces in your mind!"); }

            this.ScrollInfo.Known = true;
        }
    }
}
