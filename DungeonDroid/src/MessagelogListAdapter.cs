/*
 * List adapter that shows each entry of the shared game log from ViewModelLocator.GameLog as a
 * black-text row, reading count and text live from the log.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Dungeon;
using Dungeon.Platform;
using Dungeon.ViewModels;

namespace DungeonDroid
{
	internal class MessagelogListAdapter : BaseAdapter<string>
	{
		private Context m_context;
		private CircularStringLog m_messagelog;

		public MessagelogListAdapter(Context context)
		{
			m_context = context;
			m_messagelog = ViewModelLocator.GameLog;
		}

		public override int Count
		{
			get
			{
				return m_messagelog.Count;
			}
		}

		public override string this[int index]
		{
			get
			{
				return m_messagelog[index];
			}
		}

		public override long GetItemId(int position)
		{
			// The position doubles as the row id, and HasStableIds reports true.
			return position;
		}

		public override bool AreAllItemsEnabled()
		{
			return false;
		}

		public override bool IsEnabled(int position)
		{
			// Every row is disabled, so entries are shown but cannot be selected.
			return false;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// Recycled rows are reused as TextViews; only new rows are created and coloured black.
			if (convertView == null)
			{
				var tv = new TextView(m_context);
				tv.SetTextColor(Color.Black);
				convertView = tv;
			}
			var textView = (TextView)convertView;
			textView.Text = m_messagelog[position];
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
