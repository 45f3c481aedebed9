/*
 * Sends finished scores to the remote scores service and exposes one lazily created leaderboard
 * list per category for data binding. AddScoreAsync settles the score's SS value, then hands every
 * field to RestService and logs the score with the platform on a background task. Each list
 * property builds its RemoteScoreList on first read and re-raises that list's State changes as a
 * change of the matching ...State property. Reading a ...State property goes through its list
 * property, so it also creates the list.
 */
using System;
using System.Linq;
using Dungeon;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Dungeon
{
    public class ScoreClient : Model.BaseNotifyPropertyChanged
    {
        /// <summary>
        /// EnsureSS runs on the calling thread before the task starts, so SS is already set when
        /// the background send reads it; when tamper is true, SS is then replaced with
        /// Points.GetHashCode().
        /// </summary>
        public static Task AddScoreAsync(Score score, bool tamper)
        {
            score.EnsureSS();
            if (tamper) score.SS = score.Points.GetHashCode();
            return Task.Factory.StartNew(delegate ()
                {
                    // When World.IsTamperedThisSession is set, " [T]" is appended to the submitted
                    // name; concatenating "" with Reason turns a null Reason into an empty string
                    // instead of passing null.
                    RestService.SaveScoreAsync(score.Points, World.IsTamperedThisSession ? score.Name + " [T]" : score.Name,
                    score.Class, score.Date.ToString(), score.Level, score.MaxLevel,
                    "" + score.Reason, score.Version, score.PlatformId, score.Turns, score.KillCount, score.Achievements1,
                    score.KilledBy, score.Achievements2, score.MonsterDescription, score.PlayerStatus, score.SS);
                    // Platform logging runs after the save call returns, inside the same
                    // background task.
                    Platform.Platform.Instance.LogScore(score);
                });
        }

        public ScoreBoard YourScores { get { return ScoreBoard.Instance; } }

        /// <summary>
        /// Stays null until MainScores is first read; each list property below follows the same
        /// pattern.
        /// </summary>
        private RemoteScoreList _mainScores;
		public RemoteScoreList MainScores {
			get { 
				if (_mainScores == null) {
					_mainScores = new RemoteScoreList (RestService.ScoresType.All);
					// Only State changes are forwarded, renamed to MainState, so bindings on
					// MainState refresh; other property changes from the list are not relayed.
					_mainScores.PropertyChanged += delegate(object s, PropertyChangedEventArgs args) {
						if (args.PropertyName == "State")
							NotifyPropertyChanged ("MainState");
					};
				}
				return _mainScores;
			}
		}

		public LoadState MainState {
			get {
				// Creates the list through MainScores if it does not exist yet.
				return MainScores.State;
			}
		}

		private RemoteScoreList _fighterScores;
		public RemoteScoreList FighterScores {
			get {
				if (_fighterScores == null) {
					_fighterScores = new RemoteScoreList (RestService.ScoresType.Fighter);
					_fighterScores.PropertyChanged += delegate(object s, PropertyChangedEventArgs args) {
						if (args.PropertyName == "State")
							NotifyPropertyChanged ("FighterState");
					};
				}
				return _fighterScores;
			}
		}

		public LoadState FighterState {
			get {
				return FighterScores.State;
			}
		}

		private RemoteScoreList _mageScores;
		public RemoteScoreList MageScores {
			get {
				if (_mageScores == null) {
					_mageScores = new RemoteScoreList (RestService.ScoresType.Mage);
					_mageScores.PropertyChanged += delegate(object s, PropertyChangedEventArgs args) {
						if (args.PropertyName == "State")
							NotifyPropertyChanged ("MageState");
					};
				}
				return _mageScores;
			}
		}

		public LoadState MageState {
			get {
				return MageScores.State;
			}
		}

		private RemoteScoreList _knightScores;
		public RemoteScoreList KnightScores {
			get {
				if (_knightScores == null) {
                    // KnightScores requests the Paladin category; its State changes surface as
                    // KnightState.
                    _knightScores = new RemoteScoreList (RestService.ScoresType.Paladin);
					_knightScores.PropertyChanged += delegate(object s, PropertyChangedEventArgs args) {
						if (args.PropertyName == "State")
							NotifyPropertyChanged ("KnightState");
					};
				}
				return _knightScores;
			}
		}

		public LoadState KnightState {
			get {
				return KnightScores.State;
			}
		}

		private RemoteScoreList _priestScores;
		public RemoteScoreList PriestScores {
			get {
				if (_priestScores == null) {
					_priestScores = new RemoteScoreList (RestService.ScoresType.Priest);
					_priestScores.PropertyChanged += delegate(object s, PropertyChangedEventArgs args) {
						if (args.PropertyName == "State")
							NotifyPropertyChanged ("PriestState");
					};
				}
				return _priestScores;
			}
		}

		public LoadState PriestState {
			get {
				return PriestScores.State;
			}
		}

		private RemoteScoreList _rangerScores;
		public RemoteScoreList RangerScores {
			get {
				if (_rangerScores == null) {
					_rangerScores = new RemoteScoreList (RestService.ScoresType.Ranger);
					_rangerScores.PropertyChanged += delegate(object s, PropertyChangedEventArgs args) {
						if (args.PropertyName == "State")
							NotifyPropertyChanged ("RangerState");
					};
				}
				return _rangerScores;
			}
		}

		public LoadState RangerState {
			get {
				return RangerScores.State;
			}
		}

		private RemoteScoreList _recentScores;
		public RemoteScoreList RecentScores {
			get {
				if (_recentScores == null) {
					_recentScores = new RemoteScoreList (RestService.ScoresType.ScoresRecent);
					_recentScores.PropertyChanged += delegate(object s, PropertyChangedEventArgs args) {
						if (args.PropertyName == "State")
							NotifyPropertyChanged ("RecentState");
					};
				}
				return _recentScores;
			}
		}

		public LoadState RecentState {
			get {
				return RecentScores.State;
			}
		}

		private RemoteScoreList _fastestScores;
		public RemoteScoreList FastestScores {
			get {
				if (_fastestScores == null) {
					_fastestScores = new RemoteScoreList (RestService.ScoresType.Fastest);
					_fastestScores.PropertyChanged += delegate(object s, PropertyChangedEventArgs args) {
						if (args.PropertyName == "State")
							NotifyPropertyChanged ("FastestState");
					};
				}
				return _fastestScores;
			}
		}

		public LoadState FastestState {
			get {
				return FastestScores.State;
			}
		}

		#region Nested type: LoadState

		/// <summary>
		/// Load progress of a RemoteScoreList, read through the ...State properties; None is the
		/// first member and so the enum's default value.
		/// </summary>
		public enum LoadState
		{
			None,
			Loading,
			Complete,
			Error
		}

		#endregion
	
	}
}
