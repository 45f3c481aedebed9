/*
 * Keeps a TextView in step with one Buff. The view gets 4 dp of padding on each side, is shown
 * only while the buff is active, and its text follows the buff's display description. Both are set
 * once in the constructor and then refreshed from the buff's property change events.
 */
using System;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dungeon;
using Dungeon.Buffs;
using Object = Java.Lang.Object;

namespace DungeonDroid
{
	public class StatusBuffController : Object
	{
		WeakEventHandler _wehPropChanged;
		TextView View;

	   	public StatusBuffController(TextView view, Buff buff)
		{
			View = view;

			int paddingDP = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, view.Resources.DisplayMetrics);
			view.SetPadding(paddingDP, 0, paddingDP, 0);

			_wehPropChanged = WeakPropChangedEventHandler.Register(
				buff, this,
				(me, s, args) => me.OnBuffPropertyChanged(s, args));

			UpdateIsActive(buff);
			UpdateDescription(buff);
		}

		void OnBuffPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The sender is the buff itself; the controller keeps no field for it, so the cast
			// supplies the buff to the update helpers.
			var buff = (Buff)sender;
			switch (e.PropertyName) {
			case "IsActive":
				UpdateIsActive(buff);
				break;
			case "DisplayDescription":
				UpdateDescription(buff);
				break;
			}
		}

		private void UpdateIsActive(Buff buff)
		{
			View.Visibility = buff.IsActive ? ViewStates.Visible : ViewStates.Gone;
		}

		private void UpdateDescription(Buff buff)
		{
			View.Text = buff.DisplayDescription;
		}
	}
}
