/*
 * Shows a changelog as a list by loading the message-log layout, applying the base activity's
 * action bar and background helpers, and filling its list from a ChangelogListAdapter.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace DungeonDroid
{
	[Activity(Label = "Changelog", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class ChangelogActivity : DungeonActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.MessagelogView);
			SetActionBarTheme();
			SetDungeonBackground();
			var lv = FindViewById<ListView>(Resource.Id.list);
			lv.Adapter = new ChangelogListAdapter (this);
		}
	}
}
