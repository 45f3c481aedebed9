/*
 * Provides the observable score collection that remote lists build on, carrying a fixed flag for
 * fastest-times lists and a load State.
 */
namespace Dungeon
{
    using System.ComponentModel;
    using System.Collections.ObjectModel;

    public class ScoreList : ObservableCollection<Score>, IScoreList, INotifyPropertyChanged
    {
        private readonly bool _isFastest;
        public bool IsFastest
        {
            get { return _isFastest; }
        }

        public ScoreList(bool isFastest)
        {
           _isFastest = isFastest;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Nothing is raised when no handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string prop)
        {
            if (this.PropertyChanged == null) return;
            this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private ScoreClient.LoadState _state;
        public ScoreClient.LoadState State
        {
            get { return _state; }
            // Setting the same State again raises no PropertyChanged event, so listeners see only
            // real transitions.
            set
            {
                if (_state == value) return;
                _state = value;
                NotifyPropertyChanged("State");
            }
        }
    }
}
