/*
 * Supplies a list view with one row per achievement, from a copy of Achievements.All made when the
 * adapter is built. Row views are inflated lazily and reused: each keeps a holder of its two text
 * views in its Tag, so child lookups happen once per view. Completed achievements are drawn opaque
 * and others faded, and every row reports itself disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.App;
using Dungeon;

namespace DungeonDroid
{
    class AchievementsListAdapter : BaseAdapter<Achievement>
    {
        private Context m_context;
        private List<Achievement> m_achievments;

        public AchievementsListAdapter(Context context)
        {
            m_context = context;

            // ToList copies the sequence, so changes to Achievements.All after this point are not
            // shown.
            m_achievments = Achievements.All.ToList();
        }

        public override int Count
        {
            get
            {
                return m_achievments.Count;
            }
        }

        public override Achievement this[int index]
        {
            get
            {
                return m_achievments[index];
            }
        }

        public override long GetItemId(int position)
        {
            // Position doubles as the id, which stays stable only because the copied list never
            // changes.
            return position;
        }

        public override bool AreAllItemsEnabled()
        {
            return false;
        }

        /// <summary>
        /// Returning false for every position makes rows not clickable or selectable.
        /// </summary>
        public override bool IsEnabled(int position)
        {
            return false;
        }

        private LayoutInflater _inflater = null;
        private LayoutInflater Inflater
        {
            get
            {
                if (_inflater == null)
                {
                    _inflater = LayoutInflater.From(m_context);
                }
                return _inflater;
            }
        }

        private class ViewHolder : Java.Lang.Object
        {
            public ShadowTextView Name;
            public TextView Desc;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;
            // A reused row already carries its holder in Tag, so only new rows are inflated and
            // searched.
            if (convertView == null)
            {
                convertView = Inflater.Inflate(Resource.Layout.AchievementListItem, null);
                holder = new ViewHolder();

                holder.Name = convertView.FindViewById<ShadowTextView>(Resource.Id.achievementName);
                holder.Desc = convertView.FindViewById<TextView>(Resource.Id.achievementDescription);

                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }

            holder.Name.Text = m_achievments[position].Name;
            holder.Desc.Text = m_achievments[position].Description;

            // Both branches set Alpha because a recycled view may still carry the last row's
            // value.
            convertView.Alpha = m_achievments[position].Completed ? 1f : 0.4f;

            return convertView;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return base.GetItem(position);
        }

        public override bool HasStableIds
        {
            get { return true; }
        }
    }
}
