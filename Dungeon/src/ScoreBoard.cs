/*
 * Keeps the local high-score table as a lazily created singleton that is loaded from and saved to
 * platform storage, kept sorted best first and numbered by position. CalculateAndAddFinalScore
 * turns a player's end-of-game state into points, hands the score to the remote client and inserts
 * it locally, which saves the table. Save waits for the first load to finish, so the stored table
 * is not overwritten before its old scores have been merged in.
 */
namespace Dungeon
{
    using System;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using Dungeon.Platform;
    using System.Threading.Tasks;
    using Dungeon.Buffs;
    using System.Linq;
    using System.Runtime.CompilerServices;

    public class ScoreBoard : ObservableCollection<Score>, IScoreList, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public Score LastScore { get; set; }

        private void NotifyPropertyChanged(string prop)
        {
            if (this.PropertyChanged == null) return;

            this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private static ScoreBoard _Instance;
        public static ScoreBoard Instance
        {
            get
            {
                // The first access creates the board and starts loading into it; later accesses
                // return the same object even while that load is still running.
                if (ScoreBoard._Instance == null)
                {
                    ScoreBoard._Instance = new ScoreBoard();
                    ScoreBoard._Instance._LoadingTask = _Instance.LoadAsync();
                }
                return ScoreBoard._Instance;
            }
        }

        private Task _LoadingTask;

        public bool IsFastest
        {
            get { return false; }
        }

        private ScoreClient.LoadState _state;
        public ScoreClient.LoadState State
        {
            get { return _state; }
            set
            {
                if (_state == value) return;
                _state = value;
                NotifyPropertyChanged("State");
            }
        }

        private void BeginLoad()
        {
            State = ScoreClient.LoadState.Loading;
            LoadAsync().LogErrors();
        }

        private async Task LoadAsync()
        {
            ScoreBoard board;
            try
            {
                // The loaded board is a separate object; its scores are copied into the singleton
                // without saving, and positions are set once at the end. A failed load is logged
                // and treated as empty, and State becomes Complete either way.
                board = await Platform.Platform.LoadObjectAsync<ScoreBoard>("ScoreBoard1_82");
            }
            catch (Exception ex)
            {
                Util.LogError("Failed to Load ScoreBoard", ex.ToString());
                board = new ScoreBoard();
            }
            if (board != null)
            {
                foreach (var score in board)
                {
                    ScoreBoard._Instance.AddScoreInternal(score, false);
                }
                UpdatePositions();
            }
            State = ScoreClient.LoadState.Complete;
        }

        /// <summary>
        /// Insertion keeps the list ordered: the score goes before the first entry it ranks above,
        /// or at the end, so ties on points and date land after the existing entry. Positions are
        /// renumbered after an insert, but after an append only when saving, which is why the load
        /// path renumbers on its own.
        /// </summary>
        private void AddScoreInternal(Score score, bool fSave)
        {
            for (int i = 0; i < Count; i++)
            {
                var x = score as IComparable<Score>;
                if (x.CompareTo(this[i]) < 0)
                {
                    Insert(i, score);
                    this.UpdatePositions();
                    if (fSave)
                    {
                        this.Save().LogErrors();
                    }
                    return;
                }
            }
            this.Add(score);
            if (fSave)
            {
                this.UpdatePositions();
                this.Save().LogErrors();
            }
        }

        private void UpdatePositions()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Position = i + 1;
            }
        }

        public async static Task AddScoreAsync(Score score, bool tamper)
        {
            // Scores named unittest in any letter case, and games quit without leaving level 1,
            // are not uploaded; upload errors are logged, and the progress indicator is cleared in
            // both cases.
            if (score.Name.ToLower().Equals("unittest") || (score.MaxLevel == 1 && score.Reason == GameEndReason.Quit)) return;
            int pid = Progress.SetProgress("Uploading score");
            try
            {
                await ScoreClient.AddScoreAsync(score, tamper);
            }
            catch (Exception ex)
            {
                Util.LogError("AddScoreException", ex.ToString());

            }
            Progress.ClearProgress(pid);
        }

        public async Task Save()
        {
            if (_LoadingTask != null)
            {
                await _LoadingTask;
                _LoadingTask = null;
            }

            await Platform.Platform.SaveObjectAsync("ScoreBoard1_82", Instance);
        }

        public static void CalculateAndAddFinalScore(Player player, bool tamper)
        {
            Util.Assert(player != null, "Null player in CalculateAndAddFinalScore");
            if (player == null)
            {
                return;
            }
            var score = player.Score;
            score.Name = Platform.Platform.Instance.GetName().Name;
            score.Turns = player.Level.World.Turn;
            score.KillCount = player.KillLog.Totalkills;
            score.Achievements1 = GlobalSettings.CompletedAchievements;
            score.Achievements2 = GlobalSettings.CompletedAchievements2;

            var buffs = player.Buffs.ActiveBuffs().Where(a => !a.Hidden && !String.IsNullOrWhiteSpace(a.Description)).Select(a => a.Description).ToArray();
            if (buffs.Length != 0)
            {
                score.PlayerStatus = String.Format(" while {0}.", Util.ListToString(buffs));
            }
            else
            {
                score.PlayerStatus = ".";
            }

            var gold = 0;
            foreach (var f in player.Items.FlatList)
            {
                if (f is Dungeon.Items.Gold) gold += f.Count;
            }

            if (player.IsAlive)
            {
                score.Points += gold;
            }
            else
            {
                // A dead player's gold counts as gold * 90 / 100 with integer division, e.g. 450
                // gold gives 405 points.
                score.Points += gold * 90 / 100;
            }

            // Depth bonus: 50 points per level past the first, plus 1000 per level past 20, e.g.
            // MaxLevel 22 adds 1050 + 2000.
            score.Points += 50 * (score.MaxLevel - 1);
            if (score.MaxLevel > 20)
            {
                score.Points += 1000 * (score.MaxLevel - 20);
            }

            // Doubling comes after all bonuses, so escaping doubles the gold and depth points as
            // well; conduct achievements are granted only on escape.
            if (score.Reason == GameEndReason.Escape)
            {
                score.Points *= 2;
                if (player.NoBookworm) Achievements.NoBookworm.Complete();
                if (player.Illiterate) Achievements.Illiterate.Complete();
                if (player.NoPointing) Achievements.NoPointing.Complete();
                if (player.Thirsty) Achievements.Thirsty.Complete();
                if (player.NotSoFast) Achievements.NotSoFast.Complete();
            }

            // A null name stops here, after achievements have been granted but before the score
            // gets a version, date, upload or local entry.
            if (score.Name == null)
            {
                return;
            }
            score.Version = Constants.Version;
            score.Date = DateTime.UtcNow;    

            // LastScore is set before insertion, and the local add saves the table.
            ScoreBoard.Instance.LastScore = score;
            ScoreBoard.AddScoreAsync(score, tamper);

            ScoreBoard.Instance.AddScoreInternal(score, true);
        }

    }
}
