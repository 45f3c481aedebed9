/*
 * Shows the player's hunger status as text in a padded TextView, updating it whenever the
 * Nutrition object reports a property change and hiding the view entirely while the status is
 * NotHungry.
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
	/// Status-bar chip with the player's hunger, hidden while not hungry.
	/// </summary>
	public class StatusHungerView : TextView
	{
		WeakEventHandler _wehPropChanged;

		public StatusHungerView(Context context, Nutrition nutrition) : base(context)
		{
			// At density 1.5 the 4 dp come to 6 px on each side.
			int paddingDP = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, Resources.DisplayMetrics);
			SetPadding(paddingDP, 0, paddingDP, 0);

			_wehPropChanged = WeakPropChangedEventHandler.Register(nutrition, this, (me, s, args) => me.Update((Nutrition)s));
			Update(nutrition);
		}

		void Update(Nutrition nutrition)
		{
			Text = nutrition.Status.ToString();
			Visibility = nutrition.Status == Nutrition.HungerStatus.NotHungry ? ViewStates.Gone : ViewStates.Visible;
		}
	}
}
