/*
 * Shows the details of one game item and offers a button for each command it supports. OnCreate
 * takes the item from App.ActivityParam, clearing it so it is read only once, or else from the
 * static weak reference. It then assigns the Item property, which fills every view and subscribes
 * to the item's PropertyChanged through a weak handler. Later property changes are routed by name
 * to the matching Update method. OnStop moves the item into the weak reference and clears Item,
 * and OnRestart restores it if it is still alive. Choosing a command queues an action for the game
 * activity and finishes with Result.Ok.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Dungeon;
using System.ComponentModel;
using System.Linq;
using Dungeon.Items.Armor;
using Dungeon.Items.Comestibles;
using Dungeon.Items.Equipment.Weapons;

namespace DungeonDroid
{
	[Activity (Label = "Item Info", ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden)]			
	public class ItemInfoActivity : DungeonActivity
	{
        /// <summary>
        /// Subscription to the current item's PropertyChanged; it is deregistered before each new
        /// assignment, so at most one item updates this screen.
        /// </summary>
        private WeakEventHandler _wehItemPropChanged;

		Item _item;

		/// <summary>
		/// Views are looked up here, so this must be set only after SetContentView; assigning null
		/// clears the subscription and the command buttons but leaves the other views as they were.
		/// </summary>
		public Item Item 
		{
			get
			{
				return _item;
			}
			set
			{
                if (_wehItemPropChanged != null)
				    _wehItemPropChanged.Deregister();
				_item = value;
				if (Item != null)
				{
                    var iv = FindViewById<ImageView>(Resource.Id.imgTile);
					iv.SetImageResource(TileUtils.DrawableIdFromTile(Item.Tile));

                    // Registered after the views are filled from the new item, so later edits
                    // arrive one property at a time through Item_PropertyChanged.
                    _wehItemPropChanged = WeakPropChangedEventHandler.Register<Item, ItemInfoActivity>
                        (Item, (s, eh) => s.PropertyChanged += eh, (s, eh) => s.PropertyChanged -= eh, this,
                         (me, sender, args) => me.Item_PropertyChanged(sender, args));

					UpdateFullItemName();
					UpdateMaterial();
					UpdateWeight();
					UpdatePrice();
                    UpdateItemFlags();
					UpdateExtraDesc();
					UpdateNutritionInfo ();
					UpdateWeaponInfo ();
					UpdateArmorInfo();
				}

				var layControls = FindViewById<ViewGroup>(Resource.Id.layControls);
				layControls.RemoveAllViews();
				
                if (Item != null)
                {
                    // ToList fixes the command list so each button's closure indexes the same
                    // snapshot.
                    var commands = Item.GetItemCommands().ToList();
                    for (int i = 0; i < commands.Count; i++)
				    {
					    var cmd = new Button(this);
					    // Copies the loop index so each click handler reads its own command rather
					    // than the final value of i.
					    var k = i;
					    cmd.Text = commands[k].CommandName;
					    cmd.Click += delegate
					    {
                            // The command runs when the game activity resumes, not here: one that
                            // needs a target becomes the player's active command, and any other is
                            // added as a move with a null target.
                            App.AddGameActivityResumeAction(() => {
                                var c = commands[k];
                                if (c.NeedsTarget)
                                {
                                    c.Item.Level.World.Player.ActiveCommand = c;
                                }
                                else
                                {
                                    c.Item.Level.World.Player.AddMove(c, null);
                                }
						    });
						    this.SetResult(Android.App.Result.Ok);
						    Finish();
					    };
					    layControls.AddView(cmd);
				    }
                }
			}
		}

		public override void OnBackPressed()
		{
			// Result 0 is Canceled, so the caller can tell a back press from a chosen command,
			// which sets Ok.
			SetResult(0);
			base.OnBackPressed ();
		}

		void Item_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Only these names refresh a view; weapon, armor and tile views are filled only when
			// the item is assigned.
			switch (args.PropertyName)
			{
			default:
				break;
			case "FullItemName":
				UpdateFullItemName();
				break;
			case "Material":
				UpdateMaterial();
				break;
			case "Weight":
                UpdateWeight();
                break;
			case "BuySellPrice":
				UpdatePrice();
				break;
            case "ItemFlagsDescription":
                UpdateItemFlags();
                break;
			case "ExtraDescription":
				UpdateExtraDesc();
				break;
			case "NutritionInfo":
				UpdateNutritionInfo();
				break;
			}
		}

		void UpdateArmorInfo ()
		{
			// Both views share one visibility, so only the value view gets text.
			var lblAC = FindViewById<TextView>(Resource.Id.lblAC);
			var txtAC = FindViewById<TextView>(Resource.Id.txtAC);

			var armor = Item as Armor;
			// Gone hides the AC views and also removes them from the layout for non-armor items.
			var visible = armor != null ? ViewStates.Visible : ViewStates.Gone;
			lblAC.Visibility = visible;
			txtAC.Visibility = visible;
			
			if (armor != null)
			{
				// Assumes an Armor's Info is an ArmorInfo; any other type makes this cast throw.
				txtAC.Text = ((ArmorInfo)armor.Info).ArmorClass.ToString ();
			}
		}

		void UpdateWeaponInfo ()
		{
			var lblHit = FindViewById<TextView>(Resource.Id.lblHit);
			var txtHit = FindViewById<TextView>(Resource.Id.txtHit);
			var lblDam = FindViewById<TextView>(Resource.Id.lblDam);
			var txtDamSmall = FindViewById<TextView>(Resource.Id.txtDamSmall);
			var lblDamLarge = FindViewById<TextView>(Resource.Id.lblDamLarge);
			var txtDamLarge = FindViewById<TextView>(Resource.Id.txtDamLarge);

			var weapon = Item as Weapon;
            // All six weapon views share one visibility, so non-weapons show none of them.
            var visible = weapon != null ? ViewStates.Visible : ViewStates.Gone;
			lblHit.Visibility = visible;
			txtHit.Visibility = visible;
			lblDam.Visibility = visible;
			txtDamSmall.Visibility = visible;
			lblDamLarge.Visibility = visible;
			txtDamLarge.Visibility = visible;

			if (weapon != null)
			{
				txtHit.Text = weapon.WeaponInfo.HitBonus.Description;
				txtDamSmall.Text = weapon.WeaponInfo.SmallDamageInfo.ToString();
				txtDamLarge.Text = weapon.WeaponInfo.LargeDamageInfo.ToString();
			}
		}

		void UpdateNutritionInfo()
		{
			var txtFeed = FindViewById<TextView>(Resource.Id.txtFeed);

			var food = Item as Comestible;
            // The nutrition line is shown only for comestibles.
            var visible = food != null ? ViewStates.Visible : ViewStates.Gone;
			txtFeed.Visibility = visible;

			if (food != null)
			{
				txtFeed.Text = food.NutritionInfo.ToString();
			}
		}

		void UpdateExtraDesc ()
		{
			var txt = FindViewById<TextView>(Resource.Id.txtExtra);
			txt.Text = Item.ExtraDescription;
		}

        void UpdateItemFlags()
        {
            var txt = FindViewById<TextView>(Resource.Id.txtItemFlags);
            txt.Text = Item.ItemFlagsDescription;
        }

		void UpdatePrice ()
		{
			var lblPrice = FindViewById<TextView> (Resource.Id.txtPrice);
			lblPrice.Text = Item.BuySellPrice.ToString();			
		}

		void UpdateWeight ()
		{
			var lblWeight = FindViewById<TextView> (Resource.Id.txtWeight);
			lblWeight.Text = Item.Weight.ToString();			
		}

		void UpdateMaterial ()
		{
			var lblMaterial = FindViewById<TextView> (Resource.Id.txtMaterial);
			lblMaterial.Text = Util.MaterialToString(Item.Material);			
		}

		void UpdateFullItemName() 
		{
            // The item's full name is shown as the action bar title rather than in a text view.
            ActionBar.Title = Item.FullItemName;
		}

		protected override void OnCreate(Bundle bundle)
		{

			base.OnCreate (bundle);
            SetActionBarTheme();
            SetDungeonBackground();

			// The passed parameter takes priority over the weak reference; clearing ActivityParam
			// keeps a later activity from picking up the same item.
			Item item = null;
			if (App.ActivityParam != null)
			{
				item = (Item)App.ActivityParam;
				App.ActivityParam = null;
			}			
			// On recreation without a parameter, the item last stored in OnStop is used; if it has
			// been collected, Target is null and the screen shows no item.
			if (item == null && _wkItem != null)
			{
				item = (Item)_wkItem.Target;
			}

            // The layout must exist before Item is assigned, because the setter looks up views.
            SetContentView(Resource.Layout.ItemInfoLayout);
			Item = item; 
		}

		protected override void OnStop ()
		{
			if (Item != null)
			{
				// While stopped, only a weak reference is held; clearing Item deregisters the
				// handler and removes the buttons.
				_wkItem = new WeakReference(Item);
				Item = null;
			}
			base.OnStop ();
		}

		protected override void OnRestart ()
		{
			base.OnRestart ();
			// Restores the item only if nothing is shown and the weak reference still has a
			// target.
			if (Item == null && _wkItem != null)
			{
				Item = (Item)_wkItem.Target;
			}
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			// Clearing Item deregisters the property-change handler.
			Item = null;
		}

		/// <summary>
		/// Static, so it is shared by all instances and carries the item into a recreated activity.
		/// </summary>
		static WeakReference _wkItem;
	}
}
