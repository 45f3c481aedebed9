/*
 * Item picker and inventory screen, configured by an InventoryActivityParams object passed through
 * App.ActivityParam because activities are started by type. In inventory mode, tapping an item
 * opens ItemInfoActivity and the menu command drops the selected items. Otherwise the chosen item
 * or items go to the caller's callback, deferred until GameActivity resumes. On stop the params
 * are kept in a static weak reference so a recreated instance can recover them; if none can be
 * found, the activity finishes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Dungeon;
using Dungeon.Platform;

namespace DungeonDroid
{
	public class InventoryActivityParams
	{
		public ItemCollection Items;
		/// <summary>
		/// The caller's single- and multi-selection callbacks. After a back press they end up being
		/// called with null.
		/// </summary>
		public Action<Item> ItemAction;
		public Action<IEnumerable<Item>> ItemsAction;
		public bool IsInventory;
		public string ButtonType;
		public string Title;
	}

	[Activity (Label="Inventory", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class InventoryActivity : DungeonActivity
	{
		public const int REQUEST_CODE_ITEMINFO = 1123;

		const int idMenuDoCmd = 4096;
		const int idMenuSelectAll = 4097;

		InventoryActivityParams InventoryActivityParams;
		/// <summary>
		/// Static so it outlives a single instance; being weak, it lets the params be freed once
		/// nothing else holds them.
		/// </summary>
		static WeakReference _wkParams;
		
		// pseudo constructor
		public static void PerformActionOnUserChosenItem(ItemCollection items, Action<Item> action, string title, string cmdName)
		{
			// The request is stored globally and the activity is started from whichever activity
			// is current; OnCreate consumes it.
			App.ActivityParam = new InventoryActivityParams(){
				Items = items,
				ItemAction = action,
				Title = title
			};
			App.CurrentContext.StartActivity (typeof(InventoryActivity));
		}
		public static void PerformActionOnUserChosenItems(ItemCollection items, Action<IEnumerable<Item>> itemsAction, string title, string commandName)
		{
			App.ActivityParam = new InventoryActivityParams(){
				Items = items,
				ItemsAction = itemsAction,
				ButtonType = commandName,
				Title = title
			};
			App.CurrentContext.StartActivity (typeof(InventoryActivity));
		}

		protected override void OnStart ()
		{
			base.OnStart ();
			SetActionBarTheme ();
		}
		
		public override void OnBackPressed ()
		{
			// The base call closes the screen. The view's current callback is then invoked with
			// null, and ItemsAction takes precedence over ItemAction.
			base.OnBackPressed();
			var iv = FindViewById<InventoryView> (Resource.Id.inventory);

			if( iv.ItemsAction != null) {
				iv.ItemsAction( null);
				return;
			}

			if( iv.ItemAction != null) {
				iv.ItemAction( null);
				return;
			}
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

			switch (requestCode) {
			case REQUEST_CODE_ITEMINFO:
				
				if (resultCode == Result.Ok) {
					Finish ();
				}
				break;
			}
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			if (App.ActivityParam != null) {
				InventoryActivityParams = (InventoryActivityParams)App.ActivityParam;
				// Cleared right after reading so a later InventoryActivity does not pick up a
				// stale request.
				App.ActivityParam = null;
			}
			if (InventoryActivityParams == null) {
				if( _wkParams != null) {
					// Fallback for a recreated activity: the params saved in OnStop may still be
					// alive.
					InventoryActivityParams = (InventoryActivityParams)_wkParams.Target;
				}
				if (InventoryActivityParams == null) {
					Finish ();
					return;
				}
			}

			// set contentview
			SetContentView (Resource.Layout.Inventory);
			SetDungeonBackground();
			if( !string.IsNullOrEmpty(InventoryActivityParams.Title)) {
				ActionBar.Title = InventoryActivityParams.Title;
			}		

			var inv = FindViewById<InventoryView> (Resource.Id.inventory);
			inv.Items = InventoryActivityParams.Items;
			if( InventoryActivityParams.IsInventory) {
				// Inventory mode forces the Drop label on the menu command.
				InventoryActivityParams.ButtonType = "Drop";
				inv.ItemAction = (Item) => {
					if( Item == null) { return; }
					App.ActivityParam = Item;
					// A Result.Ok from the info screen finishes this screen in OnActivityResult.
					this.StartActivityForResult (new Intent (this, typeof(ItemInfoActivity)), REQUEST_CODE_ITEMINFO);
				};
				inv.ItemsAction = (items) => {
					if( items == null) { return; }
					// The selection is copied before finishing, and the drop is posted through
					// BeginInvoke; an empty selection adds no move.
					var itemsCopy = new List<Item> (items);
					Finish ();	
					Platform.Instance.BeginInvoke(()=>{
						if( itemsCopy.Count > 0) {
							var dropCmd = new DropCommand( itemsCopy, App.CurrentWorld.Player);
							App.CurrentWorld.Player.AddMove (dropCmd, null);
						}
					});
				};
			} else if( InventoryActivityParams.ItemAction != null) {
				// The callback is queued and runs from GameActivity.OnResume, so it acts once the
				// game screen is back in front.
				inv.ItemAction = item => {
					Finish ();	
					App.AddGameActivityResumeAction(()=>{
						InventoryActivityParams.ItemAction(item);
					});
				};
			} else if( InventoryActivityParams.ItemsAction != null) {
				inv.ItemsAction = items => {
					Finish ();	
					App.AddGameActivityResumeAction(()=>{
						InventoryActivityParams.ItemsAction(items);
					});
				};
			}
		}

		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			base.OnCreateOptionsMenu(menu);
			// Select All and the command item appear only for multi-item selection or inventory
			// mode; ButtonType supplies the command's label.
			if (InventoryActivityParams.ItemsAction != null || InventoryActivityParams.IsInventory) {
				menu.Add (0, idMenuSelectAll, 0, "Select All").SetShowAsAction (ShowAsAction.Always);
				menu.Add (0, idMenuDoCmd, 0, InventoryActivityParams.ButtonType).SetShowAsAction (ShowAsAction.Always);
			}
			return true;
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			if (item.ItemId == idMenuDoCmd) {
				var iv = FindViewById<InventoryView> (Resource.Id.inventory);
				// Hands the view's current selection to ItemsAction, which this screen's
				// multi-item wrappers receive.
				iv.ItemsAction ( iv.GetSelectedItems ());
				return true;
			} else if (item.ItemId == idMenuSelectAll) {
				var iv = FindViewById<InventoryView> (Resource.Id.inventory);
				iv.SelectAll ();
			}
			return base.OnOptionsItemSelected (item);
		}

		protected override void OnStop ()
		{
			if (InventoryActivityParams != null) {
				// Saved before stopping so OnCreate of a recreated instance can recover the
				// params.
				_wkParams = new WeakReference (InventoryActivityParams);
			}
			var inv = FindViewById<InventoryView> (Resource.Id.inventory);
			inv.OnStop ();
			base.OnStop ();
		}
		
		protected override void OnResume ()
		{
			base.OnResume ();
			
			var inv = FindViewById<InventoryView> (Resource.Id.inventory);
			// The view is reloaded with the items each time the screen returns.
			inv.OnResume (InventoryActivityParams.Items);
		}
	}
}
