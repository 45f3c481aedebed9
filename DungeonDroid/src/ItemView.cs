/*
 * Draws one dungeon item as a tile-sized image on the level grid. Assigning Item unsubscribes from
 * the previous item, then applies the new item's tile, position and visibility. It then subscribes
 * to PropertyChanged, so each later change of Pos, Tile or IsVisibleToPlayer refreshes only that
 * aspect.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Dungeon;

namespace DungeonDroid {
	public class ItemView : ImageView {
		private Dungeon.Item m_item = null;
		public Dungeon.Item Item {
			get {
				return m_item;
			}
			// Assigning the same reference returns early, so the handler is never attached twice.
			// Null hides the view and leaves no subscription.
			set {
				if (m_item == value) {
					return;
				}

				if (m_item != null) {
					m_item.PropertyChanged -= OnItemPropertyChanged;
				}

				m_item = value;

				if (m_item == null) {
					Visibility = ViewStates.Gone;
				}
				else {
					UpdateTile();
					UpdatePos();
					UpdateIsVisibleToPlayer();
					m_item.PropertyChanged += OnItemPropertyChanged;
				}
			}
		}

		private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			switch (e.PropertyName) {
				case "Pos":
					UpdatePos();
					break;
				case "Tile":
					UpdateTile();
					break;
				case "IsVisibleToPlayer":
					UpdateIsVisibleToPlayer();
					break;
			}
		}

		private void UpdateIsVisibleToPlayer() {
			Visibility = m_item.IsVisibleToPlayer ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// Places the image by margins in whole tiles: a Coord of (3,2) gives a left margin of
		/// three tile sizes and a top margin of two.
		/// </summary>
		private void UpdatePos() {
			LayoutParameters = new FrameLayout.LayoutParams(
				LevelGrid.TileSizeDP,
				LevelGrid.TileSizeDP,
				GravityFlags.Left | GravityFlags.Top) {
					LeftMargin = m_item.Coord.X * LevelGrid.TileSizeDP,
					TopMargin = m_item.Coord.Y * LevelGrid.TileSizeDP,
				};
		}

		private void UpdateTile() {
			SetImageResource(TileUtils.DrawableIdFromTile(m_item.Tile));
		}

		public ItemView(Context context) : base(context) {
			Initialize();
		}
		public ItemView(Context context, IAttributeSet attrs) : base(context, attrs) {
			Initialize();
		}
		public ItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
			Initialize();
		}

		private void Initialize() {

		}
	}
}
