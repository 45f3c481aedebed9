/*
 * Shows the message log as a list whose rows come from a MessagelogListAdapter built with this
 * activity; the action bar theme and background are applied after the layout is set.
 */
using Android.App;
using Android.OS;
using Android.Widget;

namespace DungeonDroid
{
    [Activity(Label = "Messagelog", ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class MessageLogActivity : DungeonActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.MessagelogLayout);

            SetActionBarTheme();
            SetDungeonBackground();

            var listMsgs = FindViewById<ListView>(Resource.Id.listMessages);

            var messages = new MessagelogListAdapter(this);

            listMsgs.Adapter = messages;
        }
    }
}
