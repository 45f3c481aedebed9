using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Dungeon;
using Dungeon.Model;
using static Dungeon.Constants;

using static Dungeon.RestService;
using Dungeon.ViewModels;

namespace DungeonDroid
{
    [Activity(Label = "High Scores", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
    public class ScoreboardActivity : DungeonActivity, IActivityProgress
    {
        private ScoreboardListAdapter m_adapter;
        private ScoreClient m_scoreClient;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Scoreboard);

            SetActionBarTheme();

            SetDungeonBackground();

            ListView list = FindViewById<ListView>(Resource.Id.scoreboardview);
            list.Adapter = m_adapter = new ScoreboardListAdapter(this);

            m_scoreClient = new ScoreClient();
            m_scoreClient.PropertyChanged += OnScoreBoardPropChanged;
            // The local board loads in the background on first use; its State change redraws the rows.
            // The board outlives the screen, so it holds the screen only weakly.
            WeakPropChangedEventHandler.Register(ScoreBoard.Instance, this, (me, s, a) => me.OnScoreBoardPropChanged(s, a));
        }

        private void OnScoreBoardPropChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Online results that arrive while the local board is on display are ignored.
            if (args.PropertyName != "State" && m_adapter.Scores == ScoreBoard.Instance)
                return;

            switch (args.PropertyName)
            {
                case "State":
                    m_adapter.NotifyDataSetChanged();
                    break;
                case "RecentState":
                    // Each property change is applied only when its list is the one on display.
                    // Results that arrive later for other lists are ignored.
                    if (ScoresType == ScoresType.ScoresRecent)
                        m_adapter.Scores = m_scoreClient.RecentScores;
                    break;
                case "MainState":
                    if (ScoresType == ScoresType.All)
                        m_adapter.Scores = m_scoreClient.MainScores;
                    break;
                case "FighterState":
                    if (ScoresType == ScoresType.Fighter)
                        m_adapter.Scores = m_scoreClient.FighterScores;
                    break;
                case "MageState":
                    if (ScoresType == ScoresType.Mage)
                        m_adapter.Scores = m_scoreClient.MageScores;
                    break;
                case "KnightState":
                    if (ScoresType == ScoresType.Paladin)
                        m_adapter.Scores = m_scoreClient.KnightScores;
                    break;
                case "PriestState":
                    if (ScoresType == ScoresType.Priest)
                        m_adapter.Scores = m_scoreClient.PriestScores;
                    break;
                case "RangerState":
                    if (ScoresType == ScoresType.Ranger)
                        m_adapter.Scores = m_scoreClient.RangerScores;
                    break;
                case "FastestState":
                    if (ScoresType == ScoresType.Fastest)
                        m_adapter.Scores = m_scoreClient.FastestScores;
                    break;
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.Scoreboard, menu);

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            UpdateScoreSource(item.ItemId);

            return true;
        }

        private void UpdateScoreSource(int actionId)
        {
            switch (actionId)
            {
                case Resource.Id.menuScoreLocal:
                    m_adapter.Scores = ScoreBoard.Instance;
                    break;
                case Resource.Id.menuScoreAll:
                    ScoresType = ScoresType.ScoresRecent;
                    m_adapter.Scores = m_scoreClient.RecentScores;
                    break;
                case Resource.Id.menuScoreMain:
                    ScoresType = ScoresType.All;
                    m_adapter.Scores = m_scoreClient.MainScores;
                    break;
                 case Resource.Id.menuScoreFighter:
                    ScoresType = ScoresType.Fighter;
                    m_adapter.Scores = m_scoreClient.FighterScores;
                    break;
                 case Resource.Id.menuScoreMage:
                    ScoresType = ScoresType.Mage;
                    m_adapter.Scores = m_scoreClient.MageScores;
                    break;
                 case Resource.Id.menuScoreKnight:
                    ScoresType = ScoresType.Paladin;
                    m_adapter.Scores = m_scoreClient.KnightScores;
                    break;
                 case Resource.Id.menuScorePriest:
                    ScoresType = ScoresType.Priest;
                    m_adapter.Scores = m_scoreClient.PriestScores;
                    break;
                 case Resource.Id.menuScoreRanger:
                    ScoresType = ScoresType.Ranger;
                    m_adapter.Scores = m_scoreClient.RangerScores;
                    break;
                case Resource.Id.menuScoreFastest:
                    ScoresType = ScoresType.Fastest;
                    m_adapter.Scores = m_scoreClient.FastestScores;
                    break;
            }
        }
        
        /// <summary>
        /// This defaults to the first ScoresType value until a menu item is chosen.
        /// </summary>
        ScoresType ScoresType;
        
        public void SetProgress(string message)
        {
            ProgressBar pb = FindViewById<ProgressBar>(Resource.Id.progress);

            pb.Visibility = String.IsNullOrEmpty(message) ? ViewStates.Gone : ViewStates.Visible;
        }
    }

    class ScoreboardListAdapter : BaseAdapter<Score>
    {
        Context m_context;

        private IList<Score> m_scores;
        public IList<Score> Scores
        {
            get
            {
                return m_scores;
            }
            set
            {
                m_scores = value;
                NotifyDataSetChanged();
            }
        }

        public ScoreboardListAdapter(Context context) : base()
        {
            m_context = context;
            // The adapter starts on the local scoreboard before any online list is selected.
            m_scores = ScoreBoard.Instance;
        }

        public override int Count
        {
            get
            {
                if (m_scores == null)
                    return 0;
                else
                    return m_scores.Count;
            }
        }

        public override Score this[int index]
        {
            get
            {
                return m_scores[index];
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override bool AreAllItemsEnabled()
        {
            // Every row is disabled, so scores are display-only and cannot be selected.
            return false;
        }

        public override bool IsEnabled(int position)
        {
            return false;
        }

        private LayoutInflater _inflater;
        LayoutInflater Inflater
        {
            get
            {
                if (_inflater == null)
                    _inflater = LayoutInflater.From(m_context);

                return _inflater;
            }
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView Name;
            public TextView Desc;
            public TextView Points;
            public ImageView Img;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Each row is read directly from the list, and Count returns 0 for a null list. So the
            // list is only indexed while it holds items.
            var item = m_scores[position];
            ViewHolder holder = null;

            // Recycled rows reuse the ViewHolder stored in the tag, which avoids repeating the
            // FindViewById lookups.
            if (convertView == null)
            {
                convertView = Inflater.Inflate(Resource.Layout.ScoreboardViewItem, null);
                holder = new ViewHolder();

                holder.Name = convertView.FindViewById<TextView>(Resource.Id.txtName);
                holder.Desc = convertView.FindViewById<TextView>(Resource.Id.scoreboarddesc);
                holder.Points = convertView.FindViewById<TextView>(Resource.Id.points_textview);
                holder.Img = convertView.FindViewById<ImageView>(Resource.Id.playerimg);

                holder.Name.Typeface = FontUtils.GetDungeonSolid(m_context);
                holder.Points.Typeface = FontUtils.GetDungeonSolid(m_context);

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }

            holder.Name.Text = item.Name;
            holder.Desc.Text = item.DeathString;
            holder.Points.Text = item.Points.ToString();
            // A class index outside the table clears the image instead of indexing past the end.
            if (item.Class >= Monsters.PlayerClassTable.Count)
            {
                holder.Img.SetImageBitmap(null);
            }
            else
            {
                holder.Img.SetImageResource(TileUtils.DrawableIdFromTile(Monsters.PlayerClassTable[item.Class].Tile));
            }

            return convertView;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return base.GetItem(position);
        }

        public override bool HasStableIds
        {
            get
            {
                // Ids are row positions, so they stay stable only while the list itself is
                // unchanged.
                return true;
            }
        }

    }
}
