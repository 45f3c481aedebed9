/*
 * Shows an item collection as a checkable list inside a frame and hands picked items to a
 * caller-supplied action. The view inflates its layout, finds the ListView and keeps the checked
 * items itself. Setting Items builds an InventoryAdapter that reads Items.FlatList live and
 * listens for changes to it; any change clears all checks and redraws. OnStop stops each row
 * controller, detaches the adapter and drops the ListView. OnResume must then run before Items is
 * set again, because the setter uses ListView.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dungeon;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace DungeonDroid {
	public class InventoryView : FrameLayout {
		private ItemCollection _items;
		/// <summary>
		/// Each assignment builds a fresh adapter over the new collection. Multiple-choice mode is
		/// set only if ItemsAction is already assigned, so assign ItemsAction before Items.
		/// ChoiceMode is never switched back here.
		/// </summary>
		public ItemCollection Items {
			get {
				return _items;
			}
			set {
				_items = value;
				ListView.Adapter = new InventoryAdapter(this);
				if (IsMultiselect) {
					ListView.ChoiceMode = ChoiceMode.Multiple;
				}
			}
		}
		public ListView ListView {
			get;
			private set;
		}
		/// <summary>
		/// Checks every entry of FlatList, then redraws the visible rows so they show their checked
		/// state. Items must already be set.
		/// </summary>
		public void SelectAll() {
			foreach (var item in Items.FlatList) {
				SetIsChecked(item, true);
			}
			ListView.InvalidateViews();
		}

		private WeakEventHandler _wehRecycler;

		private System.Action<Item> _actionItem = null;
		private System.Action<IEnumerable<Item>> _actionItems = null;

		public System.Action<Item> ItemAction {
			get {
				return _actionItem;
			}
			set {
				_actionItem = value;
			}
		}
		public System.Action<IEnumerable<Item>> ItemsAction {
			get {
				return _actionItems;
			}
			set {
				_actionItems = value;
			}
		}

		/// <summary>
		/// Multiselect mode comes only from whether a multi-item action is present.
		/// </summary>
		public bool IsMultiselect {
			get {
				return ItemsAction != null;
			}
		}

		/// <summary>
		/// ItemAction wins when both are set. With only ItemsAction, the single item is wrapped in
		/// a one-element list. With neither, the call does nothing.
		/// </summary>
		public void DoAction(Item item) {
			if (ItemAction != null) {
				ItemAction(item);
			}
			else if (ItemsAction != null) {
				var list = new List<Item>(1);
				list.Add(item);
				ItemsAction(list);
			}
		}

		/// <summary>
		/// Holds item references in the order they were checked. SetIsChecked keeps the list free
		/// of duplicates.
		/// </summary>
		private List<Item> m_checkedItems;
		/// <summary>
		/// Returns a snapshot, so callers can iterate it while checks keep changing.
		/// </summary>
		public IEnumerable<Item> GetSelectedItems() {
			return m_checkedItems.ToList();
		}

		public InventoryView(Context context) : base(context) {
			Initialize();
		}
		public InventoryView(Context context, IAttributeSet attrs) : base(context, attrs) {
			Initialize();
		}
		public InventoryView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
			Initialize();
		}

		/// <summary>
		/// OnRecycle reads each row's controller from the view's Tag, which GetView sets. The
		/// Recycler subscription goes through WeakEventHandler and passes this view back as me.
		/// </summary>
		private void Initialize() {
			var inflater = (LayoutInflater)Context.GetSystemService("layout_inflater");
			inflater.Inflate(Resource.Layout.InventoryListView, this);
			ListView = FindViewById<ListView>(Resource.Id.listView);
			m_checkedItems = new List<Item>();
			_wehRecycler = WeakEventHandler<AbsListView.RecyclerEventArgs>.Register<ListView, InventoryView>(
				ListView,
				(s, eh) => s.Recycler += eh,
				(s, eh) => s.Recycler -= eh,
				this,
				(me, sender, args) => me.OnRecycle(sender, args)
			);
		}

		private void OnRecycle(object sender, AbsListView.RecyclerEventArgs args) {
			((InventoryItemController)args.View.Tag).OnStop();
		}

		public void ClearCheckedItems() {
			m_checkedItems.Clear();
		}

		/// <summary>
		/// The Contains checks make both directions idempotent: checking an item twice adds it
		/// once, and unchecking an absent item does nothing.
		/// </summary>
		public void SetIsChecked(Item item, bool isChecked) {
			if (isChecked && !m_checkedItems.Contains(item)) {
				m_checkedItems.Add(item);
			}
			if (!isChecked && m_checkedItems.Contains(item)) {
				m_checkedItems.Remove(item);
			}
		}
		public bool GetIsChecked(Item item) {
			return m_checkedItems.Contains(item);
		}

		/// <summary>
		/// ReclaimViews gathers the list's rows so each row controller gets OnStop. The adapter
		/// then deregisters its collection listener. The null check makes a second OnStop a no-op.
		/// </summary>
		public void OnStop() {
			if (ListView != null) {
				var views = new List<View>();
				ListView.ReclaimViews(views);
				foreach (var view in views) {
					((InventoryItemController)view.Tag).OnStop();
				}
				((InventoryAdapter)ListView.Adapter).OnStop();
				ListView.Adapter = null;
				ListView = null;
				GC.Collect();
			}
		}

		/// <summary>
		/// Finds the ListView again in the inflated layout. Reassigning Items creates a new
		/// adapter, which subscribes to the collection again.
		/// </summary>
		public void OnResume(ItemCollection items) {
			ListView = FindViewById<ListView>(Resource.Id.listView);
			Items = items;
		}
	}

	/// <summary>
	/// Keeps no copy of the data: Count, the indexer and ids all read the view's Items.FlatList on
	/// each call.
	/// </summary>
	class InventoryAdapter : BaseAdapter<Item> {
		private WeakEventHandler _wehCollectionChanged;
		private InventoryView m_view;

		public void OnStop() {
			_wehCollectionChanged.Deregister();
			m_view = null;
		}

		public InventoryAdapter(InventoryView view) {
			m_view = view;
			_wehCollectionChanged = CollectionWeakEventHandler.Register<ObservableCollection<Item>, InventoryAdapter>(
				m_view.Items.FlatList,
				(s, eh) => s.CollectionChanged += eh,
				(s, eh) => s.CollectionChanged -= eh,
				this,
				(me, sender, args) => me.Items_CollectionChanged(sender, args)
			);
		}
		/// <summary>
		/// Any add, remove or reset in FlatList drops every check, so no check outlives a change to
		/// the list it was made against.
		/// </summary>
		private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			m_view.ClearCheckedItems();
			NotifyDataSetChanged();
		}

		public override int Count {
			get {
				return m_view.Items.FlatList.Count;
			}
		}

		public override Item this[int index] {
			get {
				return m_view.Items.FlatList[index];
			}
		}

		/// <summary>
		/// Row ids come from each item's Id.key. HasStableIds returning true lets the ListView
		/// track rows by these ids.
		/// </summary>
		public override long GetItemId(int position) {
			return m_view.Items.FlatList[position].Id.key;
		}
		public override bool AreAllItemsEnabled() {
			return false;
		}
		/// <summary>
		/// Every row reports itself disabled, so the ListView does no item click handling of its
		/// own. Taps reach the Click handler that GetView registers on each row.
		/// </summary>
		public override bool IsEnabled(int position) {
			return false;
		}

		private LayoutInflater _inflater;
		private LayoutInflater Inflater {
			get {
				if (_inflater == null) {
					_inflater = LayoutInflater.From(m_view.Context);
				}
				return _inflater;
			}
		}

		/// <summary>
		/// A new row inflates its layout, stores a controller in its Tag and registers a Click
		/// handler. A recycled row reuses its controller. Either way Item is reassigned, and the
		/// click handler reads the Tag at click time, so it acts on the row's current item.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent) {
			var item = this[position];
			InventoryItemController ric = null;
			if (convertView == null) {
				convertView = Inflater.Inflate(Resource.Layout.InventoryListItem, null);
				ric = new InventoryItemController(convertView, m_view);
				convertView.Tag = ric;
				WeakEventHandler.Register<View, View>(
					convertView,
					(s, eh) => s.Click += eh,
					(s, eh) => s.Click -= eh,
					convertView,
					((v, s, args) => {
						((InventoryItemController)v.Tag).DoAction();
					})
				);
			}
			else {
				ric = (InventoryItemController)convertView.Tag;
			}
			ric.Item = item;
			return convertView;
		}

		public override Java.Lang.Object GetItem(int position) {
			return base.GetItem(position);
		}

		public override bool HasStableIds {
			get {
				return true;
			}
		}
	}
}
