/*
 * Fetches one category of scores from the remote service into an observable list, flagged as
 * fastest-times when that category is requested. The constructor starts the fetch without waiting,
 * so the list fills later while State goes from Loading to Complete, or to Error.
 */
namespace Dungeon
{
    using System;
    using Dungeon.Platform;
    using System.Threading.Tasks;

    public class RemoteScoreList : ScoreList
    {
        private readonly RestService.ScoresType type;
        private int ProgressID;

        public RemoteScoreList(RestService.ScoresType type)
            : base(type == RestService.ScoresType.Fastest)
        {
            this.type = type;
            this.BeginGetScoresAsync();
        }

        private async Task BeginGetScoresAsync()
        {
            ProgressID = Platform.Progress.SetProgress("Retrieving Scores", Platform.Progress.ProgressType.ScoreRetrieval);
            State = ScoreClient.LoadState.Loading;
            try
            {
                var scores = await RestService.GetScoresAsync(type);
                foreach (Score s in scores)
                {
                    this.Add(s);
                }
            }
            catch (Exception)
            {
                State = ScoreClient.LoadState.Error;
                Platform.Progress.ClearProgress(ProgressID);
                return;
            }

            int i = 1;
            foreach (var score in this)
            {
                score.Position = i++;
            }
            State = ScoreClient.LoadState.Complete;
            Platform.Progress.ClearProgress(ProgressID);
        }
    }
}
