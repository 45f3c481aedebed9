/*
 * Shows the end-of-game summary for the Player passed in App.ActivityParam. The summary includes
 * the name, points, death text and total kills, followed by one inflated row per kill entry with
 * its name, count and tile image. Rows are added in the order GetAllKillInfos returns them.
 * ActivityParam is left as it is, not cleared.
 */
using Android.Animation;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Dungeon;
using Android.Content;

namespace DungeonDroid 
{
    [Activity(Label = "Game Results", ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class KillLogActivity : DungeonActivity 
    {
        Player Player;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.KillLogLayout);

            SetActionBarTheme();
            SetDungeonBackground();

            // Requires ActivityParam to hold a Player: another type throws on the cast, and null
            // throws on the first Score access.
            Player = (Player)App.ActivityParam;

            var lblPlayer = FindViewById<ShadowTextView> (Resource.Id.lblTitle);
            lblPlayer.Text = Player.Score.Name;

            var lblPoints = FindViewById<ShadowTextView> (Resource.Id.lblPoints);
            lblPoints.Text = Player.Score.Points.ToString();

            var lblDeathInfo = FindViewById<TextView> (Resource.Id.lblDeathInfo);
			lblDeathInfo.Text = Player.Score.DeathString;

            var lblKills = FindViewById<ShadowTextView> (Resource.Id.lblKills);
            lblKills.Text = string.Format("Monsters Killed ({0})", Player.KillLog.Totalkills);

            var layMonsters = FindViewById<ViewGroup> (Resource.Id.layMonsters);
            foreach (var killinfo in Player.KillLog.GetAllKillInfos())
            {
                // Each row is inflated without a parent and then added to layMonsters.
                var layoutInflater = (LayoutInflater)GetSystemService(Context.LayoutInflaterService);
                var view = layoutInflater.Inflate(Resource.Layout.KillInfoLayout, null);
                
                var txtName = view.FindViewById<TextView>(Resource.Id.lblTitle);
                txtName.Text = killinfo.Name;

                var txtNo = view.FindViewById<TextView>(Resource.Id.lblNum);
                // A count of 3, for example, shows as "3 x".
                txtNo.Text = string.Format("{0} x", killinfo.Number);

                var imgTile = view.FindViewById<ImageView>(Resource.Id.imgTile);
                imgTile.SetImageResource(TileUtils.DrawableIdFromTile(killinfo.Tile));

                layMonsters.AddView(view);
            }
           
        }
    }
}
