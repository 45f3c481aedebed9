/*
 * Lets the player enter a name, pick a player class and start a new game. OnCreate fills a row of
 * equal-width class pickers from Monsters.PlayerClassTable, each tagged with its table index.
 * Choosing a picker stores that index in GlobalSettings.PlayerClass and updates the checked picker
 * and the description. The name comes from the platform IName object and is kept in m_name as the
 * user types. The New Game button is enabled only while a name is present and no new game is
 * running. Starting a game blocks premium classes until purchased, saves the name, builds a new
 * world and switches to GameActivity.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Dungeon;
using Dungeon.Platform;
using AndroidPlatform = Dungeon.Platform.Platform;
using static Dungeon.Constants;
using Dungeon.ViewModels;

namespace DungeonDroid
{
    /// <summary>
    /// Keyboard, orientation and screen-size changes are handled by the running activity instead of
    /// recreating it.
    /// </summary>
    [Activity(Label = "Settings", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SettingsActivity : DungeonActivity, IActivityProgress
    {
        private TextView m_txtName;
        private Button m_btnNewGame;
        private GlobalSettingsViewModel GlobalSettingsVM;
        /// <summary>
        /// True while OnNewGameAsync runs. It is written through IsExecutingNewGame so the button
        /// state follows it.
        /// </summary>
        bool _isExecutingNewGame;
        /// <summary>
        /// Holds the single weak NameChanged subscription that the IName property makes on first
        /// use.
        /// </summary>
        private WeakEventHandler _wehNameChanged;
        private IName _iname;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetDungeonBackground();

            SetContentView(Resource.Layout.Settings);

            // The first read of IName fetches the platform name object, so m_name is filled before
            // the text box copies Name.
            m_name = IName.Name;

            m_txtName = FindViewById<TextView>(Resource.Id.txtName);
            m_txtName.Text = Name;
            // Each edit goes through the Name setter, which re-checks whether New Game can be
            // enabled.
            m_txtName.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(OnNameChanged);

            m_btnNewGame = FindViewById<Button>(Resource.Id.btnNewGame);
            // The click handler holds only a weak reference, so the button does not keep the
            // activity alive. A click that arrives after the activity is collected is ignored.
            var wkThis = new WeakReference(this);
            m_btnNewGame.Click += (sender, e) =>
                {
                    if (!wkThis.IsAlive)
                        return;
                    SettingsActivity me = (SettingsActivity)wkThis.Target;

                    // The task is not awaited here; LogErrors is attached to it instead.
                    me.OnNewGameAsync().LogErrors();
                };

            CheckNewGameEnabled();

            // Pickers must exist before OnPlayerClassSelected runs, because it finds children of
            // the PlayerClasses group by index. Calling it with the stored class marks that picker
            // checked and fills in the description.
            PopulatePlayerClasses();

            OnPlayerClassSelected(GlobalSettings.PlayerClass);
        }

        private void PopulatePlayerClasses()
        {
            int width = 0;

            using (Android.Graphics.Point size = new Android.Graphics.Point())
            {
                WindowManager.DefaultDisplay.GetSize(size);
                // Each picker gets an equal share of the screen width. For example, 1080 pixels
                // across four classes gives 270 each.
                width = size.X / Monsters.PlayerClassTable.Count;
            }

            var group = FindViewById<ViewGroup>(Resource.Id.PlayerClasses);

            int pos = 0;

            foreach (MonsterInfo info in Monsters.PlayerClassTable)
            {
                LayoutInflater inflater = (LayoutInflater)GetSystemService(Context.LayoutInflaterService);
                View view = inflater.Inflate(Resource.Layout.PlayerClassPicker, null);

                view.LayoutParameters = new ViewGroup.LayoutParams(width, ViewGroup.LayoutParams.WrapContent);

                TextView txtShadow = view.FindViewById<TextView>(Resource.Id.txtNameShadow);
                txtShadow.Typeface = FontUtils.GetGiantHeadFg(this);

                TextView txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                txtName.Typeface = FontUtils.GetGiantHeadBg(this);

                View select = view.FindViewById(Resource.Id.Selection);
                select.Visibility = ViewStates.Invisible;
                    
                ImageView npc = view.FindViewById<ImageView>(Resource.Id.imgNpc);
                npc.SetImageResource(TileUtils.DrawableIdFromTile(info.Tile));

                TextView txtDesc = view.FindViewById<TextView>(Resource.Id.txtClassDescription);
                txtDesc.Text = info.Name;

                FrameLayout premium = view.FindViewById<FrameLayout>(Resource.Id.Premium);
                // The premium badge shows only while the game is unpurchased and the class is
                // neither Fighter nor Mage.
                premium.Visibility = !GlobalSettings.Premium && IsPremium(info) ? ViewStates.Visible : ViewStates.Invisible;

                // The tag is the class's index in PlayerClassTable. Pickers are added in table
                // order, so it also matches the child index that OnPlayerClassSelected uses.
                view.Tag = pos++;

                var wkThis = new WeakReference(this);

                view.Click += (object sender, EventArgs e) =>
                {
                    if (!wkThis.IsAlive)
                        return;

                    SettingsActivity me = (SettingsActivity)wkThis.Target;

                    int position = (int)((View)sender).Tag;
                    me.OnPlayerClassSelected(position);
                };

                group.AddView(view);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Only in diagnostic mode does the menu gain checkable items for the boolean global
            // settings. The view model is created once and is reused by OnOptionsItemSelected.
            if (GlobalSettings.DiagnosticMode)
            {
                if (GlobalSettingsVM == null)
                    GlobalSettingsVM = new GlobalSettingsViewModel();

                // id counts only boolean settings and serves as group, item id and order.
                // GetItem(id) then reads the item back by position so its check state can be set
                // from the setting's value.
                int id = 0;

                foreach (var setting in GlobalSettingsVM.Settings)
                {
                    if (setting.Type == SettingDataType.BoolSetting)
                    {
                        menu.Add(id, id, id, setting.Name);
                        IMenuItem item = menu.GetItem(id);
                        item.SetCheckable(true);
                        item.SetChecked((bool)setting.Value);

                        id++;
                    }
                }
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Items are matched by lower-cased title, so a setting is found by its name rather
            // than by its menu id.
            string title = item.TitleFormatted.ToString().ToLower();
            if (title == "new game")
            {
                OnNewGameAsync().LogErrors();
            }
            else if (GlobalSettingsVM != null)
            {
                foreach (var setting in GlobalSettingsVM.Settings)
                {
                    if (title == setting.Name.ToLower())
                    {
                        // Toggles the first setting whose name matches. InvalidateOptionsMenu
                        // below rebuilds the menu so the check marks show the new values.
                        setting.Value = !((bool)setting.Value);
                        break;
                    }
                }
            }
            
            InvalidateOptionsMenu();

            return base.OnOptionsItemSelected(item);
        }

        bool IsExecutingNewGame
        {
            get
            {
                return _isExecutingNewGame;
            }
            set
            {
                _isExecutingNewGame = value;
                
                // Every change to the flag re-evaluates whether the New Game button is enabled.
                CheckNewGameEnabled();
            }
        }

        /// <summary>
        /// Looks up the selected class by the index stored in GlobalSettings.PlayerClass.
        /// </summary>
        bool IsSelectedPlayerClassPremium { get { return IsPremium(Monsters.PlayerClassTable[GlobalSettings.PlayerClass]); } }

        public static bool IsPremium(MonsterInfo info)
        {
            return info != Monsters.Fighter && info != Monsters.Mage;
        }

        private async Task OnNewGameAsync()
        {
            // Keeps the button disabled for the whole run. The premium path clears the flag itself
            // before returning.
            IsExecutingNewGame = true;

            // A premium class without a purchase shows a message, offers the purchase and stops
            // without creating a world.
            if (IsSelectedPlayerClassPremium && !GlobalSettings.Premium)
            {
                await DungeonUI.Message.ShowMessageAsync("You must purchase the game to play as the selected player class.");
                AndroidPlatform.Instance.TryPurchaseGame();
                IsExecutingNewGame = false;
                return;
            }

            // Saves the typed name to the platform name object before the world is built.
            IName.UpdateName(Name);

            // The rest of the method runs as a continuation of a task completed from the thread
            // pool, rather than straight after the name is saved.
            var tcs = new TaskCompletionSource<bool>();

            Task.Run(() => tcs.SetResult(true));
            await tcs.Task;

            UnitTests.IsRunning = false;

            await App.NewWorldAsync();

            // The settings screen is finished, and GameActivity started, only after the new world
            // exists.
            Finish();

            StartActivity(typeof(GameActivity));

            IsExecutingNewGame = false;
        }

        private void OnNameChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            Name = e.Text.ToString();
        }

        private void OnPlayerClassSelected(int position)
        {
            ViewGroup group = FindViewById<ViewGroup>(Resource.Id.PlayerClasses);
            
            // Unchecks the picker at the previously stored index before checking the new one. On
            // the first call both indexes are the same, so that picker ends up checked. The casts
            // require each picker's root view to implement ICheckable.
            ICheckable selectableView = (ICheckable)group.GetChildAt(GlobalSettings.PlayerClass);
            selectableView.Checked = false;

            selectableView = (ICheckable)group.GetChildAt(position);
            selectableView.Checked = true;

            GlobalSettings.PlayerClass = position;

            MonsterInfo info = Monsters.PlayerClassTable[position];

            TextView txtName = FindViewById<TextView>(Resource.Id.txtPlayerClass);
            txtName.Text = info.Name;

            TextView txtDesc = FindViewById<TextView>(Resource.Id.txtPlayerClassDesc);
            // The description is read from the class's ExtraInfo, which must be a PlayerExtraInfo.
            txtDesc.Text = ((PlayerExtraInfo)info.ExtraInfo).Description;
        }

        private void CheckNewGameEnabled()
        {
            // Setters can call this before OnCreate has looked up the button, so a null button is
            // skipped.
            if (m_btnNewGame == null)
                return;

            if (IsExecutingNewGame)
            {
                m_btnNewGame.Enabled = false;
                return;
            }
            
            // Otherwise the button is enabled only for a non-empty name.
            m_btnNewGame.Enabled = !String.IsNullOrEmpty(m_name);
        }

        #region Name

        /// <summary>
        /// Fetches the platform name object once and subscribes to its NameChanged through a weak
        /// handler, so the subscription does not keep this activity alive. It then copies the
        /// current name into m_name.
        /// </summary>
        private IName IName
        {
            get
            {
                if (_iname == null)
                {
                    _iname = AndroidPlatform.Instance.GetName();

                    if (_wehNameChanged == null)
                    {
                        _wehNameChanged = WeakEventHandler.Register(_iname,
                            (s, eh) => s.NameChanged += eh,
                            (s, eh) => s.NameChanged -= eh,
                            this,
                            (me, s, e) => me._name_NameChanged(s, e));
                    }

                    m_name = _iname.Name;
                }

                return _iname;
            }
        }

        private string m_name;
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                
                CheckNewGameEnabled();
            }
        }

        /// <summary>
        /// Refreshes m_name from the platform name object when that object reports a change.
        /// </summary>
        void _name_NameChanged(object sender, EventArgs e)
        {
            m_name = IName.Name;
        }

        #endregion

        protected override void OnStart()
        {
            base.OnStart();

            SetActionBarTheme();
        }

        /// <summary>
        /// Part of IActivityProgress. A null or empty message hides the loading container; any
        /// other message shows the container with that text.
        /// </summary>
        public void SetProgress(string message)
        {
            var loadingcontainer = FindViewById<View>(Resource.Id.loading_container);

            if (String.IsNullOrEmpty(message))
            {
                loadingcontainer.Visibility = ViewStates.Gone;
            }
            else
            {
                loadingcontainer.Visibility = ViewStates.Visible;
                var loadingmsg = FindViewById<TextView>(Resource.Id.loading_message);
                loadingmsg.Text = message;
            }
        }
    }
}
