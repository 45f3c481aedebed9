/*
 * Reading this scroll does anything only when the player reads it; a monster reader gets no effect
 * at all. A confused or cursed read just reports the scroll's own identity. Blessed and uncursed
 * reads await the matching identify affect.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon.Events;

namespace Dungeon.Items.Scrolls
{
    [DataContract]
    public class Identify : Scroll
    {
        protected override string KnownName { get { return "Identify Scroll"; } }

        /// <summary>
        /// Every instance marks its ScrollInfo known as soon as it is constructed.
        /// </summary>
        public Identify(ItemInfo info, ItemId id, Level level) : base(info, id, level) { this.ScrollInfo.Known = true; }

        protected override string ScrollDescription
        {
            get
            {
                return "Provides additonal information about a chosen item.\r\n" +
                    "Blessed: Identifies 2-All your items\r\n" +
                    "Uncursed: Identifies 1-4 items\r\n" +
                    "Cursed: Identifies this scroll\r\n";
            }
        }

        public override async Task OnReadAsync(Monster monster)
        {
            if (monster.IsPlayer)
            {
                ScrollInfo.Known = true;

                // Confusion is checked before BUC, so a confused read of any BUC identifies
                // nothing but the scroll itself.
                if (monster.IsConfused)
                {
                    Util.ShowMessage("You identify this as an identify scroll.");
                    return;
                }
                else if (BUC == BUC.Cursed)
                {
                    Util.ShowMessage("You identify this as a cursed identify scroll.");
                    return;
                }
                else if (BUC == BUC.Blessed)
                {
                    // The affect is awaited, so the read completes only after identification
                    // finishes.
                    await Affects.Identify.IdentifyForMonster_Blessed(monster);
                    return;
                }
                else
                {
                    await Affects.Identify.IdenfityForMonster_Basic(monster);
                    return;
                }
            }
        }
    }
}
