/*
 * Adds an equipment slot to the base item data. There are two constructors, which differ only in
 * whether an artifact-fallback ItemInfo is passed on to the base class. Both set the same Slot
 * field.
 */
using System;
using Dungeon.Items.Equipment;
using Dungeon.Items;

namespace Dungeon
{
    public class EquipmentInfo : ItemInfo
    {
        public EquipmentSlot Slot;

        public EquipmentInfo(string Name, ETile Tile, Material Material, int Weight, int BaseCost,
            ItemFlags Flags, EquipmentSlot Slot, ItemCon Constructor)
            : base(Name,Tile,Material,Weight,BaseCost,Flags,Constructor)
        {
            this.Slot = Slot;
        }

        /// <summary>
        /// This overload forwards ArtifactFallback to the ItemInfo constructor; its Flags go
        /// through unchanged.
        /// </summary>
        public EquipmentInfo(string Name, ETile Tile, Material Material, int Weight, int BaseCost, ItemFlags Flags, EquipmentSlot Slot, ItemInfo ArtifactFallback, ItemCon Constructor)
            : base(Name, Tile, Material, Weight, BaseCost, Flags,ArtifactFallback, Constructor)
        {
            this.Slot = Slot;
        }
    }
}
