// Stand-in for the Google Play Games plug-in: only the member that Leaderboard calls. No games service is reached
// and nothing is shown: it logs which leaderboard it would open.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void ShowLeaderboardUI(string leaderboardId) => UnityEngine.Debug.Log("leaderboard " + leaderboardId + " shown");
    }
}
