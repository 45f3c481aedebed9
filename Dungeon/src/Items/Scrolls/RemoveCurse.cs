/*
 * Reading this scroll changes item curses on the reader. Unconfused, blessed and uncursed scrolls
 * call the matching remove-curse affect, and a cursed one only shows a message to a player reader.
 * A confused read gathers items according to BUC and randomly blesses or curses each of them
 * instead of removing curses. The scroll type is identified at the end on every path that does not
 * throw, whoever reads it and whether or not it is seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon.Events;

namespace Dungeon.Items.Scrolls
{
    [DataContract]
    public class RemoveCurse : Scroll
    {
        protected override string KnownName { get { return "Remove Curse Scroll"; } }

        public RemoveCurse(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

        protected override string ScrollDescription
        {
            get
            {
                return "Uncurses Items\r\n" + 
                    "Blessed: Removes curses from all items in inventory.\r\n" + 
                    "Uncursed: Removes curses from worn armor, and wielded weapon.\r\n" + 
                    "Cursed: Removes curse from this scroll.";
            }
        }

        public async override Task OnReadAsync(Monster monster)
        {
            // This list is filled only in the confused branch; the goto case jumps let the blessed
            // and uncursed cases fill it before they share the cursed case's loop.
            var itemsToAffect = new List<Item>();

            if (monster.IsConfused)
            {
                // A blessed confused read takes the whole flat inventory list and an uncursed one
                // takes the equipment plus the main weapon. A cursed one adds nothing, so its loop
                // changes no item.
                switch (BUC)
                {
                    case BUC.Blessed:
                        foreach (var item in monster.Items.FlatList)  { itemsToAffect.Add(item); }
                        goto case BUC.Cursed;
                    case BUC.Uncursed:
                        foreach (var equipment in monster.Equipment) { itemsToAffect.Add(equipment); }
                        if (monster.MainWeapon != null) { itemsToAffect.Add(monster.MainWeapon); } // Note:  Second weapon not affected.
                        goto case BUC.Cursed;
                    case BUC.Cursed:
                        foreach (var item in itemsToAffect)
                        {
                            // Next(4) yields 0 to 3: 0 curses the item, 1 blesses it, and 2 or 3
                            // leave it as it is, so each item has a one in four chance of either
                            // change.
                            var random = Util.Random.Next(4);
                            if (random == 0) { item.BUC = BUC.Cursed; }
                            else if (random == 1) { item.BUC = BUC.Blessed; }
                            else { continue; }
                        }
                        // Only a player reader gets a message, and the hallucination flag picks
                        // the wording.
                        if (!monster.IsPlayer)
                        {
                            //Do nothing
                        }
                        else if (this.BUC != BUC.Cursed)
                        {
                            if (monster.IsHallucinating) { Util.ShowMessage("You feel the power of the Force against you! [bless/curse random items]"); }
                            else { Util.ShowMessage("You feel like you need some help. [bless/curse random items]"); }
                        }
                        else
                        {
                            // Note:  Cursed scroll never removes curse on cursed items
                            if (monster.IsHallucinating) { Util.ShowMessage("You feel the power of the Force against you! The scroll disintegrates. [cursed scoll of remove curse]");  }
                            else { Util.ShowMessage("You feel like you need some help. The scroll disintegrates. [cursed scoll of remove curse]"); }
                        }
                        break;
                    default:
                        // Unlike the unconfused switch below, an unknown BUC throws here.
                        throw new Exception("Unknown BUC");
                }
            }
            else
            {
                switch (BUC)
                {
                    // An unconfused cursed scroll changes no item, and its message is shown only
                    // to a player reader.
                    case BUC.Cursed:
                        if (monster.IsPlayer)
                        {
                            if (monster.IsHallucinating) { Util.ShowMessage("You feel in touch with the Universal Oneness. The scroll disintegrates. [cursed scoll of remove curse]"); }
                            else { Util.ShowMessage("You feel like someone is helping you. The scroll disintegrates. [cursed scoll of remove curse]"); }
                        }
                        break;
                    case BUC.Uncursed:
                        Affects.RemoveCurse.RemoveCurseForMonster_Basic(monster);
                        break;
                    case BUC.Blessed:
                        Affects.RemoveCurse.RemoveCurseForMonster_Blessed(monster);
                        break;
                }
            }

            ScrollInfo.Known = true;
        }
    }
}
