/*
 * Base activity for the app's screens. It registers itself as App.CurrentContext on create and
 * resume and makes the window fullscreen. On stop it saves the world only while it is still the
 * current context. A Store is created lazily on first access and then receives activity results
 * and destroy notifications.
 */
using Android.App;
using Android.OS;
using Android.Views;
using DungeonUI;

namespace DungeonDroid {
	public class DungeonActivity : Activity
	{
		Store _store;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			App.CurrentContext = this;
			Window.AddFlags (WindowManagerFlags.Fullscreen);
		}

		protected void SetActionBarTheme()
		{
			ActionBar.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.ab_background));
		}

		protected void SetDungeonBackground()
		{
			Window.DecorView.SetBackgroundResource(Resource.Drawable.actbackground);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			App.CurrentContext = this;

			// Any activity that shows progress has its leftover progress message cleared on every
			// resume.
			if( this is IActivityProgress) {
				var iAP = this as IActivityProgress;
				iAP.SetProgress (null);
			}
		}

		protected override void OnStop ()
		{
			// A newly started activity may already have claimed the current context by the time
			// this one stops, so only the activity still registered saves.
			if (App.CurrentContext == this) {
				App.SaveWorldNow ();
			}

			base.OnStop ();
		}

		protected override void OnDestroy ()
		{
			if (_store != null) {
				_store.OnDestory ();
			}

			base.OnDestroy ();
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Android.Content.Intent data)
		{
			if (_store != null) {
				_store.OnActivityResult (requestCode, resultCode, data);
			}

			base.OnActivityResult (requestCode, resultCode, data);
		}

		internal Store Store {
			get {
				if (_store == null) {
					_store = new Store (this);
				}
				return _store;
			}
		}
	}
}
