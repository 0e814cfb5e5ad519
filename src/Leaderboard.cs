/*
 * Keeps the first Awake's script as Leaderboard.instance, destroys the whole object of any later
 * copy, and opens the Play Games leaderboard UI for GPGSIds.leaderboard_top_players.
 */
using UnityEngine;
using GooglePlayGames;

public class Leaderboard : MonoBehaviour
{
    public static Leaderboard instance;

    void Awake()
    {
        if (instance == null)
            instance = this;

        else if (instance != this)
            Destroy(this.gameObject);
    }

    public void showLeaderboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_top_players);
    }
}
