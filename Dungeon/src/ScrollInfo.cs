/*
 * Describes a scroll. The tile, paper material and weight of 5 are fixed, and the cost, flags and
 * constructor come from the caller.
 */
using System;
using Dungeon.Items;

namespace Dungeon
{
    public class ScrollInfo : ItemInfo
    {
        public ScrollInfo(string Name, int BaseCost,
                          ItemFlags Flags, 
                          ItemCon Contructor)
            : base(Name, ETile.Scroll, Material.Paper, 5, BaseCost,Flags, Contructor)
        {
        }
    }
}
