using UnityEngine;

/// <summary>
/// Google Play Games: achievements, the best-time leaderboard and the account reset.
/// </summary>
public class PlayServiceBehavior : MonoBehaviour
{
    public string playerId = "Player";
    PlayGamesService playGamesService;

    GameObject sceneManagerObj;
    SceneManager sceneManagerClass;

    void Awake()
    {
        playGamesService = new PlayGamesService();
    }

    void Start()
    {
        sceneManagerObj = GameObject.FindGameObjectWithTag("SceneManager");
        sceneManagerClass = sceneManagerObj.GetComponent<SceneManager>();
    }

    public void UnlockMyAchievement(string id)
    {
        playGamesService.UnlockAchievement(id);
    }

    // The leaderboard keeps milliseconds. The rank it answers is typed out by the SceneManager.
    public void ReportScoreToLeaderboard(float bestTime)
    {
        long score = (long)System.Math.Round(bestTime * 1000.0);
        GPScore gpScore = playGamesService.SubmitScore(playerId, score);
        if (gpScore != null)
            sceneManagerClass.DisplayPlayerRankAndroid(gpScore);
    }

    public void ResetGameServiceAccount()
    {
        playGamesService.Reset();
    }
}
