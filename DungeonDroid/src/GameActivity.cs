/*
 * Main game screen. It binds the current World to the level grid, status bar, message log,
 * progress overlay and a row of contextual command buttons, and keeps them in step with the model.
 * Property-change events from the world, its message log and its player arrive through weak
 * handlers, which dispatch to update methods by property name. Back presses are handled in stages:
 * a showing progress message, the game-over banner, a game-over quit, cancelling the active
 * command, and finally an asynchronous save-and-quit prompt. If there is no world, the activity
 * finishes on create and on resume.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dungeon;
using Dungeon.Model;
using Dungeon.Platform;
using Android.Graphics;
using System.Diagnostics;

namespace DungeonDroid 
{
	[Activity (Theme="@style/Theme.Dungeon", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class GameActivity : DungeonActivity, IActivityProgress 
	{
		LevelGrid m_levelGrid;
		World m_world;
		string _ProgressMessage;
		/// <summary>
		/// Size and margins of a contextual command button in density-independent pixels; OnCreate
		/// converts them to device pixels.
		/// </summary>
		const int CtxWidth = 59;
		const int CtxHeight = 57;
		const int CtxUDMargin = 15;
		const int CtxLRMargin = 6;
		int CtxWidthDP;
		int CtxHeightDP;
		int CtxUDMarginDP;
		int CtxLRMarginDP;
		ViewGroup.MarginLayoutParams CtxLayoutParams;
		bool _fireEnabled;
		WeakEventHandler _wehMessageLogPropChanged;
		WeakEventHandler _wehWorldPropChanged;
		WeakEventHandler _wehPlayerPropChanged;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			Window.DecorView.SetBackgroundColor (Color.Black);

			// set up sizings
			DisplayMetrics dm = this.Resources.DisplayMetrics;
			// ApplyDimension scales by screen density and the cast truncates the result: 59 dp at
			// density 2.0 gives 118 px, and at 1.5 gives 88 px.
			CtxWidthDP = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, CtxWidth, dm);
			CtxHeightDP = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, CtxHeight, dm);
			CtxUDMarginDP = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, CtxUDMargin, dm);
			CtxLRMarginDP = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, CtxLRMargin, dm);
			// This single layout params object is shared by every command button that
			// UpdateContextualCommands adds.
			CtxLayoutParams = new ViewGroup.MarginLayoutParams (CtxWidthDP, CtxHeightDP);

			SetContentView (Resource.Layout.GameLayout);

			m_world = App.CurrentWorld;
			// Without a current world there is nothing to show, so the activity closes before any
			// view is bound.
			if(m_world == null) {
				Finish();
				return;
			}

			// set up level grid
			m_levelGrid = FindViewById<LevelGrid> (Resource.Id.levelGrid);
			m_levelGrid.SetWorld (m_world);

			// set up statusbar view
			StatusBarView statusBarView = FindViewById<StatusBarView> (Resource.Id.statsView);
			// The status bar callback holds only a weak reference, so the view's lambda does not
			// keep this activity alive; once the activity is collected, a tap does nothing.
			var wkThis = new WeakReference (this);
			statusBarView.SetWorld (m_world, () => {
				if( !wkThis.IsAlive) { return; }
				((GameActivity)wkThis.Target).ShowInventory();
			});

			// gameover view
			var gameOverView = FindViewById<TextView> (Resource.Id.gameOverView);
			gameOverView.Typeface = FontUtils.GetDungeonBloody(BaseContext);


			// set up messagelog view
			_wehMessageLogPropChanged = WeakPropChangedEventHandler.Register<GameActivity>
				(m_world.MessageLog, this, (me,o,args) => { me.MessageLog_ProperyChanged(o,args); });

			// set up world view
			_wehWorldPropChanged = WeakPropChangedEventHandler.Register<GameActivity>
				(m_world, this, (me,o,args) => { me.World_PropertyChanged(o,args); });

			// set up player view
			_wehPlayerPropChanged = WeakPropChangedEventHandler.Register<GameActivity>
				(m_world.Player, this, (me,o,args) => { me.Player_PropertyChanged(o,args); });

			// update views
			UpdateMessageLogVisiblilty ();
			// The views are synced once here because the handlers registered above react only to
			// later changes.
			UpdateMessageLogMessage ();
			UpdateContextualCommands ();

			var messagelogButton = FindViewById<Button> (Resource.Id.messagelog_button);
			messagelogButton.Click += MessageLog_Click;
		}

		string ProgressMessage {
			get {
				return _ProgressMessage;
			}
			// A null or empty message hides the overlay; any other text is shown in it. The
			// options menu is invalidated on every set so it is rebuilt for the new state.
			set {
				_ProgressMessage = value;
				var view = FindViewById<View> (Resource.Id.progressView);
				if (string.IsNullOrEmpty (_ProgressMessage)) {
					view.Visibility = ViewStates.Gone;
				} else {
					view.Visibility = ViewStates.Visible;
					var msg = FindViewById<TextView> (Resource.Id.messageTextView);
					msg.Text = _ProgressMessage;
				}

				InvalidateOptionsMenu ();
			}
		}

		/// <summary>
		/// DungeonActivity.OnResume calls this with null to clear the overlay.
		/// </summary>
		public void SetProgress(string message)
		{
			ProgressMessage = message;
		}

		void World_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName) {
			case "GameOver":
				// Only a change to true shows the banner; only OnBackPressed hides it again.
				if (m_world.GameOver) {
					var gameOverView = FindViewById<TextView> (Resource.Id.gameOverView);
					gameOverView.Visibility = ViewStates.Visible;
					return;
				}
				break;
			case "ContextualCommands":
				UpdateContextualCommands();
				break;
			}

		}

		void Player_PropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch(e.PropertyName)
			{
			case "ActiveCommand":
			{
					var activeCommandLayout = FindViewById<View>(Resource.Id.executingCommandLayout);
					// The executing-command strip is hidden when no command is active; otherwise
					// it shows the command's full description.
					activeCommandLayout.Visibility = m_world.Player.ActiveCommand == null ? ViewStates.Gone : ViewStates.Visible;
					if( m_world.Player.ActiveCommand == null) {
						return; 
					}
					var activeCommandText = FindViewById<TextView>(Resource.Id.executingCommandText);
					activeCommandText.Text = m_world.Player.ActiveCommand.FullCommandDescription;
			} 
			break;
			}
		}

		void UpdateContextualCommands()
		{
			// clear the view
			ViewGroup commandLayout = FindViewById<ViewGroup> (Resource.Id.commandLayout);
			// The buttons are rebuilt from scratch on every change, so old buttons and their click
			// handlers are discarded rather than updated.
			commandLayout.RemoveAllViews ();

			// iterate through commands and add them
			foreach (var ctxcmd in m_world.ContextualCommands) {
				// create image button
				var ctxCmdButton = new ImageButton (this);
				ctxCmdButton.SetBackgroundResource (Resource.Drawable.commandbutton);
				ctxCmdButton.SetImageResource (TileUtils.DrawableIdFromTile (ctxcmd.Tile));
				ctxCmdButton.SetScaleType(ImageView.ScaleType.FitCenter);
				// Since C# 5 each foreach iteration has its own ctxcmd variable, so each button
				// executes its own command.
				ctxCmdButton.Click += delegate(object sender, EventArgs e) {
					ctxcmd.Command.Execute(null);
				};

				ctxCmdButton.SetMaxWidth(CtxWidthDP);
				ctxCmdButton.SetMaxHeight(CtxHeightDP);

				// set the image button layout parameters and add the view
				commandLayout.AddView(ctxCmdButton, CtxLayoutParams);

				// name beneath
				var ctxCmdText = new TextView(BaseContext);
				ctxCmdText.Text = ctxcmd.Name;
				ctxCmdText.Gravity = GravityFlags.CenterHorizontal;
				// Bottom padding equal to the converted vertical margin separates each label from
				// the next button.
				ctxCmdText.SetPadding(0, 0, 0, CtxUDMarginDP);
				commandLayout.AddView(ctxCmdText);
			}

			// Fire is enabled only when the player has a quivered weapon.
			FireEnabled = !(m_world.Player.QuiveredWeapon == null);
		}

		bool FireEnabled {
			get {
				return _fireEnabled;
			}
			// Returns early when the value is unchanged; otherwise it only stores the flag.
			set {
				if (_fireEnabled == value) {
					return;
				}
				_fireEnabled = value;
			}
		}

		void MessageLog_ProperyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch(e.PropertyName)
			{
			case "HasMessage":
				UpdateMessageLogVisiblilty ();
				break;

			case "TopMessage":
				UpdateMessageLogMessage ();
				break;
			}
		}

		void MessageLog_Click (object sender, EventArgs e)
		{
			// Tapping the log runs the log's dismiss command. Any resulting HasMessage or
			// TopMessage change reaches the view through MessageLog_ProperyChanged.
			m_world.MessageLog.DismissCommand.Execute (null);
		}

		void UpdateMessageLogVisiblilty()
		{
			var messageLogLayout = FindViewById<View> (Resource.Id.messagelogLayout);
			messageLogLayout.Visibility = m_world.MessageLog.HasMessage ? ViewStates.Visible : ViewStates.Gone;
		}

		void UpdateMessageLogMessage ()
		{
			var messageLogMessage = FindViewById<TextView> (Resource.Id.messagelog_text);
			messageLogMessage.Text = m_world.MessageLog.TopMessage;
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			// m_world is null when OnCreate found no world, or after a game-over quit or DoQuit,
			// so the activity closes instead of running resume actions.
			if (m_world == null) {
				Finish ();
				return;
			}

			// Runs actions that other screens queued for the game screen, such as
			// InventoryActivity's deferred item callbacks.
			App.RunGameActivityResumeActions ();
		}

		public void CenterOnPlayer()
		{
			m_levelGrid.CenterOnPlayer ();
		}

		public void ShowInventory()
		{
			App.ActivityParam = new InventoryActivityParams () {
				Items = m_world.Player.Items,
				IsInventory = true,
                                  ButtonType = "Drop"
			};
			StartActivity (typeof(InventoryActivity));
		}

		public override void OnBackPressed ()
		{
			// While a progress message is showing, back is ignored entirely.
			if( !string.IsNullOrEmpty( ProgressMessage )) {
				return;
			}
			var gameOverView = FindViewById<TextView> (Resource.Id.gameOverView);
			// After game over, the first back press only hides the banner; a second press quits
			// the game and clears m_world.
			if (m_world != null && m_world.GameOver) {
				if( gameOverView.Visibility != ViewStates.Gone) {
					gameOverView.Visibility = ViewStates.Gone;
					return;
				}

				App.QuitGame ();
				m_world = null;
				return;
			}
			if( m_world != null) {
				if( m_world.Player != null) {
					// During play, back cancels an executing command before it offers to save and
					// quit.
					if( m_world.Player.ActiveCommand != null) {
						m_world.Player.ActiveCommand = null;
						return;
					}
				}

			}
			// The prompt is asynchronous, so its task is handed to LogErrors rather than awaited,
			// and back is not passed to the base class here.
			MyTaskExtensions.LogErrors(OnSaveAndQuit ());
		}

		async Task OnSaveAndQuit()
		{
			var really = await Platform.Instance.ShowYesNoMessageAsync ("Are you sure you wish to save and quit?");
			if (really) {
				// Waiting for a BeginInvoke callback yields to the dispatcher once, giving the
				// "Saving game" progress a chance to appear before SaveAndQuitGame runs.
				var tcs = new TaskCompletionSource<bool> ();
				int id = Progress.SetProgress ("Saving game");
				Platform.Instance.BeginInvoke (() => 
				{
					tcs.SetResult (true);
				});
				await tcs.Task;

				// try to tell the world to save itself
				App.SaveAndQuitGame ();
				// Progress is cleared by the id that SetProgress returned.
				Progress.ClearProgress (id);

				// go back to main menu
				base.OnBackPressed ();
			}
		}

		/// <summary>
		/// After confirmation, tells both the world and App to quit without saving, then finishes
		/// the activity.
		/// </summary>
		async Task DoQuit()
		{
			var quit = await Platform.Instance.ShowYesNoMessageAsync("Are you sure you wish to quit?");
			if( quit) {
				m_world.QuitGame();
				App.QuitGame ();
				m_world = null;
				Finish ();
			}
		}
	}
}
