/*
 * Runs the main menu, where each label's OnClick starts another activity, resumes or starts a
 * game, or begins a store purchase. On startup, if the app is debuggable or two system properties
 * match fixed values, it empties the player class table and shows an error code. The Resuming flag
 * blocks new game and changelog while a saved game loads. The purchase entry follows Store
 * availability through a weak event handler. A progress panel is shown while ProgressMessage is
 * non-empty, and back is ignored during that time.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Media;
using Android.Provider;
using Android.Net;
using System.Threading.Tasks;
using Dungeon;
using Android.Text;
using DungeonUI;


namespace DungeonDroid
{
    [Activity(Label = "Dungeon of Solsavex", Theme="@style/Theme.Dungeon", MainLauncher = true)]
	public class MainActivity : DungeonActivity, IActivityProgress
    {
        ShadowTextView m_viewPurchase = null;
        ShadowTextView m_viewResume = null;

        private WeakEventHandler _wehStoreStateChanged;			

        /// <summary>
        /// Calls the static android.os.SystemProperties.get(String) through Java reflection,
        /// because that class is not part of the public SDK; the class object is passed as the
        /// receiver.
        /// </summary>
        string GetSystemProperty(string name) 
        {
	        var klass = Java.Lang.Class.ForName ("android.os.SystemProperties");
            var types = new Java.Lang.Class[] {Java.Lang.Class.FromType(typeof(Java.Lang.String))};
            

            var method = klass.GetMethod("get", types);
            var methodParams = new Java.Lang.Object[] {new Java.Lang.String(name)};
            var methodReturn = method.Invoke(klass, methodParams);
            return (string)methodReturn.JavaCast<Java.Lang.String>();
        }		

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);
            SetDungeonBackground();

            var debuggerConnected = false;
            var emulator = false;
            var genymotion = false;
			// Set from the Debuggable application flag.
			debuggerConnected = (this.ApplicationInfo.Flags & ApplicationInfoFlags.Debuggable) == ApplicationInfoFlags.Debuggable;
            emulator = GetSystemProperty ("ro.hardware").Contains("goldfish");
            genymotion = GetSystemProperty ("ro.product.model").Equals("sdk");

            // If any of the three checks is true, the player class table is emptied before the
            // menu is built.
            if (debuggerConnected || emulator || genymotion)
            {
                Constants.Monsters.PlayerClassTable.Clear();
            }

            if (debuggerConnected || emulator || genymotion)
            {
                // Each check adds an uppercase letter when true and a lowercase one when false;
                // debuggable alone, for example, gives "Axw".
                var message = string.Format("There was an issue running dungeon of Solsavex.  Please report this issue to support@game.example and include the error code below:" +
                    "\n\n {0}{1}{2}", 
                    debuggerConnected ? "A" : "z",
                    emulator ? "C" : "x",
                    genymotion ? "D" : "w");
                DungeonUI.Message.ShowMessageAsync (message);
                Util.Assert(false, message);
            }

            SetContentView (Resource.Layout.MainMenu);
            m_viewResume = FindViewById<ShadowTextView>(Resource.Id.lblResume);
            m_viewResume.OnClick += () => BeginResumeGame();
            // Dims the Resume label when there is no save.
            CheckHasSavedGame();
			
            var viewNewgame = FindViewById<ShadowTextView>(Resource.Id.lblNewGame);
			viewNewgame.OnClick += () => NewGame();
				
            var viewHelp = FindViewById<ShadowTextView>(Resource.Id.lblHelp);	
			viewHelp.OnClick += () => this.StartActivity (typeof (HelpActivity));

            var viewChangeLog = FindViewById<ShadowTextView>(Resource.Id.lblChangelog);
            viewChangeLog.OnClick += () => Changelog();

			var viewAchievements = FindViewById<ShadowTextView>(Resource.Id.lblAchievements);
            viewAchievements.OnClick += () => this.StartActivity(typeof(AchievementsActivity));

            m_viewPurchase = FindViewById<ShadowTextView>(Resource.Id.lblUpgradeToHD);
            m_viewPurchase.OnClick += () => Purchase();

            var viewRedditLnk = FindViewById<ShadowTextView>(Resource.Id.lblReddit);
            viewRedditLnk.OnClick += () => {
                 var uri = Android.Net.Uri.Parse ("http://www.reddit.com/r/solsavex");
                 var intent = new Intent (Intent.ActionView, uri);
                 StartActivity (intent);
            };

			var viewScoreBoard = FindViewById<ShadowTextView>(Resource.Id.lblScoreboard);
			viewScoreBoard.OnClick += () => this.StartActivity (typeof(ScoreboardActivity));

			var lblVersion = FindViewById<TextView>(Resource.Id.lblVersion);
			lblVersion.Text = Constants.Version;
			lblVersion.Click += Version_Click;			

			// Sets the initial visibility before subscribing; later changes arrive through
			// OnStoreStateChanged.
			UpdatePurchaseCommand();

			_wehStoreStateChanged = WeakEventHandler.Register<DungeonUI.Store, MainActivity>
                    (Store, (s, eh) => s.PurchaseAvailiableChanged += eh, (s, eh) => s.PurchaseAvailiableChanged -= eh, this,
                    (me, s, args) => me.OnStoreStateChanged(s, args));
        }

        /// <summary>
        /// Counts taps on the version label.
        /// </summary>
        int clicks = 0;

        void Version_Click(object sender, EventArgs args)
        {
            // Post-increment means the seventh tap, when clicks is 6, reveals the box; clicks
            // keeps growing past 6, so the TextChanged handler is attached once, and each edit
            // then passes the whole text to RestService.AttemptCode.
            if (clicks++ == 6) 
            {
                var editbox = FindViewById<EditText>(Resource.Id.txtPassword);
                editbox.Visibility = ViewStates.Visible;
                editbox.TextChanged += (object s, TextChangedEventArgs e) => {
                    RestService.AttemptCode(editbox.Text);
                };
            }         
        }
		
		void OnStoreStateChanged(object sender, EventArgs args)
		{
            UpdatePurchaseCommand();
		}

		void UpdatePurchaseCommand()
		{
			m_viewPurchase.Visibility = Store.PurchaseAvailiable ? ViewStates.Visible : ViewStates.Gone;
		}				
			
		void Purchase()
		{
            Store.PurchaseNow();
        }

        void NewGame()
        { 
            // The task is not awaited; it is handed to LogErrors.
            NewGameAsync().LogErrors();
        }
		
		/// <summary>
		/// Ignored while resuming; with a saved game, the player must confirm before
		/// SettingsActivity starts.
		/// </summary>
		async Task NewGameAsync()
		{
            if (Resuming)
                return;

			if (World.HasSaveGame) 
			{
				var result = await Dungeon.Platform.Platform.Instance.ShowYesNoMessageAsync("You are currently in the middle of a game.  If you start another you will lose your current game.  Are you sure you wish to continue?");
				if (!result)
                    return;
			}		

            this.StartActivity(typeof(SettingsActivity));
        }
		
		private void Changelog()
        {
            if (Resuming)
                return;

			this.StartActivity (typeof(ChangelogActivity));
		}

        protected override void OnResume()
        {
            // Rechecked on every resume, since another activity may have created or ended a save.
            CheckHasSavedGame();
            base.OnResume ();
        }

        void CheckHasSavedGame()
        {
            // Without a save, Resume is shown at 0.3 alpha but stays clickable; ResumeGameAsync
            // then returns at once.
            m_viewResume.Alpha = World.HasSaveGame ? 1.0f : 0.3f;
        }

		string _ProgressMessage = null;
		/// <summary>
		/// Null or empty hides the progress panel; any other text shows the panel with that
		/// message.
		/// </summary>
		string ProgressMessage 
		{
			get
			{
				return _ProgressMessage;
			}

			set
			{
				_ProgressMessage = value;
				var relProgress = FindViewById<View>(Resource.Id.relProgress);
				if (string.IsNullOrEmpty(_ProgressMessage))
					relProgress.Visibility = ViewStates.Gone;
				else 
				{
					relProgress.Visibility = ViewStates.Visible;
					var txt = FindViewById<TextView>(Resource.Id.lblProgress);
					txt.Text = _ProgressMessage;
				}
			}
		}

		public override void OnBackPressed()
		{
			// Back is ignored while a progress message is shown.
			if (!string.IsNullOrEmpty(ProgressMessage))
				return;
			base.OnBackPressed ();
		}

		/// <summary>
		/// Lets other code drive the progress panel; pass null or empty to hide it.
		/// </summary>
		public void SetProgress (string message)
		{
			ProgressMessage = message;
		}

        bool Resuming = false;
        void BeginResumeGame()
        {
            ResumeGameAsync().LogErrors();
        }

		async Task ResumeGameAsync()
		{			
            if (Resuming)
                return;

            if (!World.HasSaveGame)
				return;

            // Set before the await so taps during loading return early; GameActivity starts only
            // if LoadWorldAsync returns a non-null world.
            Resuming = true;            
			if (await App.LoadWorldAsync() != null)
                StartActivity(typeof(GameActivity));
            Resuming = false;
		}
    }
}
