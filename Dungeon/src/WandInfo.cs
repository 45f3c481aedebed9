/*
 * Describes a wand on the glass material with weight 7 and a charge limit. NeverStacks is always
 * OR-ed into the caller's flags.
 */
using System;
using Dungeon.Items;

namespace Dungeon
{
    public class WandInfo : ItemInfo
    {

        public int MaxCharges;

        public WandInfo(string Name, int MaxCharges, int BaseCost, ItemFlags Flags, ItemCon Constructor)
            : base(Name, ETile.Wand, Material.Glass, 7, BaseCost, Flags | ItemFlags.NeverStacks, Constructor)
        {
            this.MaxCharges = MaxCharges;
        }
    }
}
