/*
 * Tracks which Level the UI shows and drives the loading overlay while that level loads. It
 * listens to the World for a "CurrentLevel" change. Each change runs OnLoadNewLevel, which stores
 * the level, loads it, updates the loading text and percentage, and starts the world's game loop
 * for it. The loading text, title, percentage and visibility have private setters, so they change
 * only through this sequence.
 */
using System;
using System.ComponentModel;
using Dungeon.Model;

namespace Dungeon.ViewModels
{
    public class LevelViewModel : BaseNotifyPropertyChanged
    {
        private string _LoadingString;
        public string LoadingString
        {
            get
            {
                return _LoadingString;
            }
            private set
            {
                _LoadingString = value;
                NotifyPropertyChanged("LoadingString");
            }
        }

        private string _LoadingTitle;
        public string LoadingTitle
        {
            get
            {
                return _LoadingTitle;
            }
            private set
            {
                _LoadingTitle = value;
                NotifyPropertyChanged("LoadingTitle");
            }
        }

        private int _percentLoaded;
        public int PercentLoaded
        {
            get
            {
                return _percentLoaded;
            }
            private set
            {
                _percentLoaded = value;
                NotifyPropertyChanged("PercentLoaded");
            }
        }

        private bool _isLoadingVisible;
        public bool IsLoadingVisible
        {
            get { return _isLoadingVisible; }
            private set
            {
                if (_isLoadingVisible == value)
                    return;
                _isLoadingVisible = value;
                NotifyPropertyChanged("IsLoadingVisible");
            }
        }

        public LevelViewModel(World world)
        {
            // Subscribe before loading the first level, so a CurrentLevel change raised during
            // that load is not lost.
            wehWorldPropChanged = WeakPropChangedEventHandler.Register(world, this, (me, s, args) => me.CurrentWorld_PropertyChanged(s, args));
            OnLoadNewLevel(world.CurrentLevel);
        }

        private WeakEventHandler wehWorldPropChanged;
        private void CurrentWorld_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the "CurrentLevel" property matters here; the sender is cast to World to read
            // the new level.
            if (e.PropertyName.Equals("CurrentLevel"))
                OnLoadNewLevel(((World)sender).CurrentLevel);
        }

        public void DoneWithLevel()
        {
        }

        public void OnLoadNewLevel(Level level)
        {
            DoneWithLevel();
            // Under serialization unit tests CurrentLevel is forced to null. The early return
            // below then skips Load and the game loop entirely.
            if (UnitTests.RunningSerialization)
            {  // This is just here to stop this from calling Level.Load() when running serialization unit tests.
                CurrentLevel = null;
            }
            else
                CurrentLevel = level;
            if (CurrentLevel == null)
                return; // New game.
            // Past the return above, CurrentLevel and level are the same non-null object.
            if (CurrentLevel != null)
            {
                PercentLoaded = CurrentLevel.PercentLoaded;
                LoadingString = CurrentLevel.LoadingDescription;
            }
            else
            {
                PercentLoaded = 0;
                LoadingString = "Loading...";
            }
            IsLoadingVisible = true;
            if (CurrentLevel != null)
            {
                // Load runs on the calling thread, so the overlay stays visible and the strings
                // set before it stay current until it returns.
                CurrentLevel.Load();
            }
            LoadingString = "Saving level";
            PercentLoaded = 0;
            LoadingString = "Saving world";
            PercentLoaded = 100;
            LoadingString = "Rendering Level";
            // No new game loop starts for a world that is already over. Otherwise
            // BeginLevelGameLoop starts one in PlayerBeginInvoke mode, and any error it reports
            // goes through LogErrors.
            if (!level.World.GameOver) // When coming back from the Windows Phone job search, this was running again. It shouldn't.
                level.World.BeginLevelGameLoop(World.GameLoopType.PlayerBeginInvoke).LogErrors();
            if (level != null)
                LoadingTitle = level.ID.ToString();
            else
                LoadingTitle = "";
            // IsLoadingVisible only raises a notification when its value actually changes, so the
            // true-then-false sequence in this method raises exactly two.
            IsLoadingVisible = false;
        }

        private Level _currentLevel;
        public Level CurrentLevel
        {
            get
            {
                return _currentLevel;
            }
            set
            {
                // Setting the same level again raises no notification.
                if (_currentLevel == value)
                    return;
                _currentLevel = value;
                NotifyPropertyChanged("CurrentLevel");
            }
        }
    }
}
