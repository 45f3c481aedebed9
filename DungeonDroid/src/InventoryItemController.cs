/*
 * Binds one inventory row view to an Item. Setting Item draws the item's tile, name, status line
 * and name colour, and registers for the item's property changes so only the changed text or
 * colour is redrawn. In multiselect mode, the row's check box mirrors the checked state kept by
 * the owning InventoryView and writes changes back to it. DoAction hands the item to that view.
 * Child views are looked up on first use and kept. OnStop clears the item, which deregisters the
 * handler.
 */
using System;
using Dungeon;
using System.ComponentModel;

namespace DungeonDroid
{
	public class InventoryItemController : Java.Lang.Object, Android.Widget.CompoundButton.IOnCheckedChangeListener
	{
		private WeakEventHandler _wehItemPropChanged;
		InventoryView InvView;
		
		private Android.Widget.ImageView _img;
		private Android.Widget.CheckBox _checkbox;
		private Item _item;
		private Android.Widget.TextView _txtName;
		private Android.Widget.TextView _txtStatus;
		private Android.Views.View View;

		public void OnStop ()
		{
			Item = null;
		}

		Android.Widget.ImageView Img {
			get {
				if (_img == null) {
					_img = View.FindViewById<Android.Widget.ImageView> (Resource.Id.ItemTile);
				}
				return _img;
			}
		}

		Android.Widget.CheckBox CheckBox {
			get {
				if (_checkbox == null) {
					_checkbox = View.FindViewById<Android.Widget.CheckBox> (Resource.Id.CheckBox);
				}
				return _checkbox;
			}
		}

		public Item Item {
			get {
				return _item;
			}
			set {
				if (_wehItemPropChanged != null) {
					// The previous item's handler is removed first, so a reused row stops reacting
					// to the item it showed before.
					_wehItemPropChanged.Deregister ();
				}
				
				_item = value;

				// With a null item, the image and texts keep what they last showed, because each
				// Update method returns early.
				if (Item != null) {
					Img.SetImageResource (TileUtils.DrawableIdFromTile (Item.Tile));
				}

				if (Item != null) {
					// The controller is passed in and reaches the lambda as me, so the lambda
					// doesn't capture this.
					_wehItemPropChanged = WeakPropChangedEventHandler.Register (Item, this,
						(me, sender, args) => me.Item_PropertyChanged (sender, args));

					if (IsMultiselect) {
						// The listener is attached before Checked is set, so restoring the stored
						// state can call OnCheckedChanged, which writes that same value back to
						// InvView.
						CheckBox.SetOnCheckedChangeListener (this);
						CheckBox.Checked = InvView.GetIsChecked (Item);
					}
				}

				UpdateFullItemName ();
				UpdateStatusText ();
				UpdateColor ();
			}
		}

		public void DoAction()
		{
			InvView.DoAction(Item);
		}

		public void OnCheckedChanged (Android.Widget.CompoundButton buttonView, bool isChecked)
		{
			InvView.SetIsChecked(Item, isChecked);
		}

		bool IsMultiselect
		{
			get { return InvView.IsMultiselect; }
		}

		void Item_PropertyChanged (object sender, PropertyChangedEventArgs args)
		{
			switch (args.PropertyName) {
			case "FullItemName":
				UpdateFullItemName ();
				break;
			case "StatusString":
				UpdateStatusText ();
				break;
			case "BUCKnown":
				UpdateColor ();
				break;
			}
		}

		Android.Widget.TextView TextName {
			get {
				if (_txtName == null) {
					_txtName = View.FindViewById<Android.Widget.TextView> (Resource.Id.ItemName);
				}
				return _txtName;
			}
		}

		void UpdateFullItemName ()
		{
			if (Item == null)
				return;

			TextName.Text = Item.FullItemName;
		}

		void UpdateColor ()
		{
			if (Item == null)
				return;

			// Any other value resets the colour to the plain uncursed colour.
			switch (Item.BUCKnown) {
			case BUC.Blessed:
				TextName.SetTextColor (Android.Graphics.Color.Green);
				break;
			case BUC.Uncursed:
				TextName.SetTextColor (Android.Graphics.Color.Black);
				break;
			case BUC.Cursed:
				TextName.SetTextColor (Android.Graphics.Color.DarkRed);
				break;
			default:
				TextName.SetTextColor (Android.Graphics.Color.Black);
				break;

			}
		}

		Android.Widget.TextView TextStatus {
			get {
				if (_txtStatus == null) {
					_txtStatus = View.FindViewById<Android.Widget.TextView> (Resource.Id.ItemStatus);
				}
				return _txtStatus;
			}
		}

		void UpdateStatusText ()
		{
			if (Item == null)
				return;

			// A null or empty status hides the line so it takes up no space.
			TextStatus.Visibility = String.IsNullOrEmpty (Item.StatusString) ?
				Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;

			TextStatus.Text = Item.StatusString;
		}

		public InventoryItemController(Android.Views.View view, InventoryView invView)
		{
			this.View = view;
			this.InvView = invView;
		}

	}
}
