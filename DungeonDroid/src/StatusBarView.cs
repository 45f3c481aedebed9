/*
 * Android status bar that shows the player's turn, dungeon level, health, power, experience and
 * armor class, plus a row of action buttons and a popup overflow menu. SetWorld stores the
 * inventory callback and assigns World. The World setter swaps its event subscriptions, assigns
 * Player (whose setter assigns Health and Power, each registering its own property-changed handler
 * and refreshing its labels), then builds the buttons through AddButton. AddButton sets up layout
 * metrics and the popup menu on its first call, then places each command as an ImageButton while
 * horizontal space lasts, or as an overflow menu item otherwise. Property-changed handlers switch
 * on the property name and rewrite only the affected TextView or ProgressBar.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Timers;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using K = Android.Views.Keycode;

using Dungeon;
using Dungeon.Buffs;
using Dungeon.Commands;
using Dungeon.Model;
using Dungeon.Platform;

namespace DungeonDroid
{
	public class StatusBarView : FrameLayout
	{
		Action m_showInv;

		public void SetWorld(World world, Action showInv)
		{
			// The inventory button's command reads this field only when clicked, so it must hold
			// the callback before any click.
			m_showInv = showInv;
			World = world;
		}

		ButtonOrMenu m_fireBtn;
		ViewGroup btngroup;
		int btnWidth;
		int btnHeight;
		int btnLeftMargin;
		int btnTopMargin;
		int btnMargin;
		ViewGroup.MarginLayoutParams btnLayoutParams;
		/// <summary>
		/// Horizontal pixel budget for visible buttons. Each ImageButton subtracts btnWidth, and a
		/// button goes to the overflow menu once btnWidth exceeds what is left.
		/// </summary>
		int pxRemaining;
		PopupMenu overflowmenu;
		/// <summary>
		/// Overflow item ids start at 0 and rise by one per item, so each id equals that command's
		/// index in overflowCommands, which the default branch of MenuItemClick relies on.
		/// </summary>
		int nextOverflowId;
		List<System.Windows.Input.ICommand> overflowCommands = new List<System.Windows.Input.ICommand>();

		World World
		{
			get { return _world; }
			set
			{
				// Handlers from a previously assigned world are detached first, so old objects
				// stop updating this view.
				if (_wehWorldPropChanged != null)
					_wehWorldPropChanged.Deregister();
				if (_wehWorldUIStable != null)
					_wehWorldUIStable.Deregister();
				if (_wehBuffActiveChanged != null)
					_wehBuffActiveChanged.Deregister();

				_world = value;

				// Assigning Player also assigns Health and Power, so all player-derived labels are
				// filled before the buttons are built.
				Player = value.Player;

				// The callbacks receive the view as `me` rather than capturing it. The returned
				// handles are kept so the next assignment can deregister them.
				_wehWorldPropChanged = WeakPropChangedEventHandler.Register(World, this, (me, sender, args) => me.World_PropertyChanged(sender, args));
			    _wehWorldUIStable = WeakEventHandler.Register(World,
			        (w, eh) => w.UIStable += eh,
			        (w, eh) => w.UIStable -= eh,
			        this, (me, s, args) => me.World_UIStable(s, args));

				_wehBuffActiveChanged = WeakEventHandler<Buffs.BuffActiveChangedEventArgs>.Register(Player.Buffs,
				    (s, eh) => s.ActiveChanged += eh,
				    (s, eh) => s.ActiveChanged -= eh,
				    this, (me, sender, args) => me.ActiveBuffChanged(sender, args));

				UpdateTurn();
				UpdateLevelID();

				// Every button has the same width and the budget shrinks only for visible buttons.
				// Once one button overflows for lack of space, every later button overflows too,
				// so the order here sets which stay visible.
				AddButton(null, Resource.Drawable.inventory, new DelgateCommand(() => m_showInv.Invoke()), false, "Inventory");
				AddButton("Rest", Resource.Drawable.rest, World.LongRestCommand, false);
				AddButton("Spell", Resource.Drawable.spell, new DelgateCommand(() => Context.StartActivity(typeof(SpellActivity))), false);
				// The fire button's handle is kept so UpdateFireButton can later change its icon,
				// or its menu title if it landed in the overflow menu.
				m_fireBtn = AddButton(null, Resource.Drawable.arrowshoot2, World.FireCommand, false, "Fire");
				UpdateFireButton();
				AddButton("WhatIs", Resource.Drawable.helpdiary, World.WhatIsCommand, false, "What is?");
				AddButton("log", Resource.Drawable.letter_h, new DelgateCommand(() => Context.StartActivity(typeof(MessageLogActivity))), false, "Message log");

				AddButton("Help", Resource.Drawable.diary, new DelgateCommand(() => Context.StartActivity(typeof(HelpActivity))), false);
				AddButton("Quit", Resource.Drawable.letter_s, new DelgateCommand(async () => await SaveAndQuit()), false, "Save and Quit");
			    AddButton("Map", Resource.Drawable.map, new DelgateCommand(() => Context.StartActivity(typeof(MapActivity))), false);
			    // Passing true sends this entry to the overflow menu whatever space remains.
			    AddButton("Center Map", Resource.Drawable.map, new DelgateCommand(() => ((GameActivity) App.CurrentContext).CenterOnPlayer()), true);


				// The settings items are matched by their named cases in MenuItemClick, so only
				// the command items added above reach the default branch that indexes
				// overflowCommands.
				overflowmenu.MenuInflater.Inflate(Resource.Menu.settings_menu, overflowmenu.Menu);

				InvalidateOptionsMenu();
			}
		}

		/// <summary>
		/// An overflowed fire entry gets World.FireCommandDescription as its title. A visible
		/// button shows the quivered weapon's tile, otherwise the book tile for the player's fire
		/// spell, otherwise no image.
		/// </summary>
		void UpdateFireButton()
		{
			var player = World.Player;

			if (m_fireBtn.MenuItem != null)
				m_fireBtn.MenuItem.SetTitle(World.FireCommandDescription);
			else if (m_fireBtn.Button != null)
			{
				if (player.QuiveredWeapon == null)
				{
					if (player.FireSpell != Dungeon.Monsters.Spells.SpellType.None)
					{
						// The icon comes from the world's unknown-description table entry in the
						// Book group, keyed by the spell's name.
						var t = World.UnknownDescriptionTable.GetDescriptionInfo(Dungeon.Items.UnknownDescriptionTable.RandomGroup.Book, player.FireSpell.ToString(), Dungeon.Monsters.Spells.Spells.GetSpellDescription(player.FireSpell) + " Spellbook");
						m_fireBtn.Button.SetImageResource(TileUtils.DrawableIdFromTile(t.Tile));
					}
					else
						m_fireBtn.Button.SetImageBitmap(null);
				}
				else
					m_fireBtn.Button.SetImageResource(TileUtils.DrawableIdFromTile(player.QuiveredWeapon.Tile));
			}
		}

		void World_UIStable(object sender, EventArgs args)
		{
			// This refresh runs on every UIStable notification, in addition to the one
			// Player_PropertyChanged triggers for FireSpell.
			UpdateFireButton();
		}

		/// <summary>
		/// Copies each GlobalSettings flag into the check state of its settings submenu item. Each
		/// toggle calls it again so the marks match the flags.
		/// </summary>
		void InvalidateOptionsMenu()
		{
			ISubMenu settings = overflowmenu.Menu.FindItem(Resource.Id.settings).SubMenu;
			settings.FindItem(Resource.Id.settingssound).SetChecked(GlobalSettings.EnableSounds);
			settings.FindItem(Resource.Id.settingsanimations).SetChecked(GlobalSettings.EnableAnimations);
			settings.FindItem(Resource.Id.settingshighcontrast).SetChecked(GlobalSettings.HighContrast);
			settings.FindItem(Resource.Id.settingssingletapmove).SetChecked(GlobalSettings.SingleTapMove);
			settings.FindItem(Resource.Id.settingsautolootgold).SetChecked(GlobalSettings.AutoLootGold);
			settings.FindItem(Resource.Id.settingsautolootscrolls).SetChecked(GlobalSettings.AutoLootScroll);
			settings.FindItem(Resource.Id.settingsautolootpotions).SetChecked(GlobalSettings.AutoLootPotion);
			settings.FindItem(Resource.Id.settingsautolootbooks).SetChecked(GlobalSettings.AutoLootBook);
			settings.FindItem(Resource.Id.settingsautolootwands).SetChecked(GlobalSettings.AutoLootWand);
			settings.FindItem(Resource.Id.settingsautolootarrows).SetChecked(GlobalSettings.AutoLootArrows);
		}

		ButtonOrMenu AddButton(string icon, int imgResource, ICommand command, bool alwaysOverflow, string label = null)
		{
			// Without a label, the icon string is used as the overflow menu text, for example
			// "Rest".
			if (label == null)
				label = icon;

			if (btngroup == null)
			{ // initialize some stuff
				// Relies on Initialize having already inflated the statusBar layout.
				btngroup = FindViewById<ViewGroup>(Resource.Id.statusBarControls);

				var px = Context.Resources.DisplayMetrics;
				// Starting from the smaller screen side keeps the budget the same in either
				// orientation.
				pxRemaining = System.Math.Min(px.WidthPixels, px.HeightPixels);
				var settings = btngroup.GetChildAt(0);
				// A raw 1000 carries no MeasureSpec mode bits, so it is an UNSPECIFIED spec. The
				// settings view reports its natural width, which is then taken from the budget.
				settings.Measure(1000, 1000);
				pxRemaining -= settings.MeasuredWidth;
				// Dip values scale by display density. At density 2.0, 80dp becomes 160px, 56dp
				// 112px and 18dp 36px.
				btnWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 80f, px);
				btnHeight = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 56f, px);
				btnLeftMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 18f, px);
				btnTopMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 1f, px);
				btnMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 6f, px);
				btnLayoutParams = new ViewGroup.MarginLayoutParams(btnWidth, btnHeight);
				// Example at density 2.0 on a 1080-pixel short side with a 96-pixel settings view:
				// 1080 - 96 + 36 = 1020. Six 160px buttons fit (60 left), so Help, Quit, Map and
				// Center Map overflow.
				pxRemaining += btnLeftMargin;

				// The popup is anchored to the first child of the button group and opens when that
				// child is clicked.
				overflowmenu = new PopupMenu(Context, settings);
				overflowmenu.MenuItemClick += (sender, e) =>
				{
					// Settings items flip their global flag and redraw the check marks. The
					// submenu parent item does nothing, and any other id is used as an index into
					// overflowCommands.
					switch (e.Item.ItemId)
					{
					case Resource.Id.settingssound:
						GlobalSettings.EnableSounds = !GlobalSettings.EnableSounds;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settingsanimations:
						GlobalSettings.EnableAnimations = !GlobalSettings.EnableAnimations;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settingshighcontrast:
						GlobalSettings.HighContrast = !GlobalSettings.HighContrast;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settingssingletapmove:
						GlobalSettings.SingleTapMove = !GlobalSettings.SingleTapMove;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settingsautolootgold:
						GlobalSettings.AutoLootGold = !GlobalSettings.AutoLootGold;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settingsautolootpotions:
						GlobalSettings.AutoLootPotion = !GlobalSettings.AutoLootPotion;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settingsautolootscrolls:
						GlobalSettings.AutoLootScroll = !GlobalSettings.AutoLootScroll;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settingsautolootbooks:
						GlobalSettings.AutoLootBook = !GlobalSettings.AutoLootBook;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settingsautolootwands:
						GlobalSettings.AutoLootWand = !GlobalSettings.AutoLootWand;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settingsautolootarrows:
						GlobalSettings.AutoLootArrows = !GlobalSettings.AutoLootArrows;
						InvalidateOptionsMenu();
						break;
					case Resource.Id.settings:
						break;
					default:
						overflowCommands[e.Item.ItemId].Execute(null);
						break;
					}
				};
				settings.Click += (sender, e) =>
				{
					overflowmenu.Show();
				};
			}

			if (alwaysOverflow || btnWidth > pxRemaining)
			{
				// The item id and the command's list position are assigned together, keeping the
				// two equal.
				var item = overflowmenu.Menu.Add(0, nextOverflowId++, 0, label);
				overflowCommands.Add(command);
				return new ButtonOrMenu { MenuItem = item };
			}

			pxRemaining -= btnWidth;

			var btn = new ImageButton(Context);
			btn.SetBackgroundResource(Resource.Drawable.ic_action_bar);
			btn.SetImageResource(imgResource);
			btn.SetScaleType(ImageView.ScaleType.FitCenter);
			btn.SetPadding(btnLeftMargin, btnTopMargin, btnMargin, btnMargin);
			btn.Click += (sender, e) => command.Execute(null);
			// Inserting at ChildCount - 1 keeps the group's existing last child at the end.
			btngroup.AddView(btn, btngroup.ChildCount - 1, btnLayoutParams);
			return new ButtonOrMenu { Button = btn };
		}

		/// <summary>
		/// Nothing happens unless the player confirms. Otherwise a progress indicator covers the
		/// save, and the current activity is finished afterwards.
		/// </summary>
		private async System.Threading.Tasks.Task SaveAndQuit()
		{
			var result = await Platform.Instance.ShowYesNoMessageAsync("Are you sure you wish to save and quit?");

			if (result)
			{
				int progress = Progress.SetProgress("Saving game");
				
				var tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();

				// increase chance of screen painting/updating prior to saving
				Platform.Instance.BeginInvoke(() => tcs.SetResult(true));

				// Awaiting a result set from a BeginInvoke callback lets the call return before
				// the save runs.
				await tcs.Task;

				App.SaveAndQuitGame();

				Progress.ClearProgress(progress);

				App.CurrentContext.Finish();
			}
		}

		/// <summary>
		/// AddButton sets exactly one of these fields: Button for a visible button, MenuItem for an
		/// overflow entry.
		/// </summary>
		struct ButtonOrMenu
		{
			public ImageButton Button;
			public IMenuItem MenuItem;
		}

		WeakEventHandler _wehWorldPropChanged;
        WeakEventHandler _wehWorldUIStable;
		WeakEventHandler _wehBuffActiveChanged;

	    World _world;
		private void World_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Only Turn and CurrentLevelID are displayed here; other world property names are
			// ignored.
			switch (args.PropertyName)
			{
			case "Turn":
				UpdateTurn();
				break;
			case "CurrentLevelID":
				UpdateLevelID();
				break;
			}
		}

		private void UpdateTurn()
		{
			var turn = FindViewById<TextView>(Resource.Id.statusTurnView);
			turn.Text = World.Turn.ToString();
		}

		private void UpdateLevelID()
		{
			var level = FindViewById<TextView>(Resource.Id.statusLevelView);
			level.Text = World.CurrentLevelID.ShortName;
		}

		WeakEventHandler _wehPlayerPropChanged;
		Player _player;
		Player Player
		{
			get { return _player; }
			set
			{
				// Assigning Health and Power first refreshes those labels before the remaining
				// player fields are drawn.
				if (_wehPlayerPropChanged != null)
					_wehPlayerPropChanged.Deregister();

				_player = value;

				Health = value.Health;
				Power = value.Power;

				_wehPlayerPropChanged = WeakPropChangedEventHandler.Register(Player, (s, eh) => s.PropertyChanged += eh, (s, eh) => s.PropertyChanged -= eh, this, (me, sender, args) => me.Player_PropertyChanged(sender, args));

				UpdateExp();
				UpdateArmorClass();
				UpdateBuffs();
				UpdateExpPercent();
			}
		}

		private void Player_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// FireSpell changes refresh the fire button, since a button without a quivered weapon
			// shows the spell's book tile.
			switch (args.PropertyName)
			{
			case "ExperienceLevel":
				UpdateExp();
				break;
			case "ArmorClass":
				UpdateArmorClass();
				break;
			case "ExperiencePercentage":
				UpdateExpPercent();
				break;
			case "FireSpell":
				UpdateFireButton();
				break;
			}
		}

		private void UpdateExpPercent()
		{
			var bar = FindViewById<ProgressBar>(Resource.Id.statusExperienceBar);
			bar.Progress = Player.ExperiencePercentage;
		}

		/// <summary>
		/// Adds hunger and encumbrance views, then one TextView per non-hidden active buff. These
		/// views are not entered in ActiveBuffViews, which tracks only views added by
		/// ActiveBuffChanged.
		/// </summary>
		private void UpdateBuffs()
		{
			var buffgroup = FindViewById<ViewGroup>(Resource.Id.statusBarBuffs);
			buffgroup.AddView(new StatusHungerView(Context, Player.Nutrition));
			buffgroup.AddView(new StatusEncumbranceView(Context, Player.Encumbrance));
			foreach (var b in Player.Buffs.ActiveBuffs())
			{
				if (!b.Hidden)
				{
					var view = new TextView(Context);
					// The controller is stored in the view's Tag, so the view keeps a reference to
					// it.
					view.Tag = new StatusBuffController(view, b);
					buffgroup.AddView(view);
				}
			}
		}

		ViewGroup _buffGroup;
		private ViewGroup BuffGroup
		{
			get
			{
				// The lookup runs once, and later calls reuse the cached group.
				if (_buffGroup == null)
					_buffGroup = FindViewById<ViewGroup>(Resource.Id.statusBarBuffs);
				return _buffGroup;
			}
		}

		/// <summary>
		/// Holds at most one view per buff type; Dictionary.Add throws if the key is already
		/// present.
		/// </summary>
		Dictionary<Buffs.EBuff, TextView> ActiveBuffViews = new System.Collections.Generic.Dictionary<Dungeon.Buffs.Buffs.EBuff, Android.Widget.TextView>();
		private void ActiveBuffChanged(object sender, Buffs.BuffActiveChangedEventArgs args)
		{
			var ebuff = args.EBuff;
			var buffgroup = BuffGroup;

			// An activated buff gets a new view. A deactivated one loses its view only if it is
			// tracked here.
			if (Player.Buffs.IsActive(ebuff))
			{
				var view = new TextView(Context);
				view.Tag = new StatusBuffController(view, args.Buff);
				buffgroup.AddView(view);
				ActiveBuffViews.Add(ebuff, view);
			}
			else if (ActiveBuffViews.ContainsKey(ebuff))
			{
				var view = ActiveBuffViews[ebuff];
				ActiveBuffViews.Remove(ebuff);
				buffgroup.RemoveView(view);
			}
		}

		private void UpdateExp()
		{
			var exp = FindViewById<TextView>(Resource.Id.statusExpView);
			exp.Text = Player.ExperienceLevel.ToString();
		}

		private void UpdateArmorClass()
		{
			var ac = FindViewById<TextView>(Resource.Id.statusAcView);
			ac.Text = Player.ArmorClass.ToString();
		}

		WeakEventHandler _wehHealthPropChanged;
		Health _health;
		Health Health
		{
			get { return _health; }
			set
			{
				if (_wehHealthPropChanged != null)
					_wehHealthPropChanged.Deregister();

				_health = value;

				_wehHealthPropChanged = WeakPropChangedEventHandler.Register(Health, (s, eh) => s.PropertyChanged += eh, (s, eh) => s.PropertyChanged -= eh, this, (me, sender, args) => me.Health_PropertyChanged(sender, args));

				UpdateCurrentHealth();
				UpdateMaxHealth();
			}
		}

		private void Health_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			switch (args.PropertyName)
			{
			case "Current":
				UpdateCurrentHealth();
				break;
			case "Max":
				UpdateMaxHealth();
				break;
			}
		}

		/// <summary>
		/// Uses integer division. With max 30, values above 15 are green, above 7 (30/4 = 7)
		/// yellow, and 7 or less red. With max 0, a current value of 0 is red.
		/// </summary>
		private Color ColorForPercent(int current, int max)
		{
			if (current > max / 2)
				return Color.LawnGreen;
			if (current > max / 4)
				return Color.Yellow;
			return Color.Red;
		}

		private void UpdateCurrentHealth()
		{
			var hp = FindViewById<TextView>(Resource.Id.statusCurrentHealthView);
			hp.Text = Health.Current.ToString();
			hp.SetTextColor(ColorForPercent(Health.Current, Health.Max));
		}

		private void UpdateMaxHealth()
		{
			var hp = FindViewById<TextView>(Resource.Id.statusMaxHealthView);
			// The "/" prefix lets this label sit after the current-value label as current/max.
			hp.Text = "/" + Health.Max.ToString();
		}

		WeakEventHandler _wehPowerPropChanged;
		Power _power;
		Power Power
		{
			get { return _power; }
			set
			{
				if (_wehPowerPropChanged != null)
					_wehPowerPropChanged.Deregister();

				_power = value;

				_wehPowerPropChanged = WeakPropChangedEventHandler.Register(Power, (s, eh) => s.PropertyChanged += eh, (s, eh) => s.PropertyChanged -= eh, this, (me, sender, args) => me.Power_PropertyChanged(sender, args));

				UpdateCurrentPower();
				UpdateMaxPower();
			}
		}

		void Power_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			switch (args.PropertyName)
			{
			case "Current":
				UpdateCurrentPower();
				break;
			case "Max":
				UpdateMaxPower();
				break;
			}
		}

		private void UpdateCurrentPower()
		{
			var mp = FindViewById<TextView>(Resource.Id.statusCurrentMagicView);
			mp.Text = Power.Current.ToString();
			mp.SetTextColor(ColorForPercent(Power.Current, Power.Max));
		}

		private void UpdateMaxPower()
		{
			var mp = FindViewById<TextView>(Resource.Id.statusMaxMagicView);
			mp.Text = "/" + Power.Max.ToString();
		}

#region default

		/// <summary>
		/// All three standard view constructors inflate the same layout, so FindViewById works
		/// however the view is created.
		/// </summary>
		public StatusBarView(Context context)
		    : base(context)
		{
			Initialize();
		}

		public StatusBarView(Context context, IAttributeSet attrs)
		    : base(context, attrs)
		{
			Initialize();
		}

		public StatusBarView(Context context, IAttributeSet attrs, int defStyle)
		    : base(context, attrs, defStyle)
		{
			Initialize();
		}

		/// <summary>
		/// Inflates the statusBar layout into this FrameLayout. Every FindViewById in this class,
		/// including the button group in AddButton, depends on it.
		/// </summary>
		private void Initialize()
		{
			var inflater = (LayoutInflater)this.Context.GetSystemService(Context.LayoutInflaterService);
			inflater.Inflate(Resource.Layout.statusBar, this);
		}
#endregion
	}
}
