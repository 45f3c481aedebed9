using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dungeon.ViewModels.Mocks
{
    public class InventoryVMMock
    {
        public InventoryVMMock()
        {
            Title = "Mock Title";
            ItemsCategoryCollection = new ItemCollectionViewModel();
        }
        public ItemCollectionViewModel ItemsCategoryCollection
        {
            get;
            set;
        }
        /// <summary>
        /// Dungeon.Item is written in full because the Item class declared in this namespace would
        /// otherwise be used.
        /// </summary>
        public Action<Dungeon.Item> ItemsPageItemAction { get; set; }

        public Action<IEnumerable<Dungeon.Item>> ItemsPageItemsAction { get; set; }

        public string Title
        {
            get;
            set;
        }

        public string ActionName
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Combines an observable list with an IGrouping key so a grouped list control can use Key as
    /// the group header.
    /// </summary>
    public class InventoryGroup : ObservableCollection<Item>, IGrouping<InventoryCategory, Item>
    {
        public InventoryCategory Key { get; set; }
    }

    public class ItemCollectionViewModel
    {
        public ItemCollectionViewModel()
        {
            GroupedItems = new FakeGroups();
        }
        public ObservableCollection<IGrouping<InventoryCategory, Item>> GroupedItems { get; set; }
    }

    public class FakeGroups : ObservableCollection<IGrouping<InventoryCategory, Item>>
    {
        public FakeGroups()
        {
            // Groups are appended in order Armor then Food, and that order is how they appear.
            var g = new InventoryGroup { Key = InventoryCategory.Armor };
            var f = new InventoryGroup { Key = InventoryCategory.Food };

            g.Add(new Item { FullItemName = "1 uncursed armor thingy" });
            g.Add(new Item { FullItemName = "1 uncursed armor thingy" });

            Add(g);

            f.Add(new Item { FullItemName = "Fooooood" });
            f.Add(new Item { FullItemName = "Fooooood" });

            Add(f);
        }
    }

    public class Item
    {
        public Item() { }
        public string FullItemName { get; set; }
    }
}
