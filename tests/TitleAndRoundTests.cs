// Jobs J1-J11 of DESIGN.md through the host's commands, then the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using SS = SceneManager.SceneSequence;

/// <summary>
/// Each test drives the game through Run command strings such as "click", "touch", "wait" and
/// "event", then asserts on the text report that "show" returns, on the log, on ES2 saved keys and
/// on fields of sm and the managers found by name.
/// </summary>
public class TitleAndRoundTests : GameTest
{
    const int RainSeed = 4, SnowSeed = 5; // Random seeds whose first storm is rain / snow
    /// <summary>
    /// Unity's random generator is seeded with 1 in the constructor, and xUnit builds a new
    /// instance for every test, so each test starts from the same random rolls and its timings and
    /// weather repeat.
    /// </summary>
    public TitleAndRoundTests() { UnityEngine.Random.InitState(1); }
    /// <summary>
    /// These properties look the object up on every access instead of caching a reference.
    /// </summary>
    DifficultyManager dm { get { return Find<DifficultyManager>("DifficultyManager"); } }
    WeatherManager wm { get { return Find<WeatherManager>("WeatherManager"); } }
    TimerMenuSystem timer { get { return Find<TimerMenuSystem>("Timer"); } }
    /// <summary>
    /// Found by tag on each access, so it becomes null once the player is gone; J5 asserts exactly
    /// that after a fall, and Steer tests it to stop early.
    /// </summary>
    static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    /// <summary>
    /// Names must match exactly, so spawned copies are asked for with their "(Clone)" suffix; no
    /// match gives an empty array rather than null.
    /// </summary>
    static GameObject[] Named(string name) { return EngineHost.SceneObjects.Where(o => o.name == name).ToArray(); }
    /// <summary>
    /// Reads the alpha of the object's UI Image; an object without an Image makes GetComponent
    /// return null and the color read throw.
    /// </summary>
    static float Alpha(GameObject o) { return o.GetComponent<UnityEngine.UI.Image>().color.a; }

    /// <summary>Holds the player about x by touching the side toward it, in 0.1 s steps.</summary>
    void Steer(float seconds, float x = -121.4f)
    {
        // Each pass issues one touch and waits 0.1 s, so seconds = 1 gives about ten steps and
        // seconds = 0 gives none. With the player at x = -120, which is greater than -121.4, it
        // touches left; at -123 it touches right.
        for (float t = 0; t < seconds && Player; t += 0.1f)
            Run(Player.transform.position.x > x ? "touch left" : "touch right", "wait 0.1");
    }

    /// <summary>Runs frames until the condition holds (at most a minute).</summary>
    void Until(Func<bool> done)
    {
        // Each pass advances one frame, up to 3600 frames, and the assert after the loop fails the
        // test when the condition never came true, so the test cannot hang.
        for (int i = 0; i < 3600 && !done(); i++) host.Wait(Host.FrameLength);
        Assert.True(done());
    }

    /// <summary>A round from Play to the end buttons: the player runs off the left end.</summary>
    void Die(float steer = 0, string button = "play")
    {
        // The 3 s wait lets the start sequence from J3 finish before input: GamePlay at 0.3 s,
        // then the zoom to 10.00 by about 2.6 s.
        Run("click " + button, "wait 3");
        Steer(steer);
        // Left is held with no more steering until the round reaches StartOver, which drives the
        // player off the left end of the beam.
        Run("touch left");
        Until(() => sm.sceneSequence == SS.StartOver);
        // Releasing here means the next round or click starts with no touch held.
        Run("release");
    }

    /// <summary>Storms rolled at once during play, every strike certain; medals out of reach.</summary>
    void StormRound(int seed, float x = -121.4f)
    {
        // With a roll interval of 1 s and a chance of 1, a storm is rolled every second of play.
        // Setting both killer chances to 1 makes any hit fatal.
        dm.stormRollInterval = 1; dm.stormChance = 1; dm.lightningStrikeInterval = 0.5f;
        dm.killerLightningChance = 1; dm.killerSnowBallChance = 1;
        // Medal times of 1000 s keep medal scenes and displays out of the round.
        sm.bronzeRewardTime = sm.silverRewardTime = sm.goldRewardTime = sm.platinumRewardTime = 1000;
        // Reseeding after the fields are set makes the first storm follow RainSeed or SnowSeed.
        UnityEngine.Random.InitState(seed);
        Run("click play", "wait 3");
        // Steers about x in 0.1 s steps until a lightning ball or snowball exists, for at most 60
        // steps, about 6 s. It asserts nothing, so callers check for the ball themselves.
        for (int i = 0; i < 60 && Named("LightningBall(Clone)").Length + Named("SnowBall(Clone)").Length == 0; i++) Steer(0.1f, x);
    }

    [Fact]
    public void J1_TitleScreenOnStart()
    {
        ES2.Save(4, "NumOfPlays?encrypt=true"); ES2.Save(12.5f, "BestTime?encrypt=true"); ES2.Save(1, "BronzeReward?encrypt=true");
        // The timeout is set to the system value first, so the later NeverSleep assert proves that
        // Start changed it.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Start();
        string s = Run("show");
        // Title items start at alpha 0.01 and fade in; after 2.3 s the title reaches 0.6 and the
        // buttons 0.70.
        Assert.Contains("text TitleText \"Title\" alpha 0.01", s);
        Assert.Contains("image PlayButton alpha 0.01", s);
        Assert.Contains("cameras: TitleCameraAndPath, TitleScreenCamera, TitleCameraPath playing", s);
        Assert.Contains("model BronzeRewardDisplay(Clone) in TitleScreenCamera", s);
        Assert.Contains("sky hour 8.00, Clear, clouds Scattered, time running", s);
        Assert.Contains("ad banner hidden", s);
        Assert.Contains("plays 4, best time 00:12:50, medals bronze\n", s);
        Assert.False(sm.canvasGamePlay.activeSelf || sm.CanvasAndroidBackButtonObj.activeSelf);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Contains("Immersive mode enabled", log.ToString());
        Transform medal = Named("BronzeRewardDisplay(Clone)")[0].transform;
        Run("wait 0.3");
        Assert.InRange(medal.localRotation.eulerAngles.y, 200, 350); // turning from 180
        s = Run("wait 2", "show");
        Assert.Contains("text TitleText \"Title\" alpha 0.6", s);
        Assert.Contains("image PlayButton alpha 0.70", s);
        Assert.Contains("image RemoveAdsButtonAndroid alpha 0.70", s);
        // The sky hour has left 8.00 after 2.3 s, which shows that the time of day is running on
        // the title.
        Assert.DoesNotContain("sky hour 8.00", s);
    }

    [Fact]
    public void J2_TitleSceneEvents()
    {
        // A spray event starts both sprays and SplashSound at volume 0.1, which rises to 1.0
        // within a second. It also spawns the birds and the explosion scene once each.
        string s = Run("event spray", "wait 0.1", "show");
        Assert.True(sm.SprayLeft.isPlaying && sm.SprayRight.isPlaying);
        Assert.Contains("sound SplashSound volume 0.1", s);
        GameObject birds = Named("Birds1(Clone)").Single();
        Assert.Single(Named("Birds2(Clone)")); Assert.Single(Named("ExplosionScene(Clone)"));
        s = Run("wait 1", "show");
        Assert.Contains("sound SplashSound volume 1.0", s);
        Assert.Contains("sound ThemeMusic volume 0.80", s);
        // This is 4.3 s after the event, by which time both sprays have stopped while the splash
        // sound is still at full volume.
        Run("wait 3.2");
        Assert.False(sm.SprayLeft.isPlaying || sm.SprayRight.isPlaying);
        Assert.Contains("sound SplashSound volume 1.0", Run("show")); // waits 0.5 s, then fades out
        Assert.DoesNotContain("SplashSound", Run("wait 1.5", "show"));
        // An explosion event adds burn marks, and the next spray clears them and spawns a new
        // Birds1 in place of the old one.
        Assert.Contains("model BurnMarkDecals", Run("event explosion", "wait 0.1", "show"));
        Assert.DoesNotContain("BurnMarkDecals", Run("event spray", "wait 0.1", "show"));
        Assert.NotSame(birds, Named("Birds1(Clone)").Single());
        // Triggering ThemeMusicTrigger with the title camera removes the birds and the explosion
        // scene and fades ThemeMusic from 0.80 to nothing within about 1.2 s.
        Run("trigger ThemeMusicTrigger TitleScreenCamera", "wait 0.2");
        Assert.Empty(Named("Birds1(Clone)").Concat(Named("Birds2(Clone)")).Concat(Named("ExplosionScene(Clone)")));
        Assert.Matches("sound ThemeMusic volume 0\\.[4-7]", Run("show"));
        Assert.DoesNotContain("ThemeMusic", Run("wait 1", "show"));
    }

    [Fact]
    public void J3_StartRound()
    {
        // Clicking Play 0.5 s into a spray must silence every sound and stop the title camera path
        // at once.
        string s = Run("event spray", "wait 0.5", "click play", "show");
        Assert.Contains("scene GameplayStart", s);
        Assert.Contains("ad banner hidden", s);
        Assert.DoesNotContain("sound ", s);
        Assert.DoesNotContain("TitleCameraPath playing", s);
        s = Run("wait 0.3", "show");
        Assert.Contains("scene GamePlay, zoom 7.00", s);
        Assert.Contains("cameras: GameplayCamera\n", s);
        Assert.True(sm.canvasGamePlay.activeSelf && !sm.canvasTitle.activeSelf);
        Assert.Single(Named("BalanceBeams(Clone)")); Assert.Single(Named("Player(Clone)")); Assert.Single(Named("Ragdoll(Clone)"));
        Assert.Empty(Named("Birds1(Clone)"));
        s = Run("wait 1", "show");
        Assert.Contains("one-shot Grunt2", s); Assert.Contains("one-shot Teeter", s);
        // The patterns accept either rounding of a fade that is just reaching its end value, 0.59
        // or 0.6 and 0.69 or 0.70.
        Assert.Matches("text TouchRight \"Touch Right\" alpha 0\\.(59|6)", s);
        Assert.Matches("image ThumbLeftSwipe alpha 0\\.(69|70)", s);
        Assert.Contains("zoom 7.00", s);
        // The gameplay zoom holds at 7.00 for the first 1.3 s and has reached 10.00 by 2.6 s.
        Assert.Contains("zoom 10.00", Run("wait 1.3", "show"));
    }

    [Fact]
    public void J4_BalanceAndTimer()
    {
        Run("click play", "wait 3");
        Assert.DoesNotContain("text Timer", Run("show"));
        // side is -1 when the player is right of the middle (-121.4), so (new x - old x) * side is
        // positive for movement toward the middle. For example, from -120 a move to -122 gives
        // (-2)(-1) = 2, which lies inside 1.5 to 3.5.
        float x = Player.transform.position.x, side = x > -121.4f ? -1 : 1; // toward the middle
        string s = Run(side < 0 ? "touch left" : "touch right", "wait 0.5", "show");
        Assert.InRange((Player.transform.position.x - x) * side, 1.5f, 3.5f);
        // The timer appears only once input starts; after 0.5 s it reads 00:00:4x or 00:00:5x.
        Assert.Matches("text Timer \"00:00:[45]\\d\" alpha 0\\.[2-4]", s);
        Assert.Matches("text TouchLeft \"Touch Left\" alpha 0\\.[1-3]", s);
        Steer(1);
        Assert.DoesNotContain("TouchLeft", Run("show"));
        // off is the distance from the middle while steered. After release the player must drift
        // more than 0.2 further within 0.5 s, which shows the balance is unstable without input.
        float off = Math.Abs(Player.transform.position.x + 121.4f);
        Run("release", "wait 0.5");
        Assert.True(Math.Abs(Player.transform.position.x + 121.4f) > off + 0.2f);
        Until(() => sm.sceneSequence == SS.StartOver);
        // best comes from the first round. The replay steers to 0.3 s short of it, with no banner
        // and a white timer (r 255), then 1.5 s more passes it and the timer turns blue.
        float best = sm.bestTime;
        Run("wait 3", "click replay", "wait 3");
        Steer(best - 0.3f);
        Assert.DoesNotContain("BestTimeBanner", Run("show"));
        TMPro.TextMeshProUGUI text = timer.GetComponent<TMPro.TextMeshProUGUI>();
        Assert.Equal(255, text.faceColor.r);
        Steer(1.5f);
        Color32 c = text.faceColor;
        Assert.True(c.r < 110 && c.b == 255, "timer blue");
        Assert.Matches("text BestTimeBanner \"New Best Time!\" alpha 0\\.[1-4]", Run("show"));
        // The banner is still up 3.4 s later and gone after another 1.5 s.
        Steer(3.4f);
        Assert.Contains("BestTimeBanner", Run("show"));
        Steer(1.5f);
        Assert.DoesNotContain("BestTimeBanner", Run("show"));
    }

    [Fact]
    public void J5_FallEndsRound()
    {
        Run("click play", "wait 3");
        Animator animator = Find<Animator>("AnimationController");
        Steer(1);
        Run("touch left");
        // DeathFalling lasts only briefly: 0.02 s later the sequence reads GamePlay again and the
        // ad banner is shown.
        Until(() => sm.sceneSequence == SS.DeathFalling);
        GameObject beams = Named("BalanceBeams(Clone)")[0], camera = GameObject.FindGameObjectWithTag("MainCamera");
        Assert.Contains("ad banner hidden", Run("show"));
        Run("wait 0.02");
        Assert.Equal(SS.GamePlay, sm.sceneSequence);
        Assert.Contains("ad banner shown", Run("show"));
        // The camera is reparented under AnimationController for the fall.
        Assert.Equal("AnimationController", camera.transform.parent.name);
        // Every beam rigidbody becomes non-kinematic and all hinge joints are removed, so the
        // beams drop freely.
        Assert.All(beams.GetComponentsInChildren<Rigidbody>(), b => Assert.False(b.isKinematic));
        Assert.Empty(beams.GetComponentsInChildren<HingeJoint>());
        Run("wait 0.5");
        Assert.InRange(camera.transform.eulerAngles.x, 2, 4);
        Until(() => sm.sceneSequence == SS.StartOver);
        Assert.True(animator.GetBool("dead"));
        GameObject ragdoll = Named("Ragdoll(Clone)")[0];
        Assert.True(ragdoll.activeSelf);
        // The ragdoll must be falling faster than 5 units per second downward.
        Assert.True(ragdoll.GetComponentInChildren<Rigidbody>().velocity.y < -5);
        Assert.False(GameObject.FindGameObjectWithTag("RagdollHat").GetComponent<Renderer>().enabled);
        Assert.Null(Player);
        string s = Run("show");
        Assert.Matches("one-shot Grunt\\d", s);
        Assert.Contains("model Hat(Clone)", s); Assert.Contains("model Hammer(Clone)", s);
        // The same TimeToString arguments as the game's display are used, so the strings compare
        // exactly.
        string time = vp_TimeUtility.TimeToString(sm.bestTime, false, true, true, false, true, false, ':');
        Assert.Contains("text BestTime \"Best Time " + time + "\"", s);
        Assert.Contains("plays 1, best time " + time, s);
        // The score is submitted in milliseconds: a best of 4.321 s is sent as 4321.
        Assert.Contains("score " + Math.Round(sm.bestTime * 1000) + " submitted", log.ToString());
        Assert.Equal(1, ES2.Load<int>("NumOfPlays?encrypt=true"));
        Assert.Equal(sm.bestTime, ES2.Load<float>("BestTime?encrypt=true"));
        s = Run("wait 2", "show");
        Assert.Contains("image CutScenePanelTop alpha 1.00 fill 0.25", s);
        Assert.Contains("image HomeButton alpha 0.70", s);
        Assert.Matches("image FacebookButtonAndroid alpha 0\\.(69|70)", s);
        Assert.Contains("text Timer \"" + time + "\"", s);
        // The leaderboard button alpha changes over 0.5 s and stays within 0.25 to 1, which is the
        // pulse that follows a new best.
        GameObject board = sm.leaderboardButtonAndroidObj;
        float a = Alpha(board);
        Run("wait 0.5");
        Assert.NotEqual(a, Alpha(board)); // pulses after a new best
        Assert.InRange(Alpha(board), 0.25f, 1);
    }

    [Fact]
    public void J6_HomeAndReplay()
    {
        Die();
        Run("wait 2");
        GameObject hat = Named("Hat(Clone)")[0];
        string s = Run("click home", "wait 0.1", "show");
        Assert.Contains("scene TitleScreen", s);
        Assert.Contains("ad banner shown", s);
        Assert.Contains("TitleCameraPath playing", s);
        Assert.Matches("text TitleText \"Title\" alpha 0\\.0", s);
        Assert.Matches("image RemoveAdsButtonAndroid alpha 0\\.0", s);
        Assert.DoesNotContain("PlayerRank", s);
        Assert.Single(Named("Birds1(Clone)"));
        // Returning home sets weather pattern 1.
        Assert.Equal(1, wm.weatherManagerPattern);
        Assert.Contains("text TitleText \"Title\" alpha 0.6", Run("wait 2", "show"));
        Run("click play", "wait 3", "touch left");
        Until(() => sm.sceneSequence == SS.StartOver);
        s = Run("release", "wait 2", "click replay", "wait 0.5", "show");
        Assert.Contains("scene GamePlay", s);
        Assert.Contains("text TouchLeft", s);
        Assert.Contains("ad banner hidden", s);
        Assert.DoesNotContain("HomeButton", s);
        Assert.False(hat);
        Assert.Single(Named("BalanceBeams(Clone)")); Assert.Single(Named("Ragdoll(Clone)"));
        // Replay resets the leaderboard button to alpha 0.
        Assert.Equal(0, Alpha(sm.leaderboardButtonAndroidObj));
    }

    [Fact]
    public void J7_Medals()
    {
        // Bronze at 1 s and silver at 2 s: Steer(1.2) passes bronze and one more second passes
        // silver.
        sm.bronzeRewardTime = 1; sm.silverRewardTime = 2;
        Run("click play", "wait 3");
        Steer(1.2f);
        string s = Run("show");
        Assert.Contains("text RewardText \"Medal Earned!\"", s);
        Assert.Contains("model BronzeMedalNoRibbon in GameplayCamera", s);
        Assert.Contains("achievement unlocked achievement_bronze_medal", log.ToString());
        Assert.Equal(1, sm.bronzeRewardEarned);
        Steer(1);
        Assert.Contains("model SilverMedalNoRibbon in GameplayCamera", Run("show"));
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("achievement_bronze_medal")); // once
        Run("touch left");
        Until(() => sm.sceneSequence == SS.StartOver);
        s = Run("release", "wait 2.1", "show");
        Assert.Contains("particles Fireworks", s);
        Assert.Contains("RewardsCameraPath playing", s);
        // The rewards scene fixes the sky at hour 4.50 with time stopped.
        Assert.Contains("sky hour 4.50, Clear, clouds Few, time stopped", s);
        Assert.Contains("model SilverReward(Clone) in RewardsCamera", s);
        // Only the highest medal earned is shown in the rewards scene.
        Assert.DoesNotContain("BronzeReward(Clone)", s);
        Assert.DoesNotContain("HomeButton", s);
        Transform medal = Named("SilverReward(Clone)")[0].transform;
        Quaternion r = medal.localRotation;
        s = Run("wait 2.5", "show");
        Assert.Contains("image HomeButton", s); Assert.Contains("image ReplayButton", s);
        Assert.NotEqual(r.eulerAngles.y, medal.localRotation.eulerAngles.y); // sways
        s = Run("click home", "wait 0.1", "show");
        // The title then shows a display for each medal earned, bronze and silver, and none for
        // gold.
        Assert.Contains("model BronzeRewardDisplay(Clone) in TitleScreenCamera", s);
        Assert.Contains("model SilverRewardDisplay(Clone) in TitleScreenCamera", s);
        Assert.DoesNotContain("GoldRewardDisplay", s);
    }

    [Theory]
    [InlineData(RainSeed, "RainParticles", "LightningBall(Clone)")]
    [InlineData(SnowSeed, "SnowParticles", "SnowBall(Clone)")]
    public void J8_Weather(int seed, string particles, string ball)
    {
        // The lens flare is present before the storm and returns 0.1 s after it clears.
        string s = Run("show");
        Assert.Contains("lens flare", s);
        StormRound(seed);
        s = Run("show");
        Assert.Contains(", Storm, clouds Overcast", s);
        Assert.DoesNotContain("lens flare", s);
        Assert.Contains("particles " + particles, s);
        Assert.Contains("sound WindSound", s);
        Assert.NotEmpty(Named(ball));
        Assert.Contains("zoom 12.00", s);
        if (seed == RainSeed)
        {
            Assert.Contains("sound RainSound", s);
            Assert.Contains("one-shot Thunder", s);
        }
        else Assert.Contains("model BeamSnow color alpha", s);
        Assert.Contains("one-shot LightningStrike", s);
        // Weather pattern 4 is the storm in these tests, so this steers for up to 400 steps, about
        // 40 s, until it ends.
        for (int i = 0; i < 400 && wm.weatherManagerPattern == 4; i++) Steer(0.1f);
        s = Run("show");
        Assert.Contains(", Clear, clouds Few", s);
        Assert.Contains("zoom 10.00", s);
        Assert.DoesNotContain("particles " + particles, s);
        Assert.DoesNotContain("BeamSnow", s);
        // A finished storm sets stormPause.
        Assert.True(dm.stormPause);
        Assert.Contains("lens flare", Run("wait 0.1", "show"));
    }

    [Fact]
    public void J9_Electrocution()
    {
        StormRound(RainSeed);
        Animator animator = Find<Animator>("AnimationController");
        // The trigger command hits the player with a lightning ball directly.
        string s = Run("trigger Player LightningBall", "wait 0.5", "show");
        Assert.True(animator.GetBool("electrocution"));
        Assert.Contains("zoom 5.00", s);
        Assert.Contains("ad banner shown", s);
        Assert.Contains("particles ElectrocutionParticles(Clone)", s);
        Assert.Same(GameObject.FindGameObjectWithTag("PlayerCameraTarget"), Named("ElectrocutionParticles(Clone)")[0].GetComponent<FollowTarget>().targetFollowObj);
        // The round stays in GamePlay 1.3 s after the strike and reaches StartOver by 1.6 s,
        // counting one play and removing the particles.
        Run("wait 1.3");
        Assert.Equal(SS.GamePlay, sm.sceneSequence);
        Run("wait 0.3");
        Assert.Equal(SS.StartOver, sm.sceneSequence);
        Assert.Equal(1, sm.numOfPlays);
        Assert.Empty(Named("ElectrocutionParticles(Clone)"));
    }

    [Fact]
    public void J10_Freeze()
    {
        StormRound(SnowSeed);
        // A snowball interval of 1000 keeps new snowballs from hitting during the check.
        dm.snowBallInterval = 1000;
        Animator animator = Find<Animator>("AnimationController");
        Run("trigger Player SnowBall", "wait 0.1");
        // A snowball hit slows the animator to 0.4 and zooms to 5.00; the player is still frozen
        // at 2.7 s, and by 3.0 s the speed is back to 1 and the zoom to 10.00.
        Assert.Equal(0.4f, animator.speed);
        Assert.Contains("zoom 5.00", Run("show"));
        Steer(2.7f);
        Assert.True(sm.playerIsFrozen);
        Steer(0.3f);
        Assert.Equal(1f, animator.speed);
        Assert.Contains("zoom 10.00", Run("show"));
    }

    [Fact]
    public void J11_Settings()
    {
        Die();
        string s = Run("wait 3", "click settings", "show");
        // Opening settings pauses the game with time scale 0.
        Assert.Contains("time scale 0.00", s);
        Assert.DoesNotContain("SettingsButton", s);
        s = Run("wait 3", "show");
        Assert.Contains("image SettingsPanel alpha 1.00 fill 1.00", s);
        Assert.Contains("image ControlsToggle alpha 0.70", s);
        Assert.Contains("text CreditsLabel \"Credits\" alpha 0.6", s);
        Assert.Contains("text ControlsPanel", Run("click controls", "show"));
        UnityEngine.UI.Toggle controls = sm.controlsToggleObj.GetComponentInChildren<UnityEngine.UI.Toggle>();
        // The controls toggle is forced on so the test can check that choosing Credits turns it
        // off, which shows the two panels are exclusive.
        controls.isOn = true;
        s = Run("click credits", "show");
        Assert.Contains("text CreditsPanel", s); Assert.DoesNotContain("ControlsPanel", s);
        Assert.False(controls.isOn);
        s = Run("click controls", "show");
        Assert.Contains("text ControlsPanel", s); Assert.DoesNotContain("CreditsPanel", s);
        // Mute toggles the audio pause, and a second click undoes it.
        Assert.Contains("audio paused", Run("click mute", "show"));
        Assert.DoesNotContain("audio paused", Run("click mute", "show"));
        s = Run("click close", "wait 0.1", "show");
        Assert.Contains("time scale 1.00", s);
        Assert.DoesNotContain("SettingsPanel", s);
        Assert.Contains("image SettingsButton", s);
    }

    // Rules and branches.

    [Theory]
    [InlineData(9, "10_plays")][InlineData(19, "20_plays")][InlineData(49, "50_plays")][InlineData(99, "100_plays")]
    [InlineData(999, "perseverance_medal")][InlineData(1000, null)][InlineData(5, null)]
    public void PlayCountAchievements(int plays, string achievement)
    {
        // The count is set before the round, and the round adds one: 9 becomes 10 and unlocks
        // achievement_10_plays, 999 becomes 1000 and unlocks perseverance_medal, while 1000 and 5
        // unlock nothing.
        sm.numOfPlays = plays;
        Die();
        string[] unlocked = log.ToString().Split('\n').Where(l => l.Contains("achievement unlocked")).ToArray();
        // The achievement id is the last word of each "achievement unlocked" log line.
        Assert.Equal(achievement == null ? new string[0] : new[] { "achievement_" + achievement }, unlocked.Select(l => l.Trim().Split(' ').Last()));
        Assert.Equal(plays + 1, ES2.Load<int>("NumOfPlays?encrypt=true"));
    }

    [Fact]
    public void BestTimeCappedAt600AndStoredBestReported()
    {
        sm.bronzeRewardTime = sm.silverRewardTime = sm.goldRewardTime = sm.platinumRewardTime = 1000;
        Run("click play", "wait 3");
        Steer(0.5f);
        // Forcing a play time of 700 s shows the saved best is capped at 600, which displays as
        // 10:00:00.
        timer.playTime = 700;
        Run("touch left");
        Until(() => sm.sceneSequence == SS.StartOver);
        Assert.Equal(600, ES2.Load<float>("BestTime?encrypt=true"));
        Assert.Contains("text BestTime \"Best Time 10:00:00\"", Run("show"));
        // A second, short round keeps bestTime at 600 and still submits the stored best, so "score
        // 600000 submitted" appears twice. Splitting on the phrase gives one more piece than the
        // number of occurrences.
        Die(0, "replay");
        Assert.Equal(600, sm.bestTime);
        Assert.Equal(2, log.ToString().Split("score 600000 submitted").Length - 1);
    }

    [Fact]
    public void LoadGameWithAndWithoutSavedKeys()
    {
        // With the test's saves, a numOfPlays of 7 set before the first frame is still 7 after it.
        GameScene scene = GameScene.Build(saves, false, false);
        scene.sceneManager.numOfPlays = 7;
        EngineHost.Frame(Host.FrameLength);
        Assert.Equal(7, scene.sceneManager.numOfPlays);
        Start();
        // A silver time of 0.5 s with one second of steering gives a saved round with bronze and
        // silver, which Start must load back along with the best time.
        sm.silverRewardTime = 0.5f;
        Die(1);
        float best = sm.bestTime;
        Start();
        Assert.Equal(best, sm.bestTime);
        Assert.Contains("plays 1, best time " + vp_TimeUtility.TimeToString(best, false, true, true, false, true, false, ':') + ", medals bronze silver\n", Run("show"));
    }

    [Fact]
    public void HigherMedalSetsLowerOnesRewardShowsHighest()
    {
        // Only gold is in reach, at 0.5 s. Earning it also sets the bronze and silver flags but
        // unlocks no silver achievement, and the rewards scene shows gold alone.
        sm.bronzeRewardTime = sm.silverRewardTime = sm.platinumRewardTime = 100;
        sm.goldRewardTime = 0.5f;
        Die(1);
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { sm.bronzeRewardEarned, sm.silverRewardEarned, sm.goldRewardEarned, sm.platinumRewardEarned });
        Assert.DoesNotContain("achievement_silver_medal", log.ToString());
        Assert.Contains("model GoldReward(Clone) in RewardsCamera", Run("wait 2.1", "show"));
        Assert.Empty(Named("SilverReward(Clone)").Concat(Named("BronzeReward(Clone)")));
    }

    [Theory]
    [InlineData(false, true)][InlineData(true, false)]
    public void StormRolledAfterIntervalUnlessPaused(bool pause, bool storm)
    {
        // With a 2 s roll interval there is no storm at 1.8 s; at 2.2 s a storm exists only when
        // stormPause is false.
        dm.stormRollInterval = 2; dm.stormChance = 1; dm.stormPause = pause;
        Run("click play", "wait 3");
        Steer(1.8f);
        Assert.NotEqual(4, wm.weatherManagerPattern);
        Steer(0.4f);
        Assert.Equal(storm, wm.weatherManagerPattern == 4);
    }

    [Fact]
    public void NoNewStormDuringAStorm()
    {
        StormRound(RainSeed); // rolled again every second
        Steer(2);
        // Rain at rate 300 shows the fade-in finished and was not restarted by the later rolls.
        Assert.Contains("particles RainParticles rate 300", Run("show")); // the fade-in was not restarted
    }

    [Theory]
    [InlineData(-119.5f, 0)][InlineData(-123.5f, 4)]
    public void LightningStrikesOnThePlayersSide(float x, int first)
    {
        dm.lightningBallLifeTime = 0.1f;
        StormRound(RainSeed, x);
        Steer(10, x);
        GameObject[] balls = Named("LightningBall(Clone)");
        Assert.True(balls.Length > 5);
        // Each ball is mapped to the spawn point at the same position by comparing position
        // strings, so tiny float differences round away; a ball with no match gives -1 and fails
        // the range check.
        int[] at = balls.Select(b => Array.FindIndex(wm.balanceBeamSpwnPosArray, t => t.position.ToString() == b.transform.position.ToString())).ToArray();
        // The player held at -119.5 gets strikes only at points 0 to 3, and at -123.5 only at
        // points 4 to 7.
        Assert.All(at, i => Assert.InRange(i, first, first + 3));
        Assert.Contains(first + 3, at); // the half's last position is reachable too
        Assert.True(at.Distinct().Count() > 2);
    }

    [Theory]
    [InlineData(0f, false)][InlineData(0.5f, true)]
    public void BestTimeBannerNeedsAnEarlierRound(float saved, bool banner)
    {
        // With no saved best the banner stays hidden even though the round beats zero; with 0.5 s
        // saved, 1.5 s of play beats it and shows the banner.
        if (saved > 0) { ES2.Save(saved, "BestTime?encrypt=true"); Start(); }
        Run("click play", "wait 3");
        Steer(1.5f);
        Assert.Equal(banner, timer.bestTimeDisplayObj.activeSelf);
    }

    [Theory]
    [InlineData(8, true)][InlineData(9, false)]
    public void ReplayShowsHintsDuringFirstTenPlays(int plays, bool hints)
    {
        // The round adds one to the count before Replay: a count of 9 still shows the touch hints,
        // while 10 does not.
        sm.numOfPlays = plays;
        Die();
        Assert.Equal(hints, Run("wait 2", "click replay", "wait 1", "show").Contains("text TouchLeft"));
    }

    [Fact]
    public void KeyboardControlsHideTouchHints()
    {
        Start(keyboard: true);
        Assert.Contains("You Have Keyboard Only Selected!", log.ToString());
        string s = Run("click play", "wait 3", "show");
        Assert.DoesNotContain("Touch", s); Assert.DoesNotContain("Thumb", s);
        float x = Player.transform.position.x;
        // Holding the horizontal axis at -1 starts the timer and moves the player more than 1 unit
        // left within 0.3 s.
        Assert.Contains("text Timer", Run("axis Horizontal -1", "wait 0.3", "show"));
        Assert.True(Player.transform.position.x < x - 1);
        Until(() => sm.sceneSequence == SS.StartOver);
        Assert.DoesNotContain("Touch", Run("axis Horizontal 0", "wait 2", "click replay", "wait 1", "show"));
    }

    [Fact]
    public void PlayTestOnlyStopsTheSceneFlow()
    {
        GameScene scene = GameScene.Build(saves, false, false);
        scene.sceneManager.playTestOnly = true;
        EngineHost.Frame(Host.FrameLength);
        // Play is pressed on the built scene directly, then 60 frames run; with playTestOnly the
        // sequence stays at GameplayStart, with no main camera and no player.
        scene.buttons["play"].press();
        for (int i = 0; i < 60; i++) EngineHost.Frame(Host.FrameLength);
        Assert.Equal(SS.GameplayStart, scene.sceneManager.sceneSequence);
        Assert.Null(GameObject.FindGameObjectWithTag("MainCamera"));
        Assert.Null(Player);
    }

    [Fact]
    public void TitleAudioOffKeepsSpraysAndMusicOff()
    {
        // With title audio off, a spray event plays no sound and starts no spray, but the birds
        // still spawn.
        sm.titleAudioOff = true;
        Assert.DoesNotContain("sound ", Run("event spray", "wait 0.5", "show"));
        Assert.False(sm.SprayLeft.isPlaying);
        Assert.Single(Named("Birds1(Clone)"));
    }
}
