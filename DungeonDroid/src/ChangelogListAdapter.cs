/*
 * Feeds a list view with the release notes held in a Changelog, one row per VersionChanges entry,
 * showing its Key above a bulleted list of its changes. The adapter builds its own Changelog when
 * constructed and answers Count, indexing and GetView straight from it.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Dungeon;

namespace DungeonDroid
{
    class ChangelogListAdapter : BaseAdapter<VersionChanges>
    {
        private Context m_context = null;
        private Changelog m_changelog = null;

        public ChangelogListAdapter(Context context)
            : base()
        {
            m_context = context;
            m_changelog = new Changelog();
		}

        public override int Count
        {
            get
            {
                return m_changelog.Count;
            }
        }

        public override VersionChanges this[int index]
        {
            get
            {
                return m_changelog[index];
            }
        }

        public override long GetItemId(int position) { return position; }
        public override bool AreAllItemsEnabled() { return false; }
        /// <summary>
        /// With IsEnabled false for every position, the list treats no row as clickable or
        /// selectable.
        /// </summary>
        public override bool IsEnabled(int position) { return false; }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            VersionChanges changes = m_changelog[position];
			
            // The entry layout is inflated only when the list offers no recycled row; a reused row
            // just has both texts overwritten.
            if (convertView == null)
            {
                LayoutInflater inflater = (LayoutInflater)m_context.GetSystemService(Context.LayoutInflaterService);
                convertView = inflater.Inflate(Resource.Layout.changelog_entry, null);
            }

            // Set List of changes
            TextView changesText = convertView.FindViewById<TextView>(Resource.Id.changesText);
            // string.Join puts the separator only between entries, so the first bullet is added by
            // hand: changes A and B give "• A\n• B".
            changesText.Text = "• " + string.Join("\n• ", changes);

            // Set Version number
            changesText = convertView.FindViewById<TextView>(Resource.Id.versionText);
            changesText.Text = changes.Key;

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
                return true;
            }
        }
    }
}
