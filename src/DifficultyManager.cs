using UnityEngine;

/// <summary>
/// Holds the difficulty settings that the SceneManager, TimerMenuSystem and WeatherManager read,
/// rolls the storm chances during play and hands out the medals when their times are reached.
/// </summary>
public class DifficultyManager : MonoBehaviour
{
    // Set by TimerMenuSystem.StartTimer / StopTimer.
    public bool gameTimerIsOn = false;
    public bool spawnDebrisOn = false;
    // Set by the WeatherManager for the calm after a storm.
    public bool stormPause = false;

    // Lightning and snow balls (read by the SceneManager and the WeatherManager).
    public float playerElectrocutionLifeTime = 2f;
    public float playerSlowSpeed = 0.4f;
    public float playerFreezeLifeTime = 3f;
    public float lightningStrikeInterval = 3f;
    public float lightningBallLifeTime = 2f;
    public float snowBallInterval = 2f;
    // One chance in N per interval: a roll of Random.Range(0, N) hits on 0.
    public int killerLightningChance = 2;
    public int killerSnowBallChance = 2;

    // Storm roll: every stormRollInterval seconds of play, one chance in stormChance of a storm.
    public float stormRollInterval = 10f;
    public int stormChance = 3;
    float stormRollTimer = 0f;

    GameObject sceneManagerObj;
    SceneManager sceneManagerClass;
    GameObject timerObj;
    TimerMenuSystem timerMenuSystemClass;
    GameObject weatherManagerObj;
    WeatherManager weatherManagerClass;

    void Start()
    {
        sceneManagerObj = GameObject.FindGameObjectWithTag("SceneManager");
        sceneManagerClass = sceneManagerObj.GetComponent<SceneManager>();
        timerObj = GameObject.FindGameObjectWithTag("Timer");
        timerMenuSystemClass = timerObj.GetComponent<TimerMenuSystem>();
        weatherManagerObj = GameObject.FindGameObjectWithTag("WeatherManager");
        weatherManagerClass = weatherManagerObj.GetComponent<WeatherManager>();
    }

    // Called by the SceneManager when a round is set up.
    public void DifficultyManagerSetup()
    {
        stormRollTimer = 0f;
    }

    void Update()
    {
        if (!gameTimerIsOn)
            return;

        // Storm roll, held off during the WeatherManager's storm pause.
        if (!stormPause)
        {
            stormRollTimer += Time.deltaTime;
            if (stormRollTimer >= stormRollInterval)
            {
                weatherManagerClass.StormChanceCalcInGame(stormChance);
                stormRollTimer = 0f;
            }
        }

        // Medals: each Earned call sets its flag at once, so it runs only once.
        float playTime = timerMenuSystemClass.playTime;
        if (sceneManagerClass.bronzeRewardEarned == 0 && playTime >= sceneManagerClass.bronzeRewardTime)
            sceneManagerClass.BronzeEarned();
        if (sceneManagerClass.silverRewardEarned == 0 && playTime >= sceneManagerClass.silverRewardTime)
            sceneManagerClass.SilverEarned();
        if (sceneManagerClass.goldRewardEarned == 0 && playTime >= sceneManagerClass.goldRewardTime)
            sceneManagerClass.GoldEarned();
        if (sceneManagerClass.platinumRewardEarned == 0 && playTime >= sceneManagerClass.platinumRewardTime)
            sceneManagerClass.PlatinumEarned();
    }
}
