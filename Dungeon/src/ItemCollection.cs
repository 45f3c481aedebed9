/*
 * Holds items in two observable lists: a flat list sorted by inventory category, and a list of
 * per-category groups sorted by key. AddItem first tries to merge the item into a stack at the
 * same coordinate. Otherwise it inserts the item into both lists and links it to this collection,
 * and RemoveItem undoes those three steps. Only item ids are saved. On load the ids wait in
 * _SerializeItemIds until PostSerializeFixup, called with the level, turns them back into items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Dungeon.Items;
using Dungeon.Items.Tools;

namespace Dungeon
{
	[DataContract]
	public class ItemCollection
	{
		public Level Level { get; private set; }

		public void ChangeLevel(Level level)
		{
			this.Level = level;

			// FlatList can still be null on a loaded collection before PostSerializeFixup has run.
			if (FlatList != null)
				foreach (Item item in FlatList)
					item.ChangeLevel(level);
		}

		/// <summary>
		/// When fCheckItemsHaveNullPos is true, every added item must have a Nil coordinate, which
		/// is checked by an assertion.
		/// </summary>
		public ItemCollection(bool fCheckItemsHaveNullPos, Level level)
		{
			this.Level = level;
			_checkItemsHaveNullPos = fCheckItemsHaveNullPos;

			_flatList = new ObservableCollection<Item>();
			_groupedList = new ObservableCollection<InventoryGroup>();
		}

		public void PostSerializeFixup(Level level)
		{
			Util.Assert(level != null, "Level should be null");
			this.Level = level;

			// The saved ids are cleared before use, so a second call does nothing.
			if (_SerializeItemIds != null)
			{
				var saveItemIds = _SerializeItemIds;
				_SerializeItemIds = null;

				// Loading skips the constructor, so the lists are expected to be null here and are
				// created now.
				Util.Assert(_flatList == null, "FlatList should be null");
				if (_flatList == null)
					_flatList = new ObservableCollection<Item>();
				else
					_flatList.Clear();

				Util.Assert(_groupedList == null, "Grouped list should be null");
				if (_groupedList == null)
					_groupedList = new ObservableCollection<InventoryGroup>();
				else
					_groupedList.Clear();

				foreach (int savedItemId in saveItemIds)
				{
					ItemId itemId = ItemId.Serialize(savedItemId);
					Util.Assert(!itemId.IsEmpty, "Id not empty");

					try
					{
						Item item = itemId.GetItem(level);
						item.PostSerializeFixup(level);
						// Adding through AddItem rebuilds the stacking, sort order and groups. An
						// id that cannot be resolved is skipped, so the collection may end up with
						// fewer items than were saved.
						AddItem(item);
					}
					catch (KeyNotFoundException)
					{
						Util.Assert(false, "Failed to find item in PostSerializeFixup -- skipping");
					}
				}
			}
		}

		internal void CheckItemMatchesCollection(Item item)
		{
			Util.Assert(Level == null || item.Level.ID.Equals(Level.ID), "AddItem Level mismatch");
			Util.Assert(!_checkItemsHaveNullPos || item.Coord.IsNil(), "AddItem Pos mismatch");
		}

		public Item AddItem(Item item)
		{
			CheckItemMatchesCollection(item);

			foreach (var curItem in _flatList)
			{
				// Only items at the same coordinate can stack.
				if (curItem.Coord != item.Coord)
					continue;

				if (curItem.StacksWith(item))
				{
					// The added count moves into the existing stack. For example, adding 3 to a
					// stack of 5 returns the stack with 8, and the added item drops to 0 and is
					// not placed in the collection.
					curItem.Count += item.Count;
					item.Count = 0;
					return curItem; // item still in collection
				}
			}

			AddToFlatList(item);
			AddToGroupedList(item);
			item.AssociateWithItemCollection(this);
			return item;
		}

		/// <summary>
		/// Nested containers are compressed first. Items with zero count, and items that stack with
		/// an earlier non-empty item in the same group, are collected and then removed. Any item
		/// with a nonzero count is re-added, so it merges into the earlier stack. The owner's
		/// wielded and quivered weapons are pointed at the surviving item, or at null if the item
		/// was used up.
		/// </summary>
		public void CompressAndRemoveZeros(Monster owner)
		{
			var removeItems = new List<Item>();

			// need to do opposite order, as per removeitem
			foreach (var group in GroupedList)
			for (int i = group.Count - 1; i >= 0; i--)
			{
				var item = group[i];
				var container = item as Container;
				if (container != null)
					container.Items.CompressAndRemoveZeros(owner);

				// remove the 0 items:
				if (item.Count == 0)
				{
					removeItems.Add(item);
					continue;
				}

				// compress stacks by remove current a stack
				// matches a previous stack -- must stack in opposite order
				for (int j = i - 1; j >= 0; j--)
					if (item.StacksWith(group[j]) && group[j].Count != 0)
						removeItems.Add(item);
			}

			// do remove items out of loop so we're not
			// modifying while using enumerator
			foreach (var itemToRemove in removeItems)
			{
				Item newItem = null;

				RemoveItem(itemToRemove);

				if (itemToRemove.Count != 0)
					newItem = AddItem(itemToRemove);

				if (owner != null && owner.MainWeapon == itemToRemove)
					owner.Wield(newItem, true);
				if (owner != null && owner.QuiveredWeapon == itemToRemove)
					owner.QuiveredWeapon = newItem;
			}
		}

		void AddToFlatList(Item item)
		{
			// The new item goes after every item of the same or lower category. For example, with
			// categories 1, 1, 3 in the list, a category 2 item is inserted at index 2.
			int targetIdx = 0;
			for (targetIdx = 0; targetIdx < _flatList.Count; targetIdx++)
				if (_flatList[targetIdx].InventoryCategory > item.InventoryCategory)
					break;

			if (_flatList.Contains(item))
			{
				Util.Assert(false, string.Format("FlatList already contains item {0}", item));
				return;
			}

			_flatList.Insert(targetIdx, item);
		}

		void AddToGroupedList(Item item)
		{
			var group = _groupedList.FirstOrDefault(x => x.Key == item.InventoryCategory);
			if (group == null)
			{
				group = new InventoryGroup { Key = item.InventoryCategory };

				// A new group is inserted at its sorted position, before the first group with a
				// larger key.
				int targetIdx = 0;
				for (targetIdx = 0; targetIdx < _groupedList.Count; targetIdx++)
					if (_groupedList[targetIdx].Key > group.Key)
						break;

				Util.Assert(targetIdx >= 0 && targetIdx <= _groupedList.Count, string.Format("GroupList index out of range! {0}", targetIdx));
				_groupedList.Insert(targetIdx, group);
			}

			if (group.Contains(item))
			{
				Util.Assert(false, string.Format("GroupedList already contains item {0}", item));
				return;
			}

			group.Add(item);
		}

		public void RemoveItem(Item item)
		{
			_flatList.Remove(item);

			// The item must be in the collection. First throws if no group exists for the item's
			// category. A group left empty is removed.
			InventoryGroup group = _groupedList.First(x => x.Key == item.InventoryCategory);
			group.Remove(item);
			if (group.Count == 0)
				_groupedList.Remove(group);

			item.DeassociateWithItemCollection(this);
		}
			
		public Item DetachItem(Item item)
		{
			// A single item is removed whole. A larger stack loses one and returns a clone, while
			// the original stays in the collection.
			if (item.Count == 1)
			{ // detaching entire item -- just remove it
				RemoveItem(item);
				return item;
			}
			
			Util.Assert(item.Count != 0, "Trying to use a used up item?");
			item.Count--;
			return item.Clone();
		}

		public bool Contains(Item item)
		{
			return FlatList.Contains(item);
		}

		public bool ContainsIncludingContainers(Item item)
		{
			return ContainsIncludingContainersHelper(this, item);
		}

		/// <summary>
		/// Recurses into every container, so items at any depth are found.
		/// </summary>
		bool ContainsIncludingContainersHelper(ItemCollection items, Item itemLookingFor)
		{
			foreach (Item item in items.FlatList)
			{
				if (item == itemLookingFor)
					return true;

				if (item is Container)
				{
					var container = (Container)item;
					if (ContainsIncludingContainersHelper(container.Items, itemLookingFor))
						return true;
				}
			}
			return false;
		}

		// INVARIANT _flatList is sorted by category
		bool _checkItemsHaveNullPos;
		[DataMember(Name="CheckNull")]
		public bool SerializeCheckItemsHaveNullPos
		{
			get { return _checkItemsHaveNullPos; }
			set { _checkItemsHaveNullPos = value; }
		}
		[DataMember(EmitDefaultValue=false, Name="Items")]
		public List<int> SerializeItemIds
		{
			get
			{
				Util.Assert(_SerializeItemIds == null);
				Util.Assert(Level != null && !Level.ID.IsEmpty);

				// Items with zero count are not saved.
				var newList = new List<int>(_flatList.Count);
				foreach (Item item in _flatList)
				{
					Util.Assert(item != null);
					Util.Assert(!item.Id.IsEmpty);

					if (item.Count != 0)
						newList.Add(ItemId.Serialize(item.Id));
				}
				return newList;
			}
			set
			{
				Util.Assert(_SerializeItemIds == null, "ItemCol Deserializing twice?");
				Util.Assert(_flatList == null || _flatList.Count == 0, "ItemCol deseralizing and not empty?");
				// The ids are only stored here. Items cannot be resolved until the level is
				// available in PostSerializeFixup.
				_SerializeItemIds = value;
			}
		}
		List<int> _SerializeItemIds; // ret by deserialize, consumed by post
		ObservableCollection<Item> _flatList;
		public ObservableCollection<Item> FlatList { get { return _flatList; } }	

		ObservableCollection<InventoryGroup> _groupedList;
		public ObservableCollection<InventoryGroup>  GroupedList { get { return _groupedList; } }	
	}
}
