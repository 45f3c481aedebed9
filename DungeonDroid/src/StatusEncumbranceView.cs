/*
 * Shows the player's encumbrance state as text in a padded TextView, rereading it whenever the
 * Encumbrance object reports a property change and removing the view from the layout while the
 * state is Unencumbered.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dungeon;
using Dungeon.Monsters;

namespace DungeonDroid
{
	/// <summary>
	/// Status-bar chip with the player's encumbrance, hidden while unencumbered.
	/// </summary>
	public class StatusEncumbranceView : TextView
	{
		WeakEventHandler _wehPropChanged;

		public StatusEncumbranceView(Context context, Encumbrance encumbrance) : base(context)
		{
			// 4 dp becomes pixels by the display density, truncated to an int: at density 2 the
			// left and right padding is 8 px.
			int paddingDP = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, Resources.DisplayMetrics);
			SetPadding(paddingDP, 0, paddingDP, 0);

			_wehPropChanged = WeakPropChangedEventHandler.Register(encumbrance, this, (me, s, args) => me.Update((Encumbrance)s));
			Update(encumbrance);
		}

		void Update(Encumbrance encumbrance)
		{
			Text = encumbrance.Current.ToString();
			Visibility = encumbrance.Current == Encumbrance.State.Unencumbered ? ViewStates.Gone : ViewStates.Visible;
		}
	}
}
