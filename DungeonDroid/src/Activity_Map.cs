/*
 * Shows the current world's level map as a scrolling list. The activity loads the Map layout,
 * applies the action bar theme and the dungeon background, and hands a MapListAdapter to the list
 * view. The adapter fetches the map view models once, when it is built, from App.CurrentWorld.
 * Each row shows the level name, indented by 20 dp when the model asks for it, and one 50 dp icon
 * for each interest tile. Rows can't be selected. Padding sizes are turned from dp into pixels on
 * first use and then kept.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Dungeon;
using System.Collections.Generic;
using Android.Content.PM;

namespace DungeonDroid
{
	/// <summary>
	/// Rotation and screen size changes are handled by the running activity instead of rebuilding
	/// it, so OnCreate, and with it the adapter, is not run again for those changes.
	/// </summary>
	[Activity (Label = "Map", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]			
	public class MapActivity : DungeonActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
 
			// Set our view from the "Map" layout resource
			SetContentView (Resource.Layout.Map);

			this.SetActionBarTheme();
			this.SetDungeonBackground ();

			ListView view = FindViewById<ListView> (Resource.Id.listView);
			view.Adapter = new MapListAdapter (this);
		}
	}

	class MapListAdapter : BaseAdapter<LevelMapVM>
	{
		Context m_context;
		List<LevelMapVM> m_mapVM;

		public MapListAdapter(Context context)
		{
			m_context = context;
			// The list is fetched once here; Count, the indexer and GetView all read this same
			// reference.
			m_mapVM = App.CurrentWorld.WorldMap.GetMapVM ();
		}

		public override int Count
		{
			get { return m_mapVM.Count; }
		}

		public override LevelMapVM this[int index]
		{
			get { return m_mapVM[index]; }
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// Returning false here and from IsEnabled makes every row unselectable and unclickable, so
		/// the list is for display only.
		/// </summary>
		public override bool AreAllItemsEnabled ()
		{
			return false;
		}
		public override bool IsEnabled (int position)
		{
			return false;
		}

		/// <summary>
		/// -1 means "not yet computed"; the getter turns 20 dp into pixels on first read and
		/// truncates the result, e.g. 40 px at a display density of 2.0.
		/// </summary>
		int m_indentPadding = -1;
		int IndentPadding {
			get {
				if (m_indentPadding == -1) {
					m_indentPadding = (int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Dip, 20, m_context.Resources.DisplayMetrics);
				}
				return m_indentPadding;
			}
		}

		int m_interestPadding = -1;
		int InterestPadding {
			get {
				if (m_interestPadding == -1) {
					m_interestPadding = (int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Dip, 10, m_context.Resources.DisplayMetrics);
				}
				return m_interestPadding;
			}
		}

		int m_interestSize = -1;
		int InterestSize {
			get {
				if (m_interestSize == -1) {
					m_interestSize = (int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Dip, 50, m_context.Resources.DisplayMetrics);
				}
				return m_interestSize;
			}
		}
			

		/// <summary>
		/// A recycled row still holds the icons of the level it showed before, so the container is
		/// emptied before this level's icons are added; without RemoveAllViews, icons would pile up
		/// each time a row is reused.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			LevelMapVM vm = m_mapVM [position];
			if (convertView == null) {
				LayoutInflater inflater = (LayoutInflater)m_context.GetSystemService (Context.LayoutInflaterService);
				convertView = inflater.Inflate (Resource.Layout.MapListItem, null);
			}

			ViewGroup listLayout = convertView.FindViewById<ViewGroup> (Resource.Id.interestList);
			listLayout.RemoveAllViews ();

			foreach (var tile in vm.Interests) {
				var img = new ImageView (m_context);
				img.SetImageResource (tile.DrawableIdFromTile());
				img.SetPadding (InterestPadding, 0, 0, 0);
				img.LayoutParameters = new ViewGroup.LayoutParams(InterestSize, InterestSize);
				listLayout.AddView (img);
			}

			ShadowTextView text = convertView.FindViewById<ShadowTextView> (Resource.Id.txtName);
			text.Text = vm.Name;
			// Padding is set on every bind, 0 included, because a recycled row may still carry
			// another level's indent.
			text.SetPadding (vm.Indent ? IndentPadding : 0, 0, 0, 0);

			return convertView;
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return base.GetItem (position);
		}

		/// <summary>
		/// Ids are the positions themselves, as GetItemId returns them.
		/// </summary>
		public override bool HasStableIds
		{
			get {
				return true;
			}
		}
	}
}
