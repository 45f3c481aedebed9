/*
 * Creates items under fresh world-wide ids and registers them in the level's lookup; when the
 * table is cleaned, it drops items whose Count has reached zero.
 */
namespace Dungeon.Items
{
    public class ItemLookupTable : LookupTable<Item, ItemId>
    {
        public ItemLookupTable() { }
        public ItemLookupTable(Level level)
            : base(level)
        {
        }

        protected override bool ShouldRemoveOnClean(Item item)
        {
            return item.Count == 0;
        }

        public ItemId CreateItem(ItemInfo info, Level level, Item.ItemGenerationType type)
        {
            bool isArtifact = false;
            // If the info has an ArtifactFallback and ArtifactGeneration already reports it as
            // generated, the fallback is built instead. Otherwise the new item is marked as
            // generated once it exists.
            if (info.ArtifactFallback != null)
                if (level.World.ArtifactGeneration.HasBeenGenerated(info))
                    info = info.ArtifactFallback;
                else
                    isArtifact = true;

            var intId = level.World.GetNextItemId();

            var newId = new ItemId(intId);

            var item = info.Constructor(info, newId, level);
            item.ChangeLevel(level);

            if (isArtifact)
            {
                level.World.ArtifactGeneration.MarkGenerated(item);
            }

            AddToLevel(item, i => i.Init(type));

            return newId;
        }
    }
}
