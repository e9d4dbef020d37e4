// Jobs J12..J22 of DESIGN.md, one test each, then the rules and branches they rest on.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OtherJobTests : GameTest
{
    /// <summary>
    /// One frame at 60 frames per second, the step Fall and the IK tests advance by, so the 900
    /// frames in Fall cover 15 s of game time.
    /// </summary>
    const float Frame = 1 / 60f;
    /// <summary>
    /// These are the saved keys J14 seeds and then expects back at 0; each is always used with the
    /// ?encrypt=true suffix appended.
    /// </summary>
    static readonly string[] Keys = { "NumOfPlays", "BestTime", "BronzeReward", "SilverReward", "GoldReward", "PlatinumReward", "PerseveranceReward", "RemoveAdsPurchased" };

    /// <summary>
    /// A fixed seed gives every test the same random draws, so frame and solve counts repeat from
    /// run to run.
    /// </summary>
    public OtherJobTests() { UnityEngine.Random.InitState(5); }

    /// <summary>From GamePlay: a short touch, then no input until the round has ended.</summary>
    void Fall()
    {
        Run("touch left", "wait 0.2", "release");
        // It steps one frame at a time for up to 900 frames and stops as soon as the scene reaches
        // StartOver; if the round has not ended within that bound, the assert below fails.
        for (int i = 0; i < 900 && sm.sceneSequence != SceneManager.SceneSequence.StartOver; i++) host.Wait(Frame);
        Assert.Equal(SceneManager.SceneSequence.StartOver, sm.sceneSequence);
    }

    /// <summary>
    /// Starts a round, waits 3 s before any input, then lets the player fall, which leaves the
    /// scene at StartOver for the tests that need a finished round.
    /// </summary>
    void PlayAndFall()
    {
        Run("click play", "wait 3");
        Fall();
    }

    /// <summary>
    /// Takes the quoted text of the Timer line from a show dump, so text Timer "abc" gives abc;
    /// with no such line, the unmatched group's Value is an empty string.
    /// </summary>
    static string Timer(string show) { return Regex.Match(show, "text Timer \"([^\"]*)\"").Groups[1].Value; }

    /// <summary>
    /// Counts matches over the whole log, and Multiline makes ^ and $ match at every line, which
    /// the per-line patterns in J19, J20 and the release-build test rely on.
    /// </summary>
    int Count(string pattern) { return Regex.Matches(log.ToString(), pattern, RegexOptions.Multiline).Count; }

    /// <summary>
    /// Returns the IK components on the object tagged Player, in the order GetComponents returns
    /// them, which J21 checks.
    /// </summary>
    static IK[] PlayerIK() { return GameObject.FindGameObjectWithTag("Player").GetComponents<IK>(); }

    /// <summary>
    /// Snapshots each IK's solve count into a new array, so subtracting two snapshots gives the
    /// solves made in between.
    /// </summary>
    static int[] Solves(IK[] iks) { return iks.Select(ik => ik.solver.solveCount).ToArray(); }

    // ---- The jobs ----

    [Fact]
    public void J12_BackButton()
    {
        // The round is started and touched first so that it is running, and during play the sleep
        // timeout must be NeverSleep; after the exit at the end it must be SystemSetting again.
        Run("click play", "wait 3", "touch left", "wait 0.1", "release");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        string frozen = Run("key Escape", "show");
        Assert.Contains("time scale 0.00, audio paused", frozen);
        Assert.Contains("text ExitQuestion", frozen);
        string later = Run("wait 0.5", "show");
        Assert.Contains("image ExitGroup alpha 1.00 fill 1.00", later);   // tweened on unscaled time
        Assert.Equal(1f, sm.AndroidExitGroup.alpha);
        Assert.Equal(Timer(frozen), Timer(later));                       // the game stood still
        // Return must restore time scale 1 and audio, and the timer must run again during the next
        // 0.5 s, so its text differs from the frozen one.
        string back = Run("click return", "wait 0.5", "show");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("audio paused", back);
        Assert.DoesNotContain("ExitQuestion", back);
        Assert.NotEqual(Timer(frozen), Timer(back));
        // A second Escape brings the prompt back, and exit must stop the host.
        Run("key Escape", "click exit");
        Assert.True(host.Stopped);
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
    }

    [Fact]
    public void J13_RemoveAdsTab()
    {
        PlayAndFall();
        Run("click home", "event spray", "wait 1");
        AdBanner banner = Find<AndroidAdBehavior>("AndroidAd").banner;
        Assert.True(banner.visible);
        // Opening the tab freezes time and drops the play button and both sounds from the dump;
        // the second click restores all three.
        string up = Run("click removeads", "wait 0.2", "show");
        Assert.Contains("time scale 0.00", up);
        Assert.DoesNotContain("PlayButton", up);
        Assert.DoesNotContain("sound ThemeMusic", up);
        Assert.DoesNotContain("sound SplashSound", up);
        string down = Run("click removeads", "wait 0.2", "show");
        Assert.Contains("time scale 1.00", down);
        Assert.Contains("image PlayButton", down);
        Assert.Contains("sound ThemeMusic", down);
        // The tab is opened again and the purchase completes through AndroidPurchaseRemoveAds,
        // which must hide the banner and the button and resume just as closing the tab does.
        Run("click removeads");
        sm.AndroidPurchaseRemoveAds();
        string bought = Run("wait 0.2", "show");
        Assert.Contains("ad banner hidden", bought);
        Assert.DoesNotContain("RemoveAdsButtonAndroid", bought);
        Assert.Contains("time scale 1.00", bought);
        Assert.Contains("image PlayButton", bought);
        Assert.Contains("sound ThemeMusic", bought);
    }

    [Fact]
    public void J14_ResetProgress()
    {
        // Every key gets 1 and then the best time gets 42.5 before Start, so the scene loads these
        // values and shows four medals with four reward displays.
        foreach (string key in Keys) ES2.Save(1, key + "?encrypt=true");
        ES2.Save(42.5f, "BestTime?encrypt=true");
        Start();
        Assert.Contains("medals bronze silver gold platinum", Run("wait 0.1", "show"));
        Assert.Equal(4, EngineHost.SceneObjects.Count(o => o.name.EndsWith("RewardDisplay(Clone)")));
        PlayAndFall();
        // Reset must zero the seven counters, the best time and every saved key, restore
        // firstPlay, remove the reward displays and log a Play Games reset.
        Run("click settings", "click reset", "wait 0.1");
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0 }, new[] { sm.numOfPlays, sm.bronzeRewardEarned, sm.silverRewardEarned,
            sm.goldRewardEarned, sm.platinumRewardEarned, sm.perseveranceRewardEarned, sm.removeAdsPurchased });
        Assert.Equal(0f, sm.bestTime);
        foreach (string key in Keys) Assert.Equal(0f, ES2.Load<float>(key + "?encrypt=true"));
        Assert.True(Find<TimerMenuSystem>("Timer").firstPlay);
        Assert.Equal(0, EngineHost.SceneObjects.Count(o => o.name.EndsWith("RewardDisplay(Clone)")));
        Assert.Contains("Play Games: achievements and leaderboard reset", log.ToString());
    }

    [Fact]
    public void J15_LeaderboardRank()
    {
        PlayAndFall();
        // The rank text is only partly shown at 0.05 s ("Lea") and fully after a further 0.5 s
        // with rank 1; an iOS score of 7 then starts the same sequence again.
        Assert.Contains("text PlayerRank \"Lea\" alpha 0.70", Run("wait 0.05", "show"));
        Assert.Contains("text PlayerRank \"LeaderBoard Rank: 1\" alpha 0.70", Run("wait 0.5", "show"));
        sm.DisplayPlayerRankiOS(new GCScore { rank = 7 });
        Assert.Contains("text PlayerRank \"Lea\" alpha 0.70", Run("wait 0.05", "show"));
        Assert.Contains("text PlayerRank \"LeaderBoard Rank: 7\" alpha 0.70", Run("wait 0.5", "show"));
    }

    [Fact]
    public void J16_ShareBestTime()
    {
        PlayAndFall();
        string end = Run("wait 0.5", "show");
        // The best time is read from the dump and must be 8 characters long, and this same string
        // must then appear in both share captions.
        string best = Regex.Match(end, "text BestTime \"Best Time (\\S+)\"").Groups[1].Value;
        Assert.Equal(8, best.Length);
        Assert.DoesNotContain("SharedImage", end);
        Assert.DoesNotContain("sound CameraShutter", end);
        // The rect is taken before sharing, so the checks below see both the size it takes while
        // captured and the size it returns to.
        RectTransform rect = host.scene.social.sharedImageObj.GetComponent<RectTransform>();
        Assert.Contains("image SharedImage", Run("click facebook", "show"));
        string shared = Run("wait 0.1", "show");
        Assert.Contains("image SharedImage", shared);
        Assert.Contains("sound CameraShutter", shared);
        Assert.Equal((1920f, 1080f), (rect.sizeDelta.x, rect.sizeDelta.y));   // the screen's size once captured
        Assert.True(host.scene.social.sharedImageObj.GetComponent<Animator>().GetBool("MoveImage"));
        Assert.Matches("Share intent: caption \"Share Best Time .*: " + best + " https://.*\", image 1920x1080, package facebook.katana", log.ToString());
        Assert.DoesNotContain("SharedImage", Run("wait 0.5", "show"));
        // After 0.5 s the image must be back at 1180 by 730, anchored at the origin.
        Assert.Equal((1180f, 730f, 0f, 0f), (rect.sizeDelta.x, rect.sizeDelta.y, rect.anchoredPosition.x, rect.anchoredPosition.y));
        Assert.Contains("image SharedImage", Run("click twitter", "wait 0.1", "show"));
        // Only the last non-empty log line is matched, so this checks the Twitter share rather
        // than the earlier Facebook one, and \r?$ accepts either line ending.
        Assert.Matches(": " + best + " @example_studio https://.*\", image 1920x1080, package twi\r?$", log.ToString().Split('\n').Last(l => l.Length > 0));
        Assert.DoesNotContain("SharedImage", Run("wait 0.5", "show"));
    }

    [Fact]
    public void J17_BillboardFacesCameraViewDirection()
    {
        Run("click play", "wait 3");
        Transform cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Transform board = EngineHost.SceneObjects.Single(o => o.name == "CloudBillboard").transform;
        board.position = new Vector3(40, -7, 15);   // off the view axis: facing the camera's position would differ
        // The two camera rotations, one with roll and one with a yaw past 180, check that the
        // board copies the camera's forward; each 0.02 s wait gives the board a frame to follow.
        foreach (Vector3 e in new[] { new Vector3(10, 30, 0), new Vector3(-20, 200, 5) })
        {
            cam.rotation = Quaternion.Euler(e);
            Run("wait 0.02");
            // The forwards must agree within 1e-3, and on failure the message prints both.
            Assert.True((board.forward - cam.forward).magnitude < 1e-3f, board.forward + " " + cam.forward);
        }
    }

    [Fact]
    public void J18_SprayEventsSwitchBothSprays()
    {
        // The spray event comes first so there are sprays to switch; spraysoff must drop both
        // particle lines while the splash sound stays, and sprayson must list both as playing.
        Run("event spray", "wait 0.5");
        string off = Run("event spraysoff", "show");
        Assert.DoesNotContain("particles Spray", off);
        Assert.Contains("sound SplashSound", off);   // the sprays still play, without emission
        string on = Run("event sprayson", "show");
        Assert.Contains("particles SprayLeft playing", on);
        Assert.Contains("particles SprayRight playing", on);
    }

    [Fact]
    public void J19_CameraCollisionOffsetLoggedInDevelopmentBuild()
    {
        // debug: true starts a development build, where exactly one offset line must appear; the
        // release-build test expects none.
        Start(debug: true);
        Run("click play", "wait 3");
        Assert.Equal(1, Count("^camera is located: 0.2 units in front of the collision"));
    }

    [Fact]
    public void J20_BeamRotationLoggedEachFrameInDevelopmentBuild()
    {
        Start(debug: true);
        Run("click play", "wait 3");
        // Euler(0, 0, 90) is the quaternion (0, 0, sin 45°, cos 45°) ≈ (0, 0, 0.707, 0.707), which
        // is logged as (0.0, 0.0, 0.7, 0.7); 30 lines in 0.5 s means one line per 1/60 s frame.
        Find<PlayerRotate>("Player").beam.transform.rotation = Quaternion.Euler(0, 0, 90);
        Run("wait 0.5");
        Assert.Equal(30, Count(@"^\(0\.0, 0\.0, 0\.7, 0\.7\)\r?$"));
    }

    [Fact]
    public void J21_IKSolvedOnceInFramesWithPhysicsStep()
    {
        Run("click play", "wait 3");
        IK[] iks = PlayerIK();
        // The test expects one full-body IK and two limb IKs in that order, and all three must be
        // disabled.
        Assert.Equal(new[] { "FullBodyBipedIK", "LimbIK", "LimbIK" }, iks.Select(ik => ik.GetType().Name));
        Assert.All(iks, ik => Assert.False(ik.enabled));
        int[] start = Solves(iks);
        int idle = 0;
        for (int f = 0; f < 60; f++)
        {
            int[] before = Solves(iks);
            EngineHost.Frame(Frame);
            // This gives each IK's solves in this frame; all three must move together, by 0 or 1.
            int[] step = Solves(iks).Zip(before, (a, b) => a - b).ToArray();
            Assert.All(step, d => Assert.Equal(step[0], d));
            Assert.InRange(step[0], 0, 1);
            if (step[0] == 0) idle++;
        }
        Assert.Equal(new[] { 50, 50, 50 }, Solves(iks).Zip(start, (a, b) => a - b));   // 1 s holds 50 steps of 0.02 s
        // 60 frames of 1/60 s hold 50 physics steps of 0.02 s, which leaves 10 frames with no
        // step, and exactly those frames must have no solve.
        Assert.Equal(10, idle);
    }

    [Fact]
    public void J22_StandaloneInput()
    {
        StandaloneInput input = new StandaloneInput();
        // The engine axis and button are set before the first read, so GetButtonDown is true in
        // the frame the button turns on and GetButtonUp is false.
        Input.SetAxis("Horizontal", 0.5f);
        Input.SetButton("Jump", true);
        Input.mousePosition = new Vector3(3, 4, 0);
        Assert.Equal(0.5f, input.GetAxis("Horizontal", false));
        Assert.True(input.GetButton("Jump", CrossPlatformInput.ButtonAction.GetButton));
        Assert.True(input.GetButton("Jump", CrossPlatformInput.ButtonAction.GetButtonDown));
        Assert.False(input.GetButton("Jump", CrossPlatformInput.ButtonAction.GetButtonUp));
        Assert.Equal(new Vector3(3, 4, 0), input.MousePosition());
        // Advancing a frame makes the following change count as a release, so GetButton becomes
        // false and GetButtonUp true.
        EngineHost.Frame(Frame);
        Input.SetButton("Jump", false);
        Assert.False(input.GetButton("Jump", CrossPlatformInput.ButtonAction.GetButton));
        Assert.True(input.GetButton("Jump", CrossPlatformInput.ButtonAction.GetButtonUp));

        // Names registered as virtual read the virtual axis and button, not the engine.
        VirtualAxis axis = new VirtualAxis("Horizontal");
        VirtualButton fire = new VirtualButton("Fire");
        input.RegisterVirtualAxis(axis);
        input.RegisterVirtualButton(fire);
        // The virtual axis reads -1 while the engine axis stays 0.5, and the virtual Fire stays up
        // even though the engine's Fire is held.
        axis.Update(-1);
        Input.SetButton("Fire", true);
        Assert.Equal(-1f, input.GetAxis("Horizontal", false));
        Assert.False(input.GetButton("Fire", CrossPlatformInput.ButtonAction.GetButton));
        fire.Pressed();
        Assert.True(input.GetButton("Fire", CrossPlatformInput.ButtonAction.GetButton));
        Assert.True(input.GetButton("Fire", CrossPlatformInput.ButtonAction.GetButtonDown));
        fire.Released();
        Assert.True(input.GetButton("Fire", CrossPlatformInput.ButtonAction.GetButtonUp));
        // The engine's own axis is left untouched by the virtual one.
        Assert.Equal(0.5f, Input.GetAxis("Horizontal"));
    }

    // ---- Rules and branches ----

    [Fact]
    public void StandaloneInput_UnknownActionThrows()
    {
        StandaloneInput input = new StandaloneInput();
        input.RegisterVirtualButton(new VirtualButton("Fire"));
        // Action 3 is outside the enum's named values, and both an engine button and a virtual one
        // must reject it with the same message.
        foreach (string name in new[] { "Jump", "Fire" })
            Assert.Equal("Invalid button action.", Assert.Throws<Exception>(() => input.GetButton(name, (CrossPlatformInput.ButtonAction)3)).Message);
    }

    [Fact]
    public void Return_HidesPromptOnlyWhenItsTweenCompletes()
    {
        // Return starts a tween: 0.2 s in, the prompt is still active and its fill part way; 0.1 s
        // later it is hidden, with fill and alpha at 0.
        Run("click play", "wait 3", "key Escape", "wait 0.5", "click return", "wait 0.2");
        Assert.True(sm.CanvasAndroidBackButtonObj.activeSelf);
        Assert.InRange(sm.AndroidExitGroupImage.fillAmount, 0.01f, 0.99f);
        Run("wait 0.1");
        Assert.False(sm.CanvasAndroidBackButtonObj.activeSelf);
        Assert.Equal(0f, sm.AndroidExitGroupImage.fillAmount);
        Assert.Equal(0f, sm.AndroidExitGroup.alpha);
    }

    [Fact]
    public void IOSPurchase_HidesIOSBannerAndButtonAndResumes()
    {
        // The iOS purchase must resume just as the Android one does, and must also hide the iOS
        // button and the iAd banner.
        Run("event spray", "wait 1", "click removeads");
        sm.IOSPurchaseRemoveAds();
        string bought = Run("wait 0.2", "show");
        Assert.Contains("time scale 1.00", bought);
        Assert.Contains("image PlayButton", bought);
        Assert.Contains("sound ThemeMusic", bought);
        Assert.False(sm.removeAdsButtoniOSObj.activeSelf);
        Assert.False(Find<iAdBehavior>("iAd").banner.visible);
    }

    [Fact]
    public void Reset_RestartFindsZeros_FirstPlayRestored()
    {
        // Seeding RemoveAdsPurchased hides the Android button at start; after a reset, a fresh
        // Start must show the button again.
        ES2.Save(1, "RemoveAdsPurchased?encrypt=true");
        Start();
        Assert.DoesNotContain("RemoveAdsButtonAndroid", Run("wait 1", "show"));
        PlayAndFall();
        Run("click settings", "click reset", "click close");
        Run("click replay", "wait 3", "touch left", "wait 0.5", "release");
        // After a played round the best-time banner would show at once against a best of 0.
        Assert.DoesNotContain("BestTimeBanner", Run("wait 0.5", "show"));
        // A fresh Start reads the saved values, so this checks that reset wrote zeros and did not
        // only clear the values held in memory.
        Start();
        string title = Run("wait 1", "show");
        // Environment.NewLine right after "medals" means no medal name may follow.
        Assert.Contains("plays 0, best time 00:00:00, medals" + Environment.NewLine, title);
        Assert.Contains("image RemoveAdsButtonAndroid", title);
    }

    [Fact]
    public void Rank_HiddenAtNextRoundHomeAndReplay()
    {
        // The rank must hide on going home, within 0.02 s when it arrives during a new round, and
        // on replay.
        PlayAndFall();
        Assert.Contains("text PlayerRank", Run("wait 0.5", "show"));
        Assert.DoesNotContain("PlayerRank", Run("click home", "show"));
        Run("wait 1", "click play", "wait 3");
        sm.DisplayPlayerRankiOS(new GCScore { rank = 2 });
        Assert.Contains("text PlayerRank", Run("show"));
        Assert.DoesNotContain("PlayerRank", Run("wait 0.02", "show"));
        Fall();
        Assert.Contains("text PlayerRank", Run("wait 0.5", "show"));
        Assert.DoesNotContain("PlayerRank", Run("click replay", "show"));
    }

    [Fact]
    public void IK_SolvedOnceForSeveralStepsAndNotWhileFrozen()
    {
        Run("click play", "wait 3");
        IK[] iks = PlayerIK();
        // A single 0.1 s frame holds five 0.02 s physics steps but must add only one solve per IK;
        // after Escape freezes time, no solve may happen at all.
        int[] start = Solves(iks);
        EngineHost.Frame(0.1f);   // five physics steps
        Assert.Equal(start.Select(n => n + 1), Solves(iks));
        Run("key Escape");
        int[] frozen = Solves(iks);
        Run("wait 0.5");          // time scale 0: no physics step
        Assert.Equal(frozen, Solves(iks));
    }

    [Fact]
    public void ReleaseBuild_LogsNeitherCameraOffsetNorBeamRotation()
    {
        // In a release build neither the camera line nor any bracketed number line, such as the
        // beam rotation logs, may appear.
        Run("click play", "wait 3");
        Assert.Equal(0, Count("camera is located"));
        Assert.Equal(0, Count(@"^\([-0-9., ]+\)\r?$"));
    }
}
