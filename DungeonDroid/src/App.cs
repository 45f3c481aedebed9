/*
 * Hosts the Android application object that links the platform-neutral game to Android. Its
 * constructor routes the game's hooks for messages, item and monster info, item choosing and
 * achievements to Android UI, and it filters unobserved task exceptions. It holds static state
 * shared by the activities: the current activity, a main-looper handler rebuilt when that activity
 * changes, a one-shot list of resume actions, the single current world, and a slot for handing an
 * object to the next activity started. A world is created or loaded only while none is current,
 * and the quit paths clear it again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Dungeon;
using Dungeon.Platform;
using Java.IO;
using Dungeon.ViewModels;
using DungeonUI;
using Xamarin;
using DungeonUI.Platform;
using Activity = Android.App.Activity;

namespace DungeonDroid
{
    [Application]
    public class App : Application
    {
        static Handler m_handler;
        static Activity _currentContext;

        /// <summary>
        /// Null until the first action is added, and set back to null once the actions are
        /// dispatched, so each queued action runs on one resume only.
        /// </summary>
        static List<Action> _gameActivityResumeActions;

        public override void OnCreate()
        {
            base.OnCreate();
        }

        public App(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            // These delegates replace the game's hooks; item info is only a text message, while
            // monster info passes the monster through ActivityParam to MonsterInfoActivity.
            Util.ShowItemInfoFunc = (Item item) =>
            {
                Util.ShowMessage("It's " + item.FullItemName);
            };

            Util.ShowMonsterInfoFunc = (Dungeon.Monster monster) =>
          {
              App.ActivityParam = monster;
              App.CurrentContext.StartActivity(
              typeof(MonsterInfoActivity));
          };
            // Setup PlatformFields:

            Dungeon.Platform.Platform.InitPlatform(new DungeonUI.Platform.Platform() { });
            
            Util.PerformActionOnUserChosenItemFunc = InventoryActivity.PerformActionOnUserChosenItem;
            Util.PerformActionOnUserChosenItemsFunc = InventoryActivity.PerformActionOnUserChosenItems;

            Util.ShowMessageFunc = (msg) =>
            {
                DungeonUI.Message.ShowMessageAsync(msg);
            };

            // Shows a long toast on the current activity, so CurrentContext must be set by the
            // time an achievement fires.
            Dungeon.Achievements.AchievementCompleted += (ach) =>
                {
                    Toast.MakeText(App.CurrentContext, "Achievement unlocked: " + ach.Name + "\n" + ach.Description, ToastLength.Long).Show();
                };

            TaskScheduler.UnobservedTaskException += new EventHandler<UnobservedTaskExceptionEventArgs>(TaskScheduler_UnobservedTaskException);
        }


        /// <summary>
        /// Network failures are ignored when the WebException is the task exception's inner
        /// exception or one level deeper; any other unobserved exception hits Debugger.Break and is
        /// logged with its full text.
        /// </summary>
        void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            if (e.Exception.InnerException != null &&
                e.Exception.InnerException is WebException)
            {
                return;
            }

            if (e.Exception.InnerException != null &&
               e.Exception.InnerException.InnerException != null &&
                e.Exception.InnerException.InnerException is WebException)
            {
                return;
            }

            Debugger.Break();
            Util.LogError("UOTE" + e.Exception.Message.ToString(), e.Exception.ToString());
        }

        public static Handler Handler
        {
            get
            {
                // Created on first use from CurrentContext, which therefore must be non-null the
                // first time this is read.
                if (m_handler == null)
                {
                    m_handler = new Handler(App.CurrentContext.MainLooper);
                }

                return m_handler;
            }
        }

        public static Activity CurrentContext
        {
            get
            {
                return _currentContext;
            }
            set
            {
                _currentContext = value;

                // Need a new handler for this UI Thread:
                m_handler = null;
            }
        }

        public static void AddGameActivityResumeAction(Action action)
        {
            if (_gameActivityResumeActions == null)
            {
                _gameActivityResumeActions = new List<Action>();
            }

            _gameActivityResumeActions.Add(action);
        }

        public static void RunGameActivityResumeActions()
        {
            if (_gameActivityResumeActions == null)
            {
                return;
            }

            // The list is detached before the loop, so actions added while these run go into a new
            // list for the next resume instead of changing the one being enumerated; each action
            // is posted through BeginInvoke rather than run inline.
            var actions = _gameActivityResumeActions;
            _gameActivityResumeActions = null;

            foreach (var action in actions)
            {
                Dungeon.Platform.Platform.Instance.BeginInvoke(action);
            }
        }

        public static World CurrentWorld
        {
            get;
            private set;
        }

        public static MessageLog MessageLog { get; private set; }

        public static object ActivityParam { get; set; }

        public static async Task<World> NewWorldAsync()
        { 
            // Only one world may exist at a time, so every quit path must clear CurrentWorld
            // before a new or loaded world is requested.
            if (CurrentWorld != null) throw new FatalException("New World - App Model Screwed");

            CurrentWorld = await World.NewWorldAsync();
            return CurrentWorld;
        }

        public static async Task<World> LoadWorldAsync()
        {
            if (CurrentWorld != null) throw new FatalException("New World - App Model Screwed");

            CurrentWorld = await World.LoadWorldAsync();
            return CurrentWorld;
        }

        public static void SaveAndQuitGame()
        {
            // Saves while the world is still current, because SaveWorldNow skips the save when
            // CurrentWorld is null, then clears it and stops the captured world's loop.
            var world = CurrentWorld;
            SaveWorldNow();
            CurrentWorld = null;
            if (world != null)
                world.StopGameLoop();
        }

        public static async Task SaveAndQuitAsync()
        {
            // Kill the game & player:
            World world = App.CurrentWorld;
            App.CurrentWorld = null;

            int progressId = Progress.SetProgress("Saving game");
            var tcs = new TaskCompletionSource<bool>();
            Dungeon.Platform.Platform.Instance.BeginInvoke(() => { tcs.SetResult(true); });
            await tcs.Task; // give it a second to let the UI Draw first.

            // Make sure the game is saved before we close
            await world.Player.AddMoveAndWaitForAllMovesCompleted(new SaveCommand(world.Player), null);
            
            // Runs only after the player's move queue has processed the SaveCommand; then the loop
            // stops, the progress is cleared and the activity is closed.
            CRCCache.Flush();
            
            world.StopGameLoop();
            Progress.ClearProgress(progressId);
            CurrentContext.Finish();
        }

        public static void QuitGame()
        {
            Util.Assert(CurrentWorld.GameOver);

            var player = CurrentWorld.Player;
            CurrentWorld = null;
            // The player reaches KillLogActivity through the static ActivityParam slot, since the
            // world reference has been cleared.
            App.ActivityParam = player;

            App.CurrentContext.StartActivity(
                typeof(KillLogActivity));
        }

        public static void SaveWorldNow()
        {
            Logging.LogWithCrashInfo(Logging.Component.LoadSave,"Application_Closing");
            if (CurrentWorld != null)
            {
                SaveworldNowAsyncCore(false);
            }

            Logging.Log(Logging.Component.LoadSave, "Application_Closing end");
        }


        static void SaveworldNowAsyncCore(bool nullOutCurrentWorld)
        {
            Logging.Log(Logging.Component.LoadSave, "Start SaveWorldNowAsync");
            var tcs = new TaskCompletionSource<bool>();
            var world = CurrentWorld;

            if (nullOutCurrentWorld)
            {
                CurrentWorld = null;
            }

            // With an async lambda, StartNew returns an outer task that completes at the first
            // await, so completion and failure are signalled through tcs instead.
            Task.Factory.StartNew(
                async () =>
                {
                    Logging.Log(Logging.Component.LoadSave,"Start SaveWorld Task");
                    try
                    {
                        await world.SaveWorldAsync();
                    }
                    catch (Exception e)
                    {
                        // A failed save is handed to the waiting thread, which would otherwise
                        // wait forever.
                        tcs.SetException(e);
                        return;
                    }
                    Logging.Log(Logging.Component.LoadSave,"Finished SaveWorld Task");
                    tcs.SetResult(true);
                });

            // Blocks the caller until the save finishes; a failed save is rethrown here inside an
            // AggregateException, and the steps below are skipped.
            tcs.Task.Wait();

            CRCCache.Flush();

            // Don't want to abort any files:
            world.Player.InteruptAutoMove();
            world.Player.AddMove(
                new NullCommand(world.Player),
                null);

            // SaveWorldNow passes false, so the world and its loop stay live after that save.
            if (nullOutCurrentWorld)
            {
                world.StopGameLoop();
            }

            Logging.Log(Logging.Component.LoadSave, "Finished SaveWorldNowAsync");


        }
    }
}
