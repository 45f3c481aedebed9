/*
 * An observable list of items that also acts as a LINQ grouping keyed by inventory category.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Dungeon
{
	public class InventoryGroup : ObservableCollection<Item>, IGrouping<InventoryCategory, Item>
	{
		public InventoryCategory Key { get; set; }
	}
}
