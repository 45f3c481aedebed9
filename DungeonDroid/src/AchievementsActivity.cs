/*
 * Shows the achievements screen. After the shared DungeonActivity setup it loads the Achievements
 * layout, applies the action bar theme and dungeon background, and fills the list view with an
 * AchievementsListAdapter built on this activity.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace DungeonDroid
{
    [Activity(Label = "Achievements", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
    public class AchievementsActivity : DungeonActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Achievements);

            SetActionBarTheme();

            SetDungeonBackground();
            
            // The list is looked up by the scoreboardview id inside the Achievements layout.
            ListView list = FindViewById<ListView>(Resource.Id.scoreboardview);
            list.Adapter = new AchievementsListAdapter(this);
        }
    }
}
