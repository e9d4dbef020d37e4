// The game's scene, built in code as a designer would have left it in the editor: the objects, tags,
// components and inspector values that the scripts look up. Art is blank.
using RootMotion.FinalIK;
using RootMotion.FinalIK.Demos;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the built scene and the handles the host needs afterwards. Every object is made through
/// the static helpers below, which set names, parents, tags and active flags in one place.
/// </summary>
public class GameScene
{
    /// <summary>
    /// The host reads sceneManager and sprayEvents directly. social is kept so the share buttons
    /// can be bound to it. All three are assigned only in Make.
    /// </summary>
    public SceneManager sceneManager;
    public AndroidSocialBehavior social;
    public MyCPECallRecieve sprayEvents;

    /// <summary>Buttons by the names the host clicks, with what each calls.</summary>
    public readonly System.Collections.Generic.Dictionary<string, (GameObject button, System.Action press)> buttons =
        new System.Collections.Generic.Dictionary<string, (GameObject, System.Action)>();

    /// <summary>A fresh scene; progress is saved in saveFolder. Nothing runs until the first frame.</summary>
    public static GameScene Build(string saveFolder, bool keyboardControls, bool debugBuild)
    {
        // Reset comes first because it marks every object of an earlier scene as destroyed and
        // empties the engine's lists. After it, the objects made below are the only ones the next
        // frame sees.
        EngineHost.Reset();
        // This is set before any component exists. Awake waits for the first frame, so any
        // component that reads the save path while starting up sees this folder.
        Application.persistentDataPath = saveFolder;
        Debug.isDebugBuild = debugBuild;
        GameScene scene = new GameScene();
        scene.Make(keyboardControls);
        return scene;
    }

    /// <summary>
    /// The tag and the active flag are set after parenting, and an inactive object is switched off
    /// last. Children added later to a hidden object are hidden with it through activeInHierarchy.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A prefab is built like any object and then taken out of the scene, so only copies made by
    /// Instantiate ever run or are found by tag.
    /// </summary>
    static GameObject Prefab(string name, string tag = null)
    {
        GameObject go = Obj(name, null, tag);
        EngineHost.MakePrefab(go);
        return go;
    }

    static GameObject Text(string name, GameObject parent, string text, bool active = true, string tag = null)
    {
        GameObject go = Obj(name, parent, tag, active);
        go.AddComponent<TextMeshProUGUI>().text = text;
        return go;
    }

    /// <summary>
    /// An Image with default settings. Show lists it only once its color alpha and its fill amount
    /// are both above zero.
    /// </summary>
    static GameObject Picture(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, null, active);
        go.AddComponent<Image>();
        return go;
    }

    static AudioSource Sound(string name, GameObject parent = null)
    {
        return Obj(name, parent).AddComponent<AudioSource>();
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>
    /// The rate is the only setting made here. A rate of 0 keeps an idle system out of Show, while
    /// an active system with a positive rate is listed, e.g. "rate 20.00" for the fireworks.
    /// </summary>
    static ParticleSystem Particles(string name, GameObject parent, float rate)
    {
        ParticleSystem p = Obj(name, parent).AddComponent<ParticleSystem>();
        p.emissionRate = rate;
        return p;
    }

    static GameObject Model(string name)
    {
        GameObject go = Prefab(name);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// Keys are the words the host's click command takes. A repeated key replaces the earlier
    /// entry.
    /// </summary>
    void Button(string key, GameObject button, System.Action press) { buttons[key] = (button, press); }

    /// <summary>
    /// Objects are made before any field or child points at them. For example, the sprays exist
    /// before the title path's handler is given them, and the first beam exists before the player
    /// prefab that watches it.
    /// </summary>
    void Make(bool keyboardControls)
    {
        // Services and managers found by tag.
        Obj("GameCenter", null, "GameCenter").AddComponent<GameCenterBehavior>();
        Obj("iAd", null, "iAd").AddComponent<iAdBehavior>();
        Obj("PlayService", null, "PlayService").AddComponent<PlayServiceBehavior>();
        Obj("AndroidAd", null, "AndroidAd").AddComponent<AndroidAdBehavior>();
        Obj("DifficultyManager", null, "DifficultyManager").AddComponent<DifficultyManager>();
        // The sky has no tag, and the host reaches it through TOD_Sky.Instance. Its child Sun is
        // handed to MakeWeather, which adds the lens flare the host reports.
        TOD_Sky sky = Obj("Sky").AddComponent<TOD_Sky>();
        GameObject sun = Obj("Sun", sky.gameObject);
        // The AudioSource is added before SceneManager on the same object, so it is already in
        // place when SceneManager first runs in the first frame.
        GameObject smObj = Obj("SceneManager", null, "SceneManager");
        smObj.AddComponent<AudioSource>();
        SceneManager sm = sceneManager = smObj.AddComponent<SceneManager>();
        sm.keyboardControlsOn = keyboardControls;

        // Cameras.
        GameObject mainCamera = Obj("GameplayCamera", null, "MainCamera");
        // The host finds this camera by the MainCamera tag and prints the KGFOrbitCam's target
        // zoom.
        mainCamera.AddComponent<KGFOrbitCam>();
        // The follow offset puts the camera 2 units above its target and 8 behind it on the z
        // axis.
        mainCamera.AddComponent<FollowTarget>().offset = new Vector3(0, 2, -8);
        mainCamera.AddComponent<MyCameraController>();
        // The tag PathCamera ends in "Camera", so the host lists this rig among the cameras while
        // it is active.
        GameObject titlePath = Obj("TitleCameraAndPath", null, "PathCamera");
        // The title path starts playing, so the first show already reports it. The rewards path
        // below starts stopped.
        Obj("TitleCameraPath", titlePath).AddComponent<CameraPathAnimator>().isPlaying = true;
        GameObject titleCamera = Obj("TitleScreenCamera", titlePath, "TitleScreenCamera");
        titleCamera.AddComponent<BoxCollider>();
        sm.rewardsCameraAndPathObj = Obj("RewardsCameraAndPath");
        Obj("RewardsCameraPath", sm.rewardsCameraAndPathObj).AddComponent<CameraPathAnimator>();
        Obj("RewardsCamera", sm.rewardsCameraAndPathObj, "RewardsCamera");
        Obj("PlayerCameraTarget", null, "PlayerCameraTarget");

        // Title canvas.
        GameObject title = sm.canvasTitle = Obj("CanvasTitle");
        sm.textTitleObj = Text("TitleText", title, "Title");
        sm.playButtonObj = Picture("PlayButton", title);
        // Only the Android remove-ads button is registered for clicks. The iOS one starts
        // inactive.
        sm.removeAdsButtonAndroidObj = Picture("RemoveAdsButtonAndroid", title);
        sm.removeAdsButtonAndroidObj.AddComponent<Animator>();
        sm.removeAdsButtoniOSObj = Picture("RemoveAdsButtoniOS", title, false);
        sm.removeAdsButtoniOSObj.AddComponent<Animator>();

        // Gameplay canvas: the timer, hints, end buttons and settings.
        GameObject play = sm.canvasGamePlay = Obj("CanvasGamePlay");
        // The timer is tagged Timer. Unlike the hints below it, the best-time banner handed to
        // TimerMenuSystem starts active.
        GameObject timer = Text("Timer", play, "00:00:00", true, "Timer");
        TimerMenuSystem timerSystem = timer.AddComponent<TimerMenuSystem>();
        timerSystem.bestTimeDisplayObj = Text("BestTimeBanner", play, "New Best Time!");
        // Everything from here to the settings panel starts inactive. Until the game shows them, a
        // click on home, replay or settings answers that the button is not on the screen.
        sm.textMeshProTouchLeftObj = Text("TouchLeft", play, "Touch Left", false);
        sm.textMeshProTouchRightObj = Text("TouchRight", play, "Touch Right", false);
        sm.thumbLeftObj = Picture("ThumbLeft", play, false);
        sm.thumbRightObj = Picture("ThumbRight", play, false);
        sm.thumbLeftSwipeObj = Picture("ThumbLeftSwipe", play, false);
        sm.thumbRightSwipeObj = Picture("ThumbRightSwipe", play, false);
        sm.textMeshProDisplayPlayerRankObj = Text("PlayerRank", play, "", false);
        sm.textMeshProDisplayBestTimeObj = Text("BestTime", play, "", false);
        sm.textRewardObj = Text("RewardText", play, "Medal Earned!");
        sm.cutscenePanelTop = Picture("CutScenePanelTop", play, false);
        sm.cutScenePanelBottom = Picture("CutScenePanelBottom", play, false);
        sm.homeButtonObj = Picture("HomeButton", play, false);
        sm.replayButtonObj = Picture("ReplayButton", play, false);
        sm.leaderboardButtonAndroidObj = Picture("LeaderboardButtonAndroid", play, false);
        sm.achievementButtonAndroidObj = Picture("AchievementButtonAndroid", play, false);
        sm.twitterButtonAndroidObj = Picture("TwitterButtonAndroid", play, false);
        sm.facebookButtonAndroidObj = Picture("FacebookButtonAndroid", play, false);
        sm.leaderboardButtoniOSObj = Picture("LeaderboardButtoniOS", play, false);
        sm.achievementButtoniOSObj = Picture("AchievementButtoniOS", play, false);
        sm.twitterButtoniOSObj = Picture("TwitterButtoniOS", play, false);
        sm.facebookButtoniOSObj = Picture("FacebookButtoniOS", play, false);
        sm.settingsButtonObj = Picture("SettingsButton", play, false);
        // The settings controls below are made active, but they inherit the panel's hidden state.
        // Close, controls, mute, credits and reset can't be clicked while the panel is off.
        GameObject settings = sm.settingsPanelObj = Picture("SettingsPanel", play, false);
        sm.closeButtonObj = Picture("CloseButton", settings);
        sm.controlsToggleObj = Picture("ControlsToggle", settings);
        // The Toggle goes on the label object, not on the toggle picture, and it starts off. The
        // credits toggle is built the same way.
        Text("ControlsLabel", sm.controlsToggleObj, "Controls").AddComponent<Toggle>().isOn = false;
        sm.muteToggleObj = Picture("MuteToggle", settings);
        Text("MuteLabel", sm.muteToggleObj, "Mute");
        sm.creditsToggleObj = Picture("CreditsToggle", settings);
        Text("CreditsLabel", sm.creditsToggleObj, "Credits").AddComponent<Toggle>().isOn = false;
        GameObject resetButton = Picture("ResetButton", settings);
        sm.controlsPanelObj = Text("ControlsPanel", settings, "Touch and hold either side to run that way.", false);
        sm.creditsPanelObj = Text("CreditsPanel", settings, "Credits", false);

        // The back button's exit prompt.
        GameObject back = sm.CanvasAndroidBackButtonObj = Obj("CanvasAndroidBackButton", null, null, false);
        GameObject exitGroup = Picture("ExitGroup", back);
        sm.AndroidExitGroupImage = exitGroup.GetComponent<Image>();
        // With fill 0 and group alpha 0, Show lists no image for the exit group even after the
        // canvas turns on, until the fill rises above zero.
        sm.AndroidExitGroupImage.fillAmount = 0;
        sm.AndroidExitGroup = exitGroup.AddComponent<CanvasGroup>();
        sm.AndroidExitGroup.alpha = 0;
        Text("ExitQuestion", exitGroup, "Exit the game?");
        GameObject returnButton = Picture("ReturnButton", exitGroup);
        GameObject exitButton = Picture("ExitButton", exitGroup);

        // Title scene effects and sounds.
        sm.SprayLeft = Particles("SprayLeft", null, 0);
        sm.SprayRight = Particles("SprayRight", null, 0);
        sprayEvents = titlePath.AddComponent<MyCPECallRecieve>();
        sprayEvents.SprayLeft = sm.SprayLeft;
        sprayEvents.SprayRight = sm.SprayRight;
        sm.splashAudioSource = Sound("SplashSound");
        sm.themeMusicAudioSource = Sound("ThemeMusic");
        sm.BurnMarkDecals = Obj("BurnMarkDecals");
        sm.BurnMarkDecals.AddComponent<MeshRenderer>();
        sm.fireworksObj = Particles("Fireworks", null, 20).gameObject;
        // The host's trigger command finds this object by its tag and sends OnTriggerEnter to it.
        // The collider is marked as a trigger.
        GameObject musicTrigger = Obj("ThemeMusicTrigger", null, "ThemeMusicTrigger");
        musicTrigger.AddComponent<BoxCollider>().isTrigger = true;
        musicTrigger.AddComponent<ThemeMusicOff>();
        Obj("CloudBillboard").AddComponent<CameraFacingBillboard>();
        // The explosion prefab's child system has a rate of 100, and every copy carries that
        // child.
        sm.explosionScenePrefab = Prefab("ExplosionScene");
        Particles("Explosion", sm.explosionScenePrefab, 100);
        sm.triggerBirdsPrefab1 = Prefab("Birds1");
        sm.triggerBirdsPrefab2 = Prefab("Birds2");

        sm.gruntSnds = new[] { Clip("Grunt1"), Clip("Grunt2"), Clip("Grunt3") };
        sm.teeterSnd = Clip("Teeter");
        sm.timeToStartLandingSnd = 0.5f;
        sm.timeToStartTeeterSnd = 1f;

        // Medals: earned in a round, shown on the reward screen, and on the title screen.
        sm.bronzeRewardTime = 10;
        sm.silverRewardTime = 20;
        sm.goldRewardTime = 30;
        sm.platinumRewardTime = 45;
        string[] medals = { "Bronze", "Silver", "Gold", "Platinum" };
        GameObject[] reward = new GameObject[4], display = new GameObject[4], notice = new GameObject[4];
        // This parent is inactive, so the notification medals made under it stay out of Show for
        // as long as they stay its children.
        GameObject offScreen = Obj("MedalsOffScreen", null, null, false);
        for (int i = 0; i < 4; i++)
        {
            // For i = 0 this makes BronzeReward and BronzeRewardDisplay, both prefabs with a
            // renderer. Index 0 to 3 follows the medals array in all the assignments below.
            reward[i] = Model(medals[i] + "Reward");
            display[i] = Model(medals[i] + "RewardDisplay");
            // Kept out of sight until the notification moves the medal itself in front of the gameplay camera.
            notice[i] = Obj(medals[i] + "MedalNoRibbon", offScreen);
            notice[i].AddComponent<MeshRenderer>();
        }
        sm.bronzeRewardPrefab = reward[0]; sm.silverRewardPrefab = reward[1]; sm.goldRewardPrefab = reward[2]; sm.platinumRewardPrefab = reward[3];
        sm.bronzeRewardDisplay = display[0]; sm.silverRewardDisplay = display[1]; sm.goldRewardDisplay = display[2]; sm.platinumRewardDisplay = display[3];
        sm.bronzeMedalNoRibbonPrefab = notice[0]; sm.silverMedalNoRibbonPrefab = notice[1];
        sm.goldMedalNoRibbonPrefab = notice[2]; sm.platinumMedalNoRibbonPrefab = notice[3];

        // The round's prefabs: beams, player, ragdoll, hat and hammer, electrocution.
        GameObject beams = sm.balanceBeamsObjPrefab = Prefab("BalanceBeams"), firstBeam = null;
        for (int i = 0; i < 2; i++)
        {
            GameObject beam = Obj("Beam" + (i + 1), beams);
            // Beam1 sits at y 324 and Beam2 one unit lower at 323, both at x -121.4 and z 700. The
            // weather's strike points share this y and z.
            beam.transform.position = new Vector3(-121.4f, 324 - i, 700);
            // The collider starts disabled, and the body is kinematic with every axis frozen. The
            // HingeJoint keeps its defaults.
            beam.AddComponent<BoxCollider>().enabled = false;
            Rigidbody body = beam.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.constraints = RigidbodyConstraints.FreezeAll;
            beam.AddComponent<HingeJoint>();
            firstBeam = firstBeam ?? beam;
        }
        MakePlayer(sm, firstBeam);
        sm.ragdollObjPrefab = Prefab("Ragdoll");
        Bones(sm.ragdollObjPrefab, true);
        sm.hatObjPrefab = Model("Hat");
        sm.hammerObjPrefab = Model("Hammer");
        // The system is built as a scene object, gets its FollowTarget, and only then becomes a
        // prefab. SceneManager therefore holds the prefab's own ParticleSystem.
        sm.ElectrocutionParticles = Particles("ElectrocutionParticles", null, 80);
        sm.ElectrocutionParticles.gameObject.AddComponent<FollowTarget>();
        EngineHost.MakePrefab(sm.ElectrocutionParticles.gameObject);

        MakeWeather(sun);

        // The share image.
        GameObject socialObj = Obj("AndroidSocial");
        social = socialObj.AddComponent<AndroidSocialBehavior>();
        social.cameraShutterSnd = Sound("CameraShutter", socialObj);
        // The shared image sits on the gameplay canvas with a 1180 by 730 rect. Its Image starts
        // disabled, so Show skips it until it is enabled.
        social.sharedImageObj = Obj("SharedImage", play);
        social.sharedImageObj.AddComponent<RectTransform>().sizeDelta = new Vector2(1180, 730);
        social.sharedImageObj.AddComponent<Image>().enabled = false;
        social.sharedImageObj.AddComponent<Animator>();

        // A click runs only on a button that is active in the hierarchy. At the start that holds
        // only for play and removeads.
        Button("play", sm.playButtonObj, sm.PressButtonPlay);
        Button("home", sm.homeButtonObj, sm.PressButtonHome);
        Button("replay", sm.replayButtonObj, sm.PressButtonReplay);
        Button("settings", sm.settingsButtonObj, sm.PressButtonSettings);
        Button("close", sm.closeButtonObj, sm.PressButtonCloseSettings);
        Button("controls", sm.controlsToggleObj, sm.PressButtonControls);
        Button("mute", sm.muteToggleObj, sm.PressButtonMute);
        Button("credits", sm.creditsToggleObj, sm.PressButtonCredits);
        Button("removeads", sm.removeAdsButtonAndroidObj, sm.PressRemoveAdsTab);
        Button("return", returnButton, sm.PressReturnButton);
        Button("exit", exitButton, sm.PressExitGameButton);
        Button("reset", resetButton, sm.PressButtonResetGame);
        // The share buttons call AndroidSocialBehavior, not SceneManager.
        Button("facebook", sm.facebookButtonAndroidObj, social.ShareFacebook);
        Button("twitter", sm.twitterButtonAndroidObj, social.ShareTwitter);
    }

    static void MakePlayer(SceneManager sm, GameObject watchedBeam)
    {
        // The host searches for the Player tag. Because the player is a prefab, only copies made
        // from it are found.
        GameObject player = sm.playerObjPrefab = Prefab("Player", "Player");
        player.AddComponent<PlayerController>();
        GameObject animation = Obj("AnimationController", player, "AnimationController");
        animation.AddComponent<Animator>();
        animation.AddComponent<PlayerAnimation>();
        // The model hangs under the animation controller and carries the bone tree with no bodies
        // and no tags.
        GameObject model = Obj("PlayerModel", animation, "PlayerModel");
        Bones(model, false);
        // The full-body IK and both LimbIK components sit on the player's root, and
        // IKPositionOffsetFix gets references to all three.
        IKPositionOffsetFix fix = player.AddComponent<IKPositionOffsetFix>();
        fix.fullBody = player.AddComponent<FullBodyBipedIK>();
        fix.limbs = new[] { player.AddComponent<LimbIK>(), player.AddComponent<LimbIK>() };
        player.AddComponent<PlayerRotate>().beam = watchedBeam;
    }

    /// <summary>The player model's bones; the ragdoll has the same ones, with bodies and joints.</summary>
    static void Bones(GameObject root, bool ragdoll)
    {
        // Heights are local y offsets from each parent. Above the root this gives hips 0.9, spine
        // 1.2, head 1.6, arm 1.4, legs 0.5, hat 1.8, hammer 1.7 and camera target 1.
        GameObject hips = Bone("Hips", root, ragdoll, true, null, 0.9f);
        GameObject spine = Bone("Spine", hips, ragdoll, false, null, 0.3f);
        GameObject head = Bone("Head", spine, ragdoll, false, null, 0.4f);
        GameObject arm = Bone("Arm", spine, ragdoll, false, null, 0.2f);
        Bone("LegLeft", hips, ragdoll, false, null, -0.4f);
        Bone("LegRight", hips, ragdoll, false, null, -0.4f);
        // Hat, hammer and camera target never get a body, even in the ragdoll. In the ragdoll they
        // carry the Ragdoll tags; in the player model they stay untagged.
        Bone("Hat", head, false, false, ragdoll ? "RagdollHat" : null, 0.2f).AddComponent<MeshRenderer>();
        Bone("Hammer", arm, false, false, ragdoll ? "RagdollHammer" : null, 0.3f).AddComponent<MeshRenderer>();
        Bone("CameraTarget", root, false, false, ragdoll ? "RagdollCameraTarget" : null, 1);
    }

    /// <summary>
    /// A body bone gets a kinematic Rigidbody. Every body bone except the first (the hips) also
    /// gets a CharacterJoint, so the hips have a body and no joint.
    /// </summary>
    static GameObject Bone(string name, GameObject parent, bool body, bool first, string tag, float height)
    {
        GameObject bone = Obj(name, parent, tag);
        bone.transform.localPosition = new Vector3(0, height, 0);
        if (body) bone.AddComponent<Rigidbody>().isKinematic = true;
        if (body && !first) bone.AddComponent<CharacterJoint>();
        return bone;
    }

    static void MakeWeather(GameObject sun)
    {
        GameObject weather = Obj("WeatherManager", null, "WeatherManager");
        weather.AddComponent<AudioSource>();
        WeatherManager wm = weather.AddComponent<WeatherManager>();
        // Rain and snow are scene objects at rates 300 and 75.
        wm.rainParticlesObj = Particles("RainParticles", null, 300).gameObject;
        wm.snowParticlesObj = Particles("SnowParticles", null, 75).gameObject;
        wm.lensFlare = sun.AddComponent<LensFlare>();
        // The first half on the side of x above -121.4, the second half on the other.
        float[] xs = { -120, -118, -116, -115, -123, -125, -127, -128 };
        // Eight points sit at y 324 and z 700. Their offsets from -121.4 are 1.4, 3.4, 5.4 and 6.4
        // on the high side, and 1.6, 3.6, 5.6 and 6.6 on the low side.
        wm.balanceBeamSpwnPosArray = new Transform[xs.Length];
        for (int i = 0; i < xs.Length; i++)
        {
            wm.balanceBeamSpwnPosArray[i] = Obj("StrikePoint" + i).transform;
            wm.balanceBeamSpwnPosArray[i].position = new Vector3(xs[i], 324, 700);
        }
        // Both weather prefabs are tagged and have trigger colliders, so the host's trigger
        // command can address their copies by tag. The lightning ball carries a spark system at
        // rate 60.
        wm.lightningStrikeWBallPrefab = Prefab("LightningBall", "LightningBall");
        wm.lightningStrikeWBallPrefab.AddComponent<BoxCollider>().isTrigger = true;
        Particles("LightningSparks", wm.lightningStrikeWBallPrefab, 60);
        wm.snowBallPrefab = Prefab("SnowBall", "SnowBall");
        wm.snowBallPrefab.AddComponent<BoxCollider>().isTrigger = true;
        wm.snowBallPrefab.AddComponent<MeshRenderer>();
        wm.lightningStrikeSnds = new[] { Clip("LightningStrike1"), Clip("LightningStrike2") };
        wm.thunderSndsArray = new[] { Clip("Thunder1"), Clip("Thunder2") };
        // The snowman's snow renderer is a child of the snow meshes object, which is kept as a
        // whole. The beam snow renderer is kept on its own.
        wm.snowMeshesObj = Obj("SnowMeshes");
        Obj("SnowmanSnow", wm.snowMeshesObj).AddComponent<MeshRenderer>();
        wm.beamSnowRenderer = Obj("BeamSnow").AddComponent<MeshRenderer>();
        wm.SnowMaterial = new Material { name = "Snow" };
        wm.SnowFadeMaterial = new Material { name = "SnowFade" };
        wm.rainAudioSourceObj = Sound("RainSound").gameObject;
        wm.windAudioSourceObj = Sound("WindSound").gameObject;
    }
}
