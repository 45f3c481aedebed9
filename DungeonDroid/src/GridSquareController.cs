/*
 * Keeps one tile view of the level grid in step with a Square. Setting Square places the view at
 * the square's coordinates, sets its background tile and feature image, and subscribes to the
 * square's change events, which then redraw only the part that changed. Opacity follows
 * exploration and line of sight. Opacity changes are queued through Platform.Instance.BeginInvoke,
 * so several requests before the queued call runs lead to one update. That update then fades over
 * 500 ms, or is set at once when animations are off. The feature image view is created only when a
 * feature tile is first shown.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Dungeon;
using Object = Java.Lang.Object;
using Dungeon.Features;
using Dungeon.Platform;
using System.ComponentModel;
using Android.Animation;
using Android.Graphics;

namespace DungeonDroid
{
	public class GridSquareController : Java.Lang.Object
	{
		const float VisibleOpacity = 1.0f;
		const float VisibleDarkOpacity = 1.0f;
		
		const float HiddenOpacity = 0.6f;
		const float HiddenDarkOpacity = 0.6f;

		const float UnknownOpacity = 0.0f;

		Android.Widget.FrameLayout View;
		
		Square m_square;
		
		public GridSquareController(Android.Widget.FrameLayout view)
		{
			View = view;
			view.SetLayerType(LayerType.Hardware, null);
		}

		public Square Square {
			get {
				return m_square;
			}
			set {
				// Assigning the same square again does nothing, so the handler is not added twice
				// and the view is not reset.
				if (m_square == value)
					return;

				if (m_square != null) {
					m_square.PropertyChanged -= OnSquarePropertyChanged;
				}

				m_square = value;

				// With no square, the tile becomes fully transparent and any feature image is
				// hidden.
				if (m_square == null) {
					View.Alpha = UnknownOpacity;
					if (_featureImage != null)
						_featureImage.Visibility = ViewStates.Gone;
					return;
				}

				UpdateTile ();
				this.Feature = m_square.Feature;

				UpdatePos();

				UpdateIsExplored ();
				UpdateIsInPlayerLineOfSight ();

				m_square.PropertyChanged += OnSquarePropertyChanged;
			}
		}

		public void OnHighContrastChanged ()
		{
			UpdateTile ();
			UpdateFeatureTile ();
		}

		ImageView _featureImage;
		ImageView FeatureImage {
			get {
				if (_featureImage == null) {
					_featureImage = new ImageView(View.Context);
					// The image is added at the grid's tile size, so it covers the whole square.
					View.AddView(_featureImage, LevelGrid.TileSizeDP, LevelGrid.TileSizeDP);
				}
				return _featureImage;
			}
		}

		void OnSquarePropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName) {
			case "Pos":
				UpdatePos ();
				break;
			case "Tile":
				UpdateTile ();
				break;
			case "Feature":
				this.Feature = Square.Feature;
				break;
			case "IsExplored":
				UpdateIsExplored ();
				break;
			case "IsInPlayerLineOfSight":
				UpdateIsInPlayerLineOfSight ();
				break;
			}
		}

		Dungeon.Features.Feature _feature;
		Dungeon.Features.Feature Feature {
			get {
				return _feature;
			}
			set {
				if (_feature != null) {
					_feature.PropertyChanged -= _feature_PropertyChanged;
				}

				_feature = value;

				if (_feature != null) {
					_feature.PropertyChanged += _feature_PropertyChanged;
				}

				UpdateFeatureVisbility ();
				UpdateFeatureTile ();
			}
		}

		void UpdateFeatureVisbility ()
		{
			// Only an image that already exists is touched here; the first one is created by
			// UpdateFeatureTile, which runs after this call in the Feature setter.
			if (_featureImage != null) {
				FeatureImage.Visibility = (_feature == null || !m_square.IsExplored) ?
					ViewStates.Gone : ViewStates.Visible;
			}
		}

		void UpdatePos()
		{
			// Each square is offset from the top left by its coordinate times the tile size, e.g.
			// coord (3, 2) with a 32 px tile gives a left margin of 96 and a top margin of 64.
			this.View.LayoutParameters = new FrameLayout.LayoutParams(LevelGrid.TileSizeDP, LevelGrid.TileSizeDP, GravityFlags.Left)
			{
				LeftMargin = m_square.Coord.X * LevelGrid.TileSizeDP,
				TopMargin = m_square.Coord.Y * LevelGrid.TileSizeDP
			};
		}

		float? m_targetAlpha = null;

		void UpdateTile()
		{
			// Clearing m_targetAlpha makes UpdateStateInternal treat any target as new, so a
			// redrawn tile fades in from transparent instead of being skipped by the equality
			// check.
			View.Alpha = UnknownOpacity;
			m_targetAlpha = null;
			UpdateState();

			View.SetBackgroundResource(TileUtils.DrawableIdFromTile(Square.Tile));
		}

		void _feature_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName) {
			case "Tile":
				UpdateFeatureTile ();
				break;
			}
		}
		void UpdateFeatureTile ()
		{
			if (Feature != null && Feature.Tile != ETile.None) {
				FeatureImage.SetImageResource (TileUtils.DrawableIdFromTile (Feature.Tile));
			} else {
				if (_featureImage != null) {
						FeatureImage.SetImageBitmap (null);
				}
			}
		}

		private void UpdateIsExplored()
		{
			UpdateFeatureVisbility ();
			UpdateState();
		}
		
		private void UpdateIsInPlayerLineOfSight()
		{
			UpdateState();
		}

		bool StateUpdating
		{
			get;
			set;
		}

		void UpdateState()
		{
			// defer the layout with platform to let layout properties update while avoiding UI flicker
			if (StateUpdating)
				return;

			// The flag stays set until the queued call runs, so calls made in between queue
			// nothing more; UpdateStateInternal clears it before doing its work.
			StateUpdating = true;

			Platform.Instance.BeginInvoke(UpdateStateInternal);
		}

		ViewPropertyAnimator m_opacityAnimator;
		
		void UpdateStateInternal()
		{
			StateUpdating = false;

			// The square may have been cleared between queueing this call and running it.
			if (m_square == null)
				return;

			float targetAlpha;
			// Unexplored squares stay invisible. With the constants as they stand, explored
			// squares are fully opaque when in sight and 0.6 when out of sight, whether or not
			// they are dark.
			if (!m_square.IsExplored)
				targetAlpha = UnknownOpacity;
			else if (m_square.IsInPlayerLineOfSight)
				targetAlpha = m_square.IsDark ? VisibleDarkOpacity : VisibleOpacity;
			else
				targetAlpha = m_square.IsDark ? HiddenDarkOpacity : HiddenOpacity;
			
			// An unchanged target starts no new animation, so a fade already running is left to
			// finish.
			if (m_targetAlpha == targetAlpha)
				return;

			if (m_opacityAnimator != null)
			{
				// A fade still heading toward an old value is cancelled, so the new target is not
				// overridden by it.
				m_opacityAnimator.Cancel();
				m_opacityAnimator = null;
			}
			
			m_targetAlpha = targetAlpha;

			if (GlobalSettings.EnableAnimations) {
				m_opacityAnimator = View.Animate().Alpha(targetAlpha).SetDuration(500);
			} else {
				View.Alpha = targetAlpha;
			}
		}
	}
}
