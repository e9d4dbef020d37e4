/*
 * Runs the game from one component: title screen, run start, death cut scene with ragdoll, reward
 * screen, saving, ad banners, and the settings and exit prompts. Update drives a SceneSequence
 * state machine whose one-shot states do their work in a single frame and then move on. The field
 * is public, so it can be set from outside as well as by the buttons and coroutines here.
 * SceneSetup clears the last run and spawns the player, beams and a hidden ragdoll. RagdollSetup
 * pairs their bones, FixedUpdate samples bone motion, and GoRagdoll hands that motion over at
 * death. Many fades share colour fields and stop by coroutine name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class SceneManager : MonoBehaviour {

	//Editor Settings
	public SceneSequence sceneSequence;
	/// <summary>
	/// Works as a one-frame command: Update writes the matching zoom into the orbit camera's
	/// itsTargetZoom once and resets this to MaintainCurrent, so setting it again later re-applies
	/// a zoom.
	/// </summary>
	public CameraZoom cameraZoom;
	/// <summary>
	/// When true, Start disables this component after initialising HOTween, so Update and
	/// FixedUpdate never run, yet the rest of Start (save load, fades, sky setup) still executes.
	/// </summary>
	public bool playTestOnly;
	/// <summary>
	/// Makes PressButtonPlay and PressButtonReplay choose ControlScheme.Keyboard and hide the touch
	/// hints instead of fading them in.
	/// </summary>
	public bool keyboardControlsOn;
	/// <summary>
	/// Suppresses the spray and theme music coroutines when sprayParticlesOn fires on the title
	/// screen; the bird scene is still rebuilt.
	/// </summary>
	public bool titleAudioOff;

	//Game Center
	private GameObject gameCenterObj;
	private GameCenterBehavior gameCenterBehaviorClass;
	private GameObject iAdObj;
	private iAdBehavior iAdBehaviorClass;
	public GameObject leaderboardButtoniOSObj;
	private Image leaderboardButtoniOSImageClass;
	public GameObject achievementButtoniOSObj;
	private Image achievementButtoniOSImageClass;
	public GameObject twitterButtoniOSObj;
	private Image twitterButtoniOSImageClass;
	public GameObject facebookButtoniOSObj;
	private Image facebookButtoniOSImageClass;
	public GameObject removeAdsButtoniOSObj;
	private Image removeAdsButtoniOSImageClass;
	/// <summary>
	/// Animators on the two remove-ads tabs; only the Android one receives the PressButtonUp and
	/// PressButtonDown triggers in PressRemoveAdsTab.
	/// </summary>
	private Animator animatoriOS;
    //from rewardshowoff coroutine
    private bool BestTimeAchieved;
    /// <summary>
    /// Holds the looping yoyo highlight on the leaderboard button so PressButtonReplay can kill it;
    /// the ButtonHighlight coroutine ends after one frame, while the sequence lives on inside
    /// HOTween.
    /// </summary>
    private Sequence HoTweenButtonHighlightSequence;

	//Google Play
	private GameObject playServiceObj;
	private PlayServiceBehavior playServiceBehaviorClass;
	public GameObject leaderboardButtonAndroidObj;
	private Image leaderboardButtonAndroidImageClass;
	public GameObject achievementButtonAndroidObj;
	private Image achievementButtonAndroidImageClass;
	private GameObject androidAdObj;
	private AndroidAdBehavior androidAdBehaviorClass;
	public GameObject twitterButtonAndroidObj;
	private Image twitterButtonAndroidImageClass;
	public GameObject facebookButtonAndroidObj;
	private Image facebookButtonAndroidImageClass;
	public GameObject removeAdsButtonAndroidObj;
	private Image removeAdsButtonAndroidImageClass;
	private Animator animatorAndroid;

	//Score Keeping
	public float currentTime;
	/// <summary>
	/// Highest currentTime stored by SaveGame after currentTime is capped at 600; a positive value
	/// on Start marks the player as past the first play.
	/// </summary>
	public float bestTime;
	
	//Save Game
	public int numOfPlays;
	/// <summary>
	/// Each reward flag is 0 or 1 and goes through ES2; earning a higher medal sets every lower
	/// flag to 1 too.
	/// </summary>
	public int bronzeRewardEarned;
	public int silverRewardEarned;
	public int goldRewardEarned;
	public int platinumRewardEarned;
	public int perseveranceRewardEarned;
	/// <summary>
	/// 0 keeps ads on and 1 marks them removed; only these two values are tested anywhere in this
	/// class.
	/// </summary>
	public int removeAdsPurchased;

	//Title Screen
	private TOD_Sky sky;
	private bool lensFlareEnabledPrev;
	private GameObject weatherManagerObj;
	private WeatherManager weatherManagerClass;
	private GameObject difficultyManagerObj;
	private DifficultyManager difficultyManagerClass;
	public GameObject textTitleObj;
	private TextMeshProUGUI textMeshProTitleClass;
	private GameObject textTimerObj;
	private TextMeshProUGUI textMeshProTimerClass;
	private TimerMenuSystem timerMenuSystemClass;
	public GameObject textMeshProTouchRightObj;
	private TextMeshProUGUI textMeshProTouchRightClass;
	public GameObject textMeshProTouchLeftObj;
	private TextMeshProUGUI textMeshProTouchLeftClass;
	public GameObject textMeshProDisplayPlayerRankObj;
	private TextMeshProUGUI textMeshProDisplayPlayerRankClass;
	public GameObject textMeshProDisplayBestTimeObj;
	private TextMeshProUGUI textMeshProDisplayBestTimeClass;
	public GameObject thumbLeftObj;
	public GameObject thumbRightObj;
	public GameObject thumbLeftSwipeObj;
	public GameObject thumbRightSwipeObj;
	private Image thumbLeftImageClass;
	private Image thumbRightImageClass;
	private Image thumbLeftSwipeImageClass;
	private Image thumbRightSwipeImageClass;
	/// <summary>
	/// Set while a leaderboard rank is being typed out; GamePlay, PressButtonHome and
	/// PressButtonReplay use it to hide the rank and best-time text and stop the teletype
	/// coroutine.
	/// </summary>
	public bool displayRankTeletypeOn;
	public GameObject canvasTitle;
	public GameObject canvasGamePlay;
	
	//Player Setup
	public GameObject playerObjPrefab;
	private Vector3 playerStartPos;
	private GameObject thisPlayerObjPrefab;
	private PlayerController playerControllerClass;
	private GameObject playerAnimationControllerObj;
	private PlayerAnimation playerAnimationClass;
	/// <summary>
	/// Raised by PlayerExecution and reset by SceneSetup at the start of every run.
	/// </summary>
	public bool playerIsElectrocuted;
	/// <summary>
	/// True while PlayerFreezeControl waits out the freeze lifetime; SceneSetup also clears it.
	/// </summary>
	public bool playerIsFrozen;

	//Balance Beams
	public GameObject balanceBeamsObjPrefab;
	private GameObject thisBalanceBeamsObjPrefab;
	/// <summary>
	/// Filled from the current beams instance only when MakeBalanceBeamsFall runs, so they hold
	/// components of the latest run.
	/// </summary>
	private BoxCollider[] beamBoxColliders;
	private Rigidbody[] beamRigidBodies;
	private HingeJoint[] beamHingeJoints;
	
	//Cut Scene, Camera Animation Handler
	private GameObject titleScreenCameraAndPathObj;
	private GameObject titleScreenCameraObj;
	private CameraPathAnimator titleCameraPathClass;
	private GameObject gameplayCameraObj;
	private GameObject playerCameraTarget;
	private GameObject ragdollCameraTarget;
	/// <summary>
	/// The follower and the orbit camera on the gameplay camera take turns: the orbit camera runs
	/// during play, and the follower takes over once the ragdoll is out.
	/// </summary>
	private FollowTarget mainCameraObjFollowTargetClass;
	private KGFOrbitCam mainCameraClass;
	public GameObject cutscenePanelTop;
	public GameObject cutScenePanelBottom;
	private Image cutScenePanelTopImageClass;
	private Image cutScenePanelBottomImageClass;
	
	//Sounds and Effects
	public ParticleSystem SprayLeft;
	public ParticleSystem SprayRight;
	public bool sprayParticlesOn; //bool to instantiate spray particles from the title scene.
	public ParticleSystem ElectrocutionParticles;
	private ParticleSystem thisElectrocutionParticles;
	public AudioClip[] gruntSnds;
	private AudioSource thisGruntSndsAudioSource;
	public AudioClip teeterSnd;
	public float timeToStartLandingSnd;
	public float timeToStartTeeterSnd;
	public AudioSource splashAudioSource;
	private AudioSource thisSplashAudioSource;
	public AudioSource themeMusicAudioSource;
	private AudioSource thisThemeMusicAudioSource;
	public bool themeMusicOff; //bool to trigger theme music off from the title scene.
	private WaitForSeconds waitForSecondsFirstDelay; //Play Landing Snd Coroutine
	private WaitForSeconds waitForSecondsSecondDelay; //Teeter Camera Zoom transition, Play Teeter Snd.
	
	//Cut Scene Ragdoll Setup
	public GameObject hatObjPrefab;
	public GameObject hammerObjPrefab;
	public GameObject ragdollObjPrefab;
	private GameObject thisRagdollObjPrefab;
	/// <summary>
	/// The spawned player's model, found by tag in RagdollSetup; its bone transforms are the
	/// masters whose pose and motion the ragdoll receives.
	/// </summary>
	private GameObject playerModelForTransformComparison;
	private GameObject ragdollHatObj;
	private GameObject ragdollHammerObj;
	private GameObject thisHatObjPrefab;
	private GameObject thisHammerObjPrefab;
	
	/// <summary>
	/// Gates FixedUpdate's momentum sampling; RagdollSetup sets it only after every check passes,
	/// and SceneSetup and RewardShowOff clear it before destroying the ragdoll.
	/// </summary>
	private bool runRagdollUpdate;
	
	//Internal variables
	private Transform[] masterTransforms;	//simulates position on this gameobject
	private Transform[] slaveTransforms;	//position is applied on the ragdoll
	
	//Internal variables
	//stuff you don't need to change in editor
	//array in step with master/slave transforms
	//but only for transforms that have rigidbody
	private Transform[] masterRigidTransforms = new Transform[1];
	/// <summary>
	/// These four arrays and slaveRigidTransforms start at length 1 and are resized by RagdollSetup
	/// to the ragdoll's rigidbody count; index i in each refers to the same bone pair.
	/// </summary>
	private Vector3[] lastMasterRigidPositions = new Vector3[1];
	private Vector3[] masterRigidVelocities = new Vector3[1];
	private Vector3[] masterRigidAngularVelocities = new Vector3[1];
	private Quaternion[] lastMasterRigidRotations = new Quaternion[1];
	//transform array in step with the master rigidbody array
	public Transform[] slaveRigidTransforms = new Transform[1];
	
	//Internal variables
	public float gravityMultiplier = 2;
	/// <summary>
	/// Blend factor applied every physics step to the sampled velocity; 0 turns sampling off and
	/// makes GoRagdoll give the ragdoll zero velocity and spin.
	/// </summary>
	[Range(0, 1)]
	public float veclocityLerp = 0.2f;		// how much forward/rotational force to pass to the corpse
	/// <summary>
	/// Scales the sampled angular velocity when it is handed to the ragdoll; 0 skips rotation
	/// sampling and gives zero spin, while 1 passes it unchanged.
	/// </summary>
	[Range(0, 1)]
	public float keepAngularMomentum = 0.4f;
	/// <summary>
	/// Both drag values are set on every ragdoll rigidbody in RagdollSetup and again in GoRagdoll,
	/// so edits made during a run take effect at the moment of death.
	/// </summary>
	[Range(0, 240)]
	public float angularDrag = 30;
	[Range(0, 4)]
	public float drag = 0.5f;
	
	/// <summary>
	/// False while the ragdoll is hidden and FixedUpdate samples the live bones. GoRagdoll sets it,
	/// after which FixedUpdate only adds extra gravity and PlayerElectrocutionControl no longer
	/// switches to Ragdoll.
	/// </summary>
	public bool ragdolled;
	/// <summary>
	/// Raised well above Unity's default rigidbody cap, so a tumbling ragdoll can keep a fast spin.
	/// </summary>
	private float maxAngularVelocity = 100;
	
	// whether to use gravity for the corpse ("bones") or not
	private bool useGravity = true;
	
	/// <summary>
	/// Set when RagdollSetup finds bone counts or joints it cannot pair; FixedUpdate then does
	/// nothing.
	/// </summary>
	private bool userNeedsToAssignStuff;
	
	//UI Buttons
	public GameObject homeButtonObj;
	private Image homeButtonImageClass;
	public GameObject replayButtonObj;
	private Image replayButtonImageClass;
	public GameObject playButtonObj;
	private Image playButtonImageClass;
	/// <summary>
	/// buttonIsUp and buttonIsDown flip together in PressRemoveAdsTab. They start false and true,
	/// so the first press takes the second branch and opens the remove-ads panel.
	/// </summary>
	private bool buttonIsUp; //remove Ads Button
	/// <summary>
	/// Target alpha for ButtonFadeIn; one instance alone, stepping 0.005 per frame, needs 140
	/// frames to reach it.
	/// </summary>
	private float finalButtonAlpha = 0.7f;
	/// <summary>
	/// Shared by every ButtonFadeIn and ButtonFadeOut instance, so fades running at the same time
	/// add to and read one alpha.
	/// </summary>
	private Color imageColor = new Color(1, 1, 1, 0);
	private bool buttonIsDown = true;
	public GameObject settingsPanelObj;
	private Image settingsPanelImageClass;
	public GameObject settingsButtonObj;
	private Image settingsButtonImageClass;
	public GameObject closeButtonObj;
	public GameObject controlsToggleObj;
	private Image controlsToggleImageClass;
	public GameObject muteToggleObj;
	private Image muteToggleImageClass;
	public GameObject creditsToggleObj;
	private Image creditsToggleImageClass;
	
	public GameObject controlsPanelObj;
	public GameObject creditsPanelObj;

	//Explosion Scene
	public GameObject explosionScenePrefab;
	private GameObject thisExplosionScenePrefab;
	public GameObject triggerBirdsPrefab1;
	private GameObject thisTriggerBirdsPrefab1;
	public GameObject triggerBirdsPrefab2;
	private GameObject thisTriggerBirdsPrefab2;
	public GameObject BurnMarkDecals;
	/// <summary>
	/// While true, the title screen keeps BurnMarkDecals active. ExplosionSceneBirdsSetup and
	/// SceneSetup reset it to false, which makes the title screen hide the decals again.
	/// </summary>
	public bool triggerTitleSceneExplosion;

	//Rewards
	public GameObject rewardsCameraAndPathObj;
	private GameObject rewardsCameraObj;
	/// <summary>
	/// Plays needed for the perseverance achievement; SaveGame checks it only while numOfPlays is
	/// below 1001.
	/// </summary>
	public int perserveranceRewardCount = 1000;
	public float bronzeRewardTime;
	public float silverRewardTime;
	public float goldRewardTime;
	public float platinumRewardTime;
	public GameObject bronzeRewardPrefab;
	public GameObject silverRewardPrefab;
	public GameObject goldRewardPrefab;
	public GameObject platinumRewardPrefab;
	private GameObject thisBronzeRewardEarnedObj;
	private GameObject thisSilverRewardEarnedObj;
	private GameObject thisGoldRewardEarnedObj;
	private GameObject thisPlatinumRewardEarnedObj;
	public GameObject fireworksObj;
    private CameraPathAnimator rewardsCameraPathClass;
	
	//Title Screen Rewards Display
	public GameObject bronzeRewardDisplay;
	public GameObject silverRewardDisplay;
	public GameObject goldRewardDisplay;
	public GameObject platinumRewardDisplay;
	private GameObject thisBronzeRewardDisplayTitleScreen;
	private GameObject thisSilverRewardDisplayTitleScreen;
	private GameObject thisGoldRewardDisplayTitleScreen;
	private GameObject thisPlatinumRewardDisplayTitleScreen;
	/// <summary>
	/// One-shot flag: the title screen builds and spins the medal displays once, and SceneSetup
	/// raises it again so they are rebuilt on the next return home.
	/// </summary>
	private bool spinDisplayRewardsTitleScreen = true;
	/// <summary>
	/// Raised by DisplayRewardNotification when a medal is earned mid-run; the Ragdoll state
	/// consumes it to start RewardShowOff.
	/// </summary>
	private bool rewardScreenOn;

	//Reward Notification
	public GameObject textRewardObj;
	private TextMeshProUGUI textRewardClass;
	/// <summary>
	/// rewardTextColor and rewardOutlineColor carry alpha between TextRewardFadeIn and
	/// TextRewardFadeOut, so the fade-out starts from whatever alpha the fade-in reached.
	/// </summary>
	private Color rewardTextColor = new Color(1, 1, 1, 0);
	private Color rewardOutlineColor = new Color(0, 0, 0, 1);
	
	private Transform gameplayCameraTransform;
	public GameObject bronzeMedalNoRibbonPrefab;
	public GameObject silverMedalNoRibbonPrefab;
	public GameObject goldMedalNoRibbonPrefab;
	public GameObject platinumMedalNoRibbonPrefab;
	
	//Android Back Button
	public GameObject CanvasAndroidBackButtonObj;
	public Image AndroidExitGroupImage;
	public CanvasGroup AndroidExitGroup;
	private bool backButtonPausedAudio;	// Only audio that the exit prompt paused is resumed, so a mute stays.


	/// <summary>
	/// Flow: TitleScreen, then GameplayStart on Play or Replay, then GamePlayStartSnds and GamePlay
	/// a frame apart. DeathFalling returns to GamePlay after one frame. Ragdoll runs once and parks
	/// in StartOver until Home or Replay.
	/// </summary>
	public enum SceneSequence {
		TitleScreen,
		GameplayStart,
		GamePlayStartSnds,
		GamePlay,
		StartOver,
		DeathFalling,
		Ragdoll
	}

	/// <summary>
	/// Every value except MaintainCurrent is consumed by Update within a single frame.
	/// </summary>
	public enum CameraZoom {
		Teeter,
		GameplayMain,
		Electrocution,
		LightningStrikeWBall,
		MaintainCurrent
	}
	
	/// <summary>
	/// EasyTouchStart is chosen on each run start, and SceneSetup turns EasyTouchRun back into it;
	/// Keyboard comes only from keyboardControlsOn.
	/// </summary>
	public enum ControlScheme {
		Keyboard,
		EasyTouchStart,
		EasyTouchRun
	}
	public ControlScheme controlScheme = ControlScheme.EasyTouchStart;
	
	//TEXT SETTINGS
	private Color textColor  = new Color(1, 1, 1,0f);
	/// <summary>
	/// textColor and outlineColor are shared by TextFadeIn, TextFadeInFast, TextFadeOut and
	/// TouchObjectsFadeOut, so a fade-out continues from the alpha the last fade-in left here.
	/// </summary>
	private Color outlineColor = new Color(0, 0, 0, 1);
	private Color32 setOutlineColor = new Color32(0, 0, 0, 255);
	/// <summary>
	/// Face alpha at which text fade-ins stop; stepping 0.01 per frame, TextFadeIn takes about 60
	/// frames, and TextFadeInFast about 12.
	/// </summary>
	public float finalTxtAlpha=0.6f;
	
	//CAMERA SETTINGS
	public float cameraTeeterZoom = 7;
	/// <summary>
	/// Zoom targets written to itsTargetZoom. A run opens at the teeter zoom of 7, and
	/// PlayTeeterSnd moves it to 10 after timeToCameraGamplayZoom seconds.
	/// </summary>
	public float cameraGameplayZoom = 10;
	public float cameraElectrocutionZoom = 5;
	public float cameraKillerObjectsZoom = 12;
	public float timeToCameraGamplayZoom = 1.5f;

	//SOUNDS SETUP
	public float sprayFinalVolume = 1;
	/// <summary>
	/// Volumes the spray and theme fade-ins climb to; theme music rises 0.1 per frame, so it
	/// reaches 0.8 in about eight frames.
	/// </summary>
	public float themeMusicFinalVol = 0.8f;
	
	/// <summary>
	/// Collects references once. Every tag looked up here must exist on an active object, and every
	/// assigned object must carry the named component, or the chained GetComponent calls throw
	/// before the game starts.
	/// </summary>
	void Awake(){
		
		gameCenterObj = GameObject.FindGameObjectWithTag("GameCenter");
		gameCenterBehaviorClass = gameCenterObj.GetComponent<GameCenterBehavior>();
		iAdObj = GameObject.FindGameObjectWithTag("iAd");
		iAdBehaviorClass = iAdObj.GetComponent<iAdBehavior>();
		leaderboardButtoniOSImageClass = leaderboardButtoniOSObj.GetComponent<Image>();
		achievementButtoniOSImageClass = achievementButtoniOSObj.GetComponent<Image>();
		twitterButtoniOSImageClass = twitterButtoniOSObj.GetComponent<Image>();
		facebookButtoniOSImageClass = facebookButtoniOSObj.GetComponent<Image>();
		removeAdsButtoniOSImageClass = removeAdsButtoniOSObj.GetComponent<Image>();
		animatoriOS = removeAdsButtoniOSObj.GetComponent<Animator>();
		
		playServiceObj = GameObject.FindGameObjectWithTag("PlayService");
		playServiceBehaviorClass = playServiceObj.GetComponent<PlayServiceBehavior>();
		leaderboardButtonAndroidImageClass = leaderboardButtonAndroidObj.GetComponent<Image>();
		achievementButtonAndroidImageClass = achievementButtonAndroidObj.GetComponent<Image>();
		androidAdObj = GameObject.FindGameObjectWithTag("AndroidAd");
		androidAdBehaviorClass = androidAdObj.GetComponent<AndroidAdBehavior>();
		twitterButtonAndroidImageClass = twitterButtonAndroidObj.GetComponent<Image>();
		facebookButtonAndroidImageClass = facebookButtonAndroidObj.GetComponent<Image>();
		removeAdsButtonAndroidImageClass = removeAdsButtonAndroidObj.GetComponent<Image>();
		animatorAndroid = removeAdsButtonAndroidObj.GetComponent<Animator>();
		
		// Keeps the device screen awake during play; OnApplicationQuit restores the system
		// setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Switches on immersive mode through the ImmersiveMode singleton before anything is shown.
		SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();

		// The gameplay camera has to be found while it is still active, because tag lookups skip
		// inactive objects; Start deactivates it afterwards.
		gameplayCameraObj = GameObject.FindGameObjectWithTag("MainCamera");
		gameplayCameraTransform = gameplayCameraObj.transform;
		titleScreenCameraObj = GameObject.FindGameObjectWithTag("TitleScreenCamera");
		titleScreenCameraAndPathObj = GameObject.FindGameObjectWithTag("PathCamera");
		rewardsCameraObj = GameObject.FindGameObjectWithTag("RewardsCamera");

		textTimerObj = GameObject.FindGameObjectWithTag("Timer");
		playerCameraTarget = GameObject.FindGameObjectWithTag("PlayerCameraTarget");
		timerMenuSystemClass = textTimerObj.GetComponent<TimerMenuSystem>();
		textMeshProTimerClass = textTimerObj.GetComponent<TextMeshProUGUI>();
		textMeshProTitleClass = textTitleObj.GetComponent<TextMeshProUGUI>();
		textMeshProTouchRightClass = textMeshProTouchRightObj.GetComponent<TextMeshProUGUI>();
		textMeshProTouchLeftClass = textMeshProTouchLeftObj.GetComponent<TextMeshProUGUI>();
		textMeshProDisplayPlayerRankClass = textMeshProDisplayPlayerRankObj.GetComponent<TextMeshProUGUI>();
		textMeshProDisplayBestTimeClass = textMeshProDisplayBestTimeObj.GetComponent<TextMeshProUGUI>();
		rewardsCameraPathClass = rewardsCameraAndPathObj.GetComponentInChildren<CameraPathAnimator>();

		cutScenePanelTopImageClass = cutscenePanelTop.GetComponent<Image>();
		cutScenePanelBottomImageClass = cutScenePanelBottom.GetComponent<Image>();
		settingsPanelImageClass = settingsPanelObj.GetComponent<Image>();
		homeButtonImageClass = homeButtonObj.GetComponent<Image>();
		replayButtonImageClass = replayButtonObj.GetComponent<Image>();
		settingsButtonImageClass = settingsButtonObj.GetComponent<Image>();
		controlsToggleImageClass = controlsToggleObj.GetComponent<Image>();
		muteToggleImageClass = muteToggleObj.GetComponent<Image>();
		creditsToggleImageClass = creditsToggleObj.GetComponent<Image>();
		playButtonImageClass = playButtonObj.GetComponent<Image>();
		thumbLeftImageClass = thumbLeftObj.GetComponent<Image>();
		thumbRightImageClass = thumbRightObj.GetComponent<Image>();
		thumbLeftSwipeImageClass = thumbLeftSwipeObj.GetComponent<Image>();
		thumbRightSwipeImageClass = thumbRightSwipeObj.GetComponent<Image>();
		textRewardClass = textRewardObj.GetComponent<TextMeshProUGUI>();

		weatherManagerObj = GameObject.FindGameObjectWithTag("WeatherManager");
		weatherManagerClass = weatherManagerObj.GetComponent<WeatherManager>();
		difficultyManagerObj = GameObject.FindGameObjectWithTag("DifficultyManager");
		difficultyManagerClass = difficultyManagerObj.GetComponent<DifficultyManager>();
	}
	
	// Use this for initialization
	void Start () {
		// Falls back to the sky's static instance when none was assigned in the editor.
		if (!sky)
		{
			sky = TOD_Sky.Instance;
		}

		HOTween.Init(true, true, true);	//HOTween
		
		// This only stops the per-frame callbacks; Start keeps running below.
		if (playTestOnly){
			enabled = false;
		}

		// Forces the title camera on and the gameplay camera, reward camera, fireworks and reward
		// text off, whatever state the scene was saved in.
		if (!titleScreenCameraAndPathObj.activeSelf) {
			titleScreenCameraAndPathObj.SetActive(true);
		}
		
		if (gameplayCameraObj.activeSelf) {
			gameplayCameraObj.SetActive(false);
		}
		
		if (rewardsCameraAndPathObj.activeSelf) {
			rewardsCameraAndPathObj.SetActive(false);
		}
		
		if (fireworksObj.activeSelf) {
			fireworksObj.SetActive(false);
		}
		
		if (textRewardObj.activeSelf) {
			textRewardObj.SetActive(false);
		}

		// Must run before the ad checks and the bestTime test below, which read the loaded values.
		LoadGame();
		
		// With ads on, this hides the exit prompt and the iOS remove-ads button, fades in the
		// Android one and creates the banner hidden. With ads removed, both remove-ads buttons are
		// switched off.
		if (removeAdsPurchased == 0) {
			AndroidExitGroup.alpha = 0;
			CanvasAndroidBackButtonObj.SetActive(false);
			if (removeAdsButtoniOSObj.activeSelf) {
				removeAdsButtoniOSObj.SetActive(false);
			}
            StartCoroutine("ButtonFadeIn", removeAdsButtonAndroidImageClass);
            androidAdBehaviorClass.BannerCreateAndHide();
		}
		else if (removeAdsPurchased == 1) {
			removeAdsButtoniOSObj.SetActive(false);
			removeAdsButtonAndroidObj.SetActive(false);
		}

		spinDisplayRewardsTitleScreen = true;

		// A stored best time means a run was finished before, so the timer leaves first-play mode;
		// SceneSetup also uses firstPlay to choose clear weather.
		if (bestTime > 0) {
			timerMenuSystemClass.firstPlay = false;
		}

		// Title text and touch hints start fully transparent so the fade-in coroutines below begin
		// from alpha 0.
		textMeshProTitleClass.faceColor = new Color32(255,255,255,0);
		textMeshProTitleClass.outlineColor = setOutlineColor;
		textMeshProTitleClass.outlineWidth = 0.15f;
		textMeshProTouchRightClass.faceColor = new Color32(255,255,255,0);
		textMeshProTouchLeftClass.faceColor = new Color32(255,255,255,0);
		thumbLeftImageClass.color = new Color(1,1,1,0);
		thumbRightImageClass.color = new Color(1,1,1,0);
		thumbLeftSwipeImageClass.color = new Color(1,1,1,0);
		thumbRightSwipeImageClass.color = new Color(1,1,1,0);
		StartCoroutine("TextFadeIn", textMeshProTitleClass);
		StartCoroutine("ButtonFadeIn", playButtonImageClass);
		
		thisSplashAudioSource = splashAudioSource;
		thisThemeMusicAudioSource = themeMusicAudioSource;
		// The component's own AudioSource plays the grunts, the landing sound and, in
		// PlayTeeterSnd, the teeter sound.
		thisGruntSndsAudioSource = audio;
		titleCameraPathClass = titleScreenCameraAndPathObj.GetComponentInChildren<CameraPathAnimator>();
		mainCameraClass = gameplayCameraObj.GetComponent<KGFOrbitCam>();
		mainCameraObjFollowTargetClass = gameplayCameraObj.GetComponent<FollowTarget>();
		
		// The title screen opens at hour 8 of the sky cycle with clear weather and scattered
		// clouds, and time keeps moving.
		sky.Cycle.Hour = 8.0f;
		sky.Components.Time.ProgressTime = true;
		sky.Components.Weather.Weather = TOD_WeatherType.Clear; 
		sky.Components.Weather.Clouds = TOD_CloudType.Scattered;

		if (keyboardControlsOn) {
			Debug.Log ("You Have Keyboard Only Selected!");
		}
	}
	
	/// <summary>
	/// Each frame runs the scene state machine, then the zoom command, then the back-key check.
	/// </summary>
	void Update() {
		switch (sceneSequence) {
		case SceneSequence.TitleScreen:
			// sprayParticlesOn and themeMusicOff are public one-shot triggers; each is cleared in
			// the same frame it is handled, so its coroutines start once.
			if (sprayParticlesOn) {
				if (!titleAudioOff) {
					StartCoroutine("SprayParticlesOn");
					StartCoroutine("ThemeMusicFadeIn");
				}
				ExplosionSceneBirdsSetup();
				sprayParticlesOn = false;
			}
			if (themeMusicOff) {
				StartCoroutine("ThemeMusicFadeOut");
				ExplosionSceneBirdsDestroy();
				themeMusicOff = false;
			}
			// Builds displays for the earned medals and starts their staggered spin, once per
			// return to the title screen.
			if (spinDisplayRewardsTitleScreen) {
				DisplayRewardsTitleScreen();
				SpinDisplayRewardsTitleScreen();
				spinDisplayRewardsTitleScreen = false;
			}

			// These checks are repeated every frame on the title screen, so returning home from
			// any state restores the title camera and canvas.
			if (!titleScreenCameraAndPathObj.activeSelf) {
				titleScreenCameraAndPathObj.SetActive(true);
			}
			if (gameplayCameraObj.activeSelf) {
				gameplayCameraObj.SetActive(false);
			}
			if (canvasGamePlay.activeSelf) {
				canvasGamePlay.SetActive(false);
			}
			if (!canvasTitle.activeSelf) {
				canvasTitle.SetActive(true);
			}
			if (rewardsCameraAndPathObj.activeSelf) {
				rewardsCameraAndPathObj.SetActive(false);
			}
			
			if (triggerTitleSceneExplosion) {
				if (!BurnMarkDecals.activeSelf) {
					BurnMarkDecals.SetActive(true);
				}
			}
			else if (BurnMarkDecals.activeSelf) {
				BurnMarkDecals.SetActive(false);
			}
			break;
			
		// Runs for one frame. It swaps to the gameplay camera and canvas, rebuilds the run through
		// SceneSetup, then moves on so the setup is not repeated.
		case SceneSequence.GameplayStart:
			if (removeAdsPurchased == 0) {
				androidAdBehaviorClass.BannerHide();
			}
			if (titleScreenCameraAndPathObj.activeSelf) {
				titleScreenCameraAndPathObj.SetActive(false);
			}
			if (!gameplayCameraObj.activeSelf) {
				gameplayCameraObj.SetActive(true);
			}
			if (canvasTitle.activeSelf) {
				canvasTitle.SetActive(false);
			}
			SceneSetup();
			if (!canvasGamePlay.activeSelf) {
				canvasGamePlay.SetActive(true);
			}
			if (rewardsCameraAndPathObj.activeSelf) {
				rewardsCameraAndPathObj.SetActive(false);
			}
			sceneSequence = SceneSequence.GamePlayStartSnds;
			break;
			
		// Starts the delayed landing and teeter sounds once and hands over to GamePlay on the next
		// frame.
		case SceneSequence.GamePlayStartSnds:
			if (removeAdsPurchased == 0) {
				androidAdBehaviorClass.BannerHide();
			}
			StartCoroutine("PlayLandingSnd");
			StartCoroutine("PlayTeeterSnd");
			sceneSequence = SceneSequence.GamePlay;
			break;
			
		case SceneSequence.GamePlay:
			//Player Has Tapped Within timer frame
			if (textMeshProTouchRightObj.activeSelf && Input.GetMouseButtonDown(0)) {
				// A tap while the touch hints are shown fades them out; on mobile a touch also
				// reports as mouse button 0.
				StartCoroutine("TouchObjectsFadeOut");
			}
			// Any rank teletype still showing from the previous run is hidden as soon as play
			// resumes.
			if (displayRankTeletypeOn) {
				textMeshProDisplayPlayerRankObj.SetActive(false);
				textMeshProDisplayBestTimeObj.SetActive(false);
				StopCoroutine("DisplayPlayerRankTeleType");
				displayRankTeletypeOn = false;
			}
			break;
			
		// Runs for one frame when the player falls. It shows the banner, turns off the orbit
		// script and parents the camera to the player's animation controller, so the camera
		// follows the fall while RotateCamera tilts it.
		case SceneSequence.DeathFalling:
			if (removeAdsPurchased == 0) {
				androidAdBehaviorClass.BannerShow();
			}
			mainCameraClass.enabled = false;
			gameplayCameraObj.transform.parent = playerAnimationControllerObj.transform;
			StartCoroutine("RotateCamera");
			// Frees the beams so they drop with the player.
			MakeBalanceBeamsFall();
			// Returns to GamePlay rather than Ragdoll; the Ragdoll state has to be requested
			// separately.
			sceneSequence = SceneSequence.GamePlay;
			break;
			
		case SceneSequence.Ragdoll:
			// Runs once. It plays the death animation, swaps in the hidden ragdoll with the
			// player's momentum, then builds the end-of-run screen.
			playerControllerClass.animState.dead = true; // this sets the death animation. see AnimationState.cs for all available animations.		
			GoRagdoll();
			thisGruntSndsAudioSource.PlayOneShot(gruntSnds[Random.Range(0,gruntSnds.Length)]);
			// Has to follow GoRagdoll, because the ragdoll camera target it looks up by tag can
			// only be found once the ragdoll is active.
			FollowRagdoll();
			cutScenePanelTopImageClass.enabled = false;
			cutScenePanelTopImageClass.enabled = true;
			cutScenePanelBottomImageClass.enabled = false;
			cutScenePanelBottomImageClass.enabled = true;
			// The letterbox panels grow from 0 to a quarter fill over 1.5 seconds.
			HOTween.To(cutScenePanelTopImageClass, 1.5f,"fillAmount", 0.25f, false, EaseType.EaseOutSine, 0);
			HOTween.To(cutScenePanelBottomImageClass, 1.5f,"fillAmount", 0.25f, false, EaseType.EaseOutSine, 0);
			if (!homeButtonObj.activeSelf) {
				homeButtonObj.SetActive(true);
				StartCoroutine("ButtonFadeIn", homeButtonImageClass);
			}
			if (!replayButtonObj.activeSelf) {
				replayButtonObj.SetActive(true);
				StartCoroutine("ButtonFadeIn", replayButtonImageClass);
			}
			if (textMeshProTouchLeftObj.activeSelf || textMeshProTouchRightObj.activeSelf 
			    || thumbLeftObj.activeSelf || thumbLeftObj.activeSelf
			    || thumbLeftSwipeObj.activeSelf || thumbRightSwipeObj.activeSelf) {
				textMeshProTouchLeftObj.SetActive(false);
				textMeshProTouchRightObj.SetActive(false);
				thumbLeftObj.SetActive(false);
				thumbRightObj.SetActive(false);
				thumbLeftSwipeObj.SetActive(false);
				thumbRightSwipeObj.SetActive(false);
			}
			// Stops the timer; SaveGame then counts the play and compares currentTime with
			// bestTime.
			timerMenuSystemClass.StopTimer();
			SaveGame();
			// Only when a medal was earned this run; RewardShowOff then takes over the buttons and
			// camera.
			if (rewardScreenOn) {
				StartCoroutine("RewardShowOff");
				rewardScreenOn = false;
			}
			if (!settingsButtonObj.activeSelf) {
				settingsButtonObj.SetActive(true);
				StartCoroutine("ButtonFadeIn", settingsButtonImageClass);
			}
			
			//iOS Buttons
			leaderboardButtoniOSObj.SetActive(false);
			achievementButtoniOSObj.SetActive(false);
			twitterButtoniOSObj.SetActive(false);
			facebookButtoniOSObj.SetActive(false);

			//Android Buttons
			if (!leaderboardButtonAndroidObj.activeSelf) {
				// The leaderboard button pulses instead of fading in when this run set a new best
				// time.
				leaderboardButtonAndroidObj.SetActive(true);
				if (BestTimeAchieved) {
					StartCoroutine("ButtonHighlight", leaderboardButtonAndroidImageClass);
				}
				else {
					StartCoroutine("ButtonFadeIn", leaderboardButtonAndroidImageClass);
				}
			}
			if (!achievementButtonAndroidObj.activeSelf) {
				achievementButtonAndroidObj.SetActive(true);
				StartCoroutine("ButtonFadeIn", achievementButtonAndroidImageClass);
			}
			if (!twitterButtonAndroidObj.activeSelf) {
				twitterButtonAndroidObj.SetActive(true);
				StartCoroutine("ButtonFadeIn", twitterButtonAndroidImageClass);
			}
			if (!facebookButtonAndroidObj.activeSelf) {
				facebookButtonAndroidObj.SetActive(true);
				StartCoroutine("ButtonFadeIn", facebookButtonAndroidImageClass);
			}

			// The player object goes now. The ragdoll, beams, hat and hammer stay until SceneSetup
			// or RewardShowOff removes them.
			Destroy(thisPlayerObjPrefab);
			// StartOver does nothing, so the end-of-run screen stays until a button changes the
			// state.
			sceneSequence = SceneSequence.StartOver;
			break;
		
		case SceneSequence.StartOver:
			break;
		}
		// Each zoom command is applied once and then reset. For example, PlayerFreezeControl sets
		// Electrocution, giving a target of 5, and later sets GameplayMain, giving 10.
		switch (cameraZoom) {
		
		case CameraZoom.Teeter:
			mainCameraClass.itsTargetZoom = cameraTeeterZoom;
			cameraZoom = CameraZoom.MaintainCurrent;
			break;
			
		case CameraZoom.GameplayMain:
			mainCameraClass.itsTargetZoom = cameraGameplayZoom;
			cameraZoom = CameraZoom.MaintainCurrent;
			break;
			
		case CameraZoom.LightningStrikeWBall:
			mainCameraClass.itsTargetZoom = cameraKillerObjectsZoom;
			cameraZoom = CameraZoom.MaintainCurrent;
			break;
			
		case CameraZoom.Electrocution:
			mainCameraClass.itsTargetZoom = cameraElectrocutionZoom;
			cameraZoom = CameraZoom.MaintainCurrent;
			break;
		
		case CameraZoom.MaintainCurrent:
			break;
		}
		
		// Escape is what the Android back key reports. Time stops, so both tweens run independent
		// of time scale to open the exit prompt over 0.25 seconds. Audio is paused only if it was
		// playing, and the flag records that.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			CanvasAndroidBackButtonObj.SetActive(true);
			Time.timeScale = 0;
			HOTween.To(AndroidExitGroupImage, 0.25f, new TweenParms().Prop("fillAmount", 1f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			HOTween.To(AndroidExitGroup, 0.25f, new TweenParms().Prop("alpha", 1f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			if (!AudioListener.pause) {
				AudioListener.pause = true;
				backButtonPausedAudio = true;
			}
		}
	}

	public void PressExitGameButton() {
		Application.Quit();
	}

	/// <summary>
	/// Restores time and closes the prompt with time-independent tweens, deactivating its canvas
	/// when the fill tween completes; audio resumes only if the prompt paused it.
	/// </summary>
	public void PressReturnButton() {
		Time.timeScale = 1;
		HOTween.To(AndroidExitGroupImage, 0.25f, new TweenParms().Prop("fillAmount", 0f).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(DisableAndroidBackButtonCanvas));
		HOTween.To(AndroidExitGroup, 0.25f, new TweenParms().Prop("alpha", 0f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		if (backButtonPausedAudio) {
			AudioListener.pause = false;
			backButtonPausedAudio = false;
		}
	}
	
	/// <summary>
	/// Callback for the closing fill tween, so the canvas stays visible until the fade finishes.
	/// </summary>
	private void DisableAndroidBackButtonCanvas() {
		CanvasAndroidBackButtonObj.SetActive(false);
	}

	/// <summary>
	/// Destroys any exisitng title scene birds.
	/// Instantiates new sets of title scene birds.
	/// Homepage is made of separate scene with many sets of birds that trigger flying animation.
	/// Too many birds caused lag, so had to separate into smaller scenes.
	/// </summary>
	void ExplosionSceneBirdsSetup() {
		
		if (thisExplosionScenePrefab != null) {
			Destroy(thisExplosionScenePrefab);
		}
		if (thisTriggerBirdsPrefab1 != null) {
			Destroy(thisTriggerBirdsPrefab1);
		}
		if (thisTriggerBirdsPrefab2 != null) {
			Destroy(thisTriggerBirdsPrefab2);
		}
		
		// Resetting the explosion trigger makes the title screen hide the burn decals until the
		// new scene raises the trigger.
		triggerTitleSceneExplosion = false;
		
		thisExplosionScenePrefab = Instantiate(explosionScenePrefab) as GameObject;
		thisTriggerBirdsPrefab1 = Instantiate(triggerBirdsPrefab1) as GameObject;
		thisTriggerBirdsPrefab2 = Instantiate(triggerBirdsPrefab2) as GameObject;
	}
	
	/// <summary>
	/// The same cleanup as the start of ExplosionSceneBirdsSetup, without rebuilding.
	/// </summary>
	void ExplosionSceneBirdsDestroy() {
		
		if (thisExplosionScenePrefab != null) {
			Destroy(thisExplosionScenePrefab);
		}
		if (thisTriggerBirdsPrefab1 != null) {
			Destroy(thisTriggerBirdsPrefab1);
		}
		if (thisTriggerBirdsPrefab2 != null) {
			Destroy(thisTriggerBirdsPrefab2);
		}
	}
	
	/// <summary>
	/// Scene Setup.
	/// Called when gameplay starts.
	/// This is mainly used to clean garbage left over from the last gameplay
	/// </summary>
	void SceneSetup() {

		// Raised here so the next visit to the title screen rebuilds the medal displays.
		spinDisplayRewardsTitleScreen = true;
		ExplosionSceneBirdsDestroy();
		textMeshProTimerClass.faceColor = new Color32(255,255,255,105);

		// Resets the shared text alphas so later fades begin from a transparent face and an opaque
		// outline.
		textColor.a = 0;
		outlineColor.a = 1;
		
		if (!BurnMarkDecals.activeSelf) {
			BurnMarkDecals.SetActive(true);
		}
		triggerTitleSceneExplosion = false;
		if (homeButtonObj.activeSelf) {
			homeButtonImageClass.color = new Color(1,1,1,0);
			homeButtonObj.SetActive(false);
		}
		if (replayButtonObj.activeSelf) {
			replayButtonImageClass.color = new Color(1,1,1,0);
			replayButtonObj.SetActive(false);
		}
		
		//iOS Buttons
		if (leaderboardButtoniOSObj.activeSelf) {
			leaderboardButtoniOSImageClass.color = new Color(1,1,1,0);
			leaderboardButtoniOSObj.SetActive(false);
		}
		if (achievementButtoniOSObj.activeSelf) {
			achievementButtoniOSImageClass.color = new Color(1,1,1,0);
			achievementButtoniOSObj.SetActive(false);
		}
		if (twitterButtoniOSObj.activeSelf) {
			twitterButtoniOSImageClass.color = new Color(1,1,1,0);
			twitterButtoniOSObj.SetActive(false);
		}
		if (facebookButtoniOSObj.activeSelf) {
			facebookButtoniOSImageClass.color = new Color(1,1,1,0);
			facebookButtoniOSObj.SetActive(false);
		}

		//Android Buttons
		if (leaderboardButtonAndroidObj.activeSelf) {
			leaderboardButtonAndroidImageClass.color = new Color(1,1,1,0);
			leaderboardButtonAndroidObj.SetActive(false);
		}
		if (achievementButtonAndroidObj.activeSelf) {
			achievementButtonAndroidImageClass.color = new Color(1,1,1,0);
			achievementButtonAndroidObj.SetActive(false);
		}
		if (twitterButtonAndroidObj.activeSelf) {
			twitterButtonAndroidImageClass.color = new Color(1,1,1,0);
			twitterButtonAndroidObj.SetActive(false);
		}
		if (facebookButtonAndroidObj.activeSelf) {
			facebookButtonAndroidImageClass.color = new Color(1,1,1,0);
			facebookButtonAndroidObj.SetActive(false);
		}
		
		if (settingsButtonObj.activeSelf) {
			settingsButtonImageClass.color = new Color(1,1,1,0);
			settingsButtonObj.SetActive(false);
		}
		if (settingsPanelObj.activeSelf) {
			settingsPanelObj.SetActive(false);
		}
		if (textMeshProDisplayPlayerRankObj.activeSelf) {
			textMeshProDisplayPlayerRankObj.SetActive(false);
		}
		if (textMeshProDisplayBestTimeObj.activeSelf) {
			textMeshProDisplayBestTimeObj.SetActive(false);
		}
		// A run always begins in EasyTouchStart unless keyboard controls were chosen.
		if (controlScheme == ControlScheme.EasyTouchRun) {
			controlScheme = ControlScheme.EasyTouchStart;
		}
		
		// Stops FixedUpdate's ragdoll sampling before the old ragdoll is destroyed; RagdollSetup
		// turns it back on for the new one.
		ragdolled = false;
		runRagdollUpdate = false;
		
		if (thisBalanceBeamsObjPrefab != null) {
			Destroy(thisBalanceBeamsObjPrefab);
		}
		if (thisRagdollObjPrefab != null) {
			Destroy(thisRagdollObjPrefab);
		}
		if (thisHatObjPrefab != null) {
			Destroy(thisHatObjPrefab);
		}
		if (thisHammerObjPrefab != null) {
			Destroy(thisHammerObjPrefab);
		}

		// Orbit camera on, ragdoll follower off, and zoom set to teeter for the new run's opening.
		mainCameraObjFollowTargetClass.enabled = false;
		mainCameraClass.enabled = true;
		cameraZoom = CameraZoom.Teeter;
		
		if (!cutscenePanelTop.activeSelf) {
			cutscenePanelTop.SetActive(true);
		}
		if (!cutScenePanelBottom.activeSelf) {
			cutScenePanelBottom.SetActive(true);
		}

		// Kills every HOTween tween, including leftover letterbox and medal tweens, before the
		// panels are reset to zero fill, so nothing overwrites the reset.
		HOTween.Kill();
		cutScenePanelTopImageClass.fillAmount = 0;
		cutScenePanelBottomImageClass.fillAmount = 0;
		
		//Reset Rewards Display Model
		if (thisBronzeRewardEarnedObj != null) {
			Destroy(thisBronzeRewardEarnedObj);
		}
		if (thisSilverRewardEarnedObj != null) {
			Destroy(thisSilverRewardEarnedObj);
		}
		if (thisGoldRewardEarnedObj != null) {
			Destroy(thisGoldRewardEarnedObj);
		}
		if (thisPlatinumRewardEarnedObj != null) {
			Destroy(thisPlatinumRewardEarnedObj);
		}

		// Cleared each run, so the leaderboard highlight only follows a run that set a new best
		// time.
		BestTimeAchieved = false;

		sky.Components.Time.ProgressTime = true;
		// Turns the sky to a random heading between 245 and 285 degrees each run.
		sky.transform.localRotation = Quaternion.Euler(0, Random.Range(245f,285f), 0);
		// The first play always gets clear weather; later plays let the weather manager pick.
		if (timerMenuSystemClass.firstPlay) {
			sky.Components.Weather.Clouds = TOD_CloudType.Scattered; 
			sky.Components.Weather.Weather = TOD_WeatherType.Clear;
		}
		else {
			weatherManagerClass.weatherSetup();
		}
		
		// A fresh set of beams replaces the one destroyed above; MakeBalanceBeamsFall acts on this
		// instance.
		thisBalanceBeamsObjPrefab = Instantiate(balanceBeamsObjPrefab) as GameObject;
		
		//Destroy Electrocution Effect
		if (thisElectrocutionParticles != null) {
			Destroy(thisElectrocutionParticles.gameObject);
		}
		
		//Turn off any PlayerElectrocutionControl coroutines in case it is still running when game resets.
		StopCoroutine("PlayerElectrocutionControl");
		// The flags are reset after the electrocution coroutine is stopped, so a leftover timer
		// cannot switch the new run to Ragdoll.
		playerIsElectrocuted = false;
		playerIsFrozen = false;
		// The player has to be spawned before RagdollSetup, which finds the new player model by
		// tag and pairs its bones with the new ragdoll's.
		SpawnPlayerSetup();
		
		difficultyManagerClass.DifficultyManagerSetup();
		
		// The ragdoll is created active so RagdollSetup can read its transforms and rigidbodies;
		// RagdollSetup then hides it.
		thisRagdollObjPrefab = Instantiate(ragdollObjPrefab) as GameObject;
		RagdollSetup();
	}
	
	/// <summary>
	/// Spawns the player at a random x between -125.4 and -117.4, with y 325 and z 700, caches its
	/// controller and moves the camera target onto the animation controller.
	/// </summary>
	void SpawnPlayerSetup() {
		
		thisPlayerObjPrefab = Instantiate(playerObjPrefab) as GameObject;
		playerControllerClass = thisPlayerObjPrefab.GetComponentInChildren<PlayerController>();
		playerStartPos = new Vector3(Random.Range(-125.4f,-117.4f), 325, 700);
		thisPlayerObjPrefab.transform.position = playerStartPos;
		
		// Found by tag, so the newly spawned controller has to be active and tagged at this point.
		playerAnimationControllerObj = GameObject.FindGameObjectWithTag("AnimationController");
		
		//Needed for GoRagdoll (think thats it)
		playerCameraTarget.transform.parent = playerAnimationControllerObj.transform;
		// Places the target one unit above the controller's origin; PlayerExecution spawns the
		// electrocution particles at this target.
		playerCameraTarget.transform.localPosition = new Vector3 (0, 1, 0);
	}
	
	/// <summary>
	/// Unparents the gameplay camera and points its follower at the ragdoll's camera target. The
	/// player camera target is freed so it is not destroyed with the player.
	/// </summary>
	void FollowRagdoll() {
		gameplayCameraObj.transform.parent = null;
		ragdollCameraTarget = GameObject.FindGameObjectWithTag("RagdollCameraTarget");
		mainCameraObjFollowTargetClass.enabled = true;
		mainCameraObjFollowTargetClass.targetFollowObj = ragdollCameraTarget;
		
		//Needed for GoRagdoll (think thats it)
		playerCameraTarget.transform.parent = null;
	}

	/// <summary>
	/// Before death, estimates each paired bone's velocity from its movement over one physics step;
	/// after death, adds extra gravity to the ragdoll bones. Time.deltaTime here is the fixed step.
	/// Example: a bone that moves 0.1 in a 0.02 s step gives 5 per second; with a previous estimate
	/// of 0 and veclocityLerp 0.2, the stored velocity becomes 1.
	/// </summary>
	void FixedUpdate(){
		
		if( runRagdollUpdate ){
			
			//don't do anything if there is a problem
			if( userNeedsToAssignStuff ) return;
			
			//only do this if not ragdolled yet
			if( !ragdolled ){
				
				//keep passing forward momentum whilst the corpse controller is still living inside of this gameobject
				if( veclocityLerp > 0 ){
					
					//for each pair of masters an slaves that have a rigidbody
					for( int i=0 ; i<masterRigidTransforms.Length ; i++ ){
						
						//velocity towards forward direction
						//by comparing last position with the current
						masterRigidVelocities[ i ] = Vector3.Lerp( 
							masterRigidVelocities[ i ] , 
							( masterRigidTransforms[ i ].position - lastMasterRigidPositions[ i ] ) / Time.deltaTime , 
							veclocityLerp );
						
						// The rotation delta is the current rotation times the inverse of the last
						// one. ToAngleAxis returns the angle in degrees, which is divided by the
						// step time and blended like the linear velocity.
						if( keepAngularMomentum > 0 ){
							
							//compare the rotations to each other and work out the rotation speed from that
							Quaternion delta = masterRigidTransforms[ i ].rotation * Quaternion.Inverse( lastMasterRigidRotations[ i ] );
							float angle;
							Vector3 axis;
							delta.ToAngleAxis( out angle , out axis );
							
							//do the lerping
							masterRigidAngularVelocities[ i ] = Vector3.Lerp( masterRigidAngularVelocities[ i ] , axis.normalized * angle / Time.deltaTime , veclocityLerp );
							
							//keep track of rotation changes
							lastMasterRigidRotations[ i ] = masterRigidTransforms[ i ].rotation;
						}
						
						//keep track of position changes
						lastMasterRigidPositions[ i ] = masterRigidTransforms[ i ].position;
					}
				}
			} else {
				//do gravity
				foreach( Transform t in slaveRigidTransforms ){
					// Rigidbody gravity already applies 1 g, so this adds only the extra
					// (multiplier − 1) g. With gravityMultiplier 2 and gravity −9.81, the extra
					// acceleration is −9.81 whatever the bone's mass, for a total of −19.62.
					t.rigidbody.AddForce( Physics.gravity * gravityMultiplier - Physics.gravity, ForceMode.Acceleration );
				}
			}
		}
	}
	
	/// <summary>
	/// Pairs each ragdoll bone with the player-model bone at the same index in
	/// GetComponentsInChildren order, so both hierarchies must match in count and order. It sizes
	/// the rigid arrays, records each pair's starting pose, checks joints, applies drag settings
	/// and hides the ragdoll. Sampling is enabled only if every check passes.
	/// </summary>
	void RagdollSetup() {
		
		int a = 0;
		int masterRigidCount = 0;
		int rigidCount = 0;
		
		ragdolled = false;
		
		playerModelForTransformComparison = GameObject.FindGameObjectWithTag("PlayerModel");
		
		masterTransforms = playerModelForTransformComparison.GetComponentsInChildren<Transform>();
		slaveTransforms = thisRagdollObjPrefab.GetComponentsInChildren<Transform>();
		
		// With different counts, index pairing has no meaning, so setup stops and FixedUpdate
		// stays idle.
		if( masterTransforms.Length != slaveTransforms.Length ){
			if( Debug.isDebugBuild )
				Debug.LogWarning(this.name + " does not have a valid ragdoll.\nRagdoll transform count does not equal master transform count." );
			userNeedsToAssignStuff = true;
			return;
		}
		
		//get the amount of rigidbodies in the slave
		masterRigidCount = thisRagdollObjPrefab.GetComponentsInChildren<Rigidbody>().Length;
		
		//resize the secondary transform arrays to fit the amount of rigidbodies
		System.Array.Resize<Transform>( ref masterRigidTransforms , masterRigidCount );
		// Every parallel array gets the rigidbody count; for example, 11 rigidbodies give each
		// array a length of 11.
		System.Array.Resize<Transform>( ref slaveRigidTransforms , masterRigidCount );
		System.Array.Resize<Vector3>( ref lastMasterRigidPositions , masterRigidCount );
		System.Array.Resize<Vector3>( ref masterRigidVelocities , masterRigidCount );
		System.Array.Resize<Quaternion>( ref lastMasterRigidRotations , masterRigidCount );
		System.Array.Resize<Vector3>( ref masterRigidAngularVelocities , masterRigidCount );
		
		//store all of the gameobjects in the corpse that have rigidbodies in an array
		//make sure they are exact copies of the CharacterControllers rig
		masterRigidCount = 0;
		
		// a walks every transform of both hierarchies, while masterRigidCount is reused as the
		// write index and advances only on rigidbodies.
		foreach( Transform t in slaveTransforms ){
						
			if( t.rigidbody ){
				
				slaveRigidTransforms[ masterRigidCount ] = t;
				masterRigidTransforms[ masterRigidCount ] = masterTransforms[ a ];
				
				lastMasterRigidPositions[ masterRigidCount ] = masterRigidTransforms[ masterRigidCount ].position;
				lastMasterRigidRotations[ masterRigidCount ] = masterRigidTransforms[ masterRigidCount ].rotation;
				
				// The first rigidbody found may lack a joint. Every later one must carry a
				// CharacterJoint or ConfigurableJoint, or setup stops.
				if( t.GetComponent<CharacterJoint>() || t.GetComponent<ConfigurableJoint>() ){
					rigidCount++;
				}else if( masterRigidCount > 0 ){
					if( Debug.isDebugBuild )
						Debug.LogWarning(
							"Rigidbody " + 
							t.name + 
							" on " + 
							thisRagdollObjPrefab.name + 
							" is not connected to a character joint");
					userNeedsToAssignStuff = true;
					return;
				}
				
				masterRigidCount++;
				
			}
			a++;
		}
		
		// A ragdoll whose only rigidbody is the first, jointless one counts as having no joints
		// and is rejected.
		if( rigidCount == 0 ){
			if(Debug.isDebugBuild)
				Debug.LogWarning( "There are no character joints on the ragdoll " + thisRagdollObjPrefab.name );
			userNeedsToAssignStuff = true;
			return;
		}
		
		if( slaveRigidTransforms.Length == 0 ){
			Debug.LogWarning( "There are no rigid body components on the ragdoll " + thisRagdollObjPrefab.name);
		}
		
		//set the properties on the slaves
		foreach( Transform t in slaveRigidTransforms ){						
			// Rigidbodies are made non-kinematic while the object is hidden, so they simulate as
			// soon as GoRagdoll activates it.
			t.rigidbody.useGravity = useGravity;
			t.rigidbody.angularDrag = angularDrag;
			t.rigidbody.drag = drag;
			t.rigidbody.maxAngularVelocity = maxAngularVelocity;
			
			t.rigidbody.isKinematic = false;
		}

		thisRagdollObjPrefab.SetActive(false);		//hide the corpse, only show it when you enter "limpmode"
		// Sampling starts only after all checks have succeeded.
		runRagdollUpdate = true;
	}
	
	/// <summary>
	/// Copies the player's pose bone by bone onto the hidden ragdoll and gives each rigid bone its
	/// sampled velocity. It then activates the ragdoll and replaces the ragdoll's own hat and
	/// hammer with separately spawned ones.
	/// </summary>
	void GoRagdoll() {
		
		ragdolled = true;
		
		int b = 0;
		
		for(int i = 0; i < masterTransforms.Length; i++){
			//position the ragdoll to match the pose of the corpse
			slaveTransforms[ i ].position = masterTransforms[ i ].position;
			// b follows the same order that RagdollSetup used, because both walk slaveTransforms
			// and count only transforms that have a rigidbody.
			slaveTransforms[ i ].rotation = masterTransforms[ i ].rotation;
					
			//set the forward momentum
			if(slaveTransforms[ i ].rigidbody){
				if( veclocityLerp > 0 ){
					slaveRigidTransforms[ b ].rigidbody.velocity = masterRigidVelocities[ b ];
					
					if( keepAngularMomentum > 0 ){
						// Example: a sampled angular velocity of 50 with keepAngularMomentum 0.4
						// starts the bone at 20.
						slaveRigidTransforms[ b ].rigidbody.angularVelocity = masterRigidAngularVelocities[ b ] * keepAngularMomentum;
					} else {
						slaveRigidTransforms[ b ].rigidbody.angularVelocity = Vector3.zero;
					}
				} else {
					slaveRigidTransforms[ b ].rigidbody.velocity = Vector3.zero;
					slaveRigidTransforms[ b ].rigidbody.angularVelocity = Vector3.zero;
				}
				
				slaveRigidTransforms[ b ].rigidbody.angularDrag = angularDrag;
				slaveRigidTransforms[ b ].rigidbody.drag = drag;
				
				b++;
			}					
		}
		
		//now activate the corpse
		thisRagdollObjPrefab.SetActive( true );
		//THIS IS THE END OF THE RAGDOLL TRANSPLANT

		ragdollHatObj = GameObject.FindGameObjectWithTag("RagdollHat");
		// These tag lookups can find the ragdoll's props only now that the ragdoll is active.
		ragdollHammerObj = GameObject.FindGameObjectWithTag("RagdollHammer");
		
		//Hide Cap and Hammer already spawned with Ragdoll
		ragdollHatObj.renderer.enabled = false;
		// Hides the props that came with the ragdoll; the spawned copies below appear at the
		// ragdoll's root instead.
		ragdollHammerObj.renderer.enabled = false;
		
		//Instantiate Spinning Cap and Hammer
		thisHatObjPrefab = Instantiate(hatObjPrefab, thisRagdollObjPrefab.transform.position, Quaternion.identity) as GameObject;
		thisHammerObjPrefab = Instantiate(hammerObjPrefab, thisRagdollObjPrefab.transform.position, Quaternion.identity) as GameObject;
	}

	
	/// <summary>
	/// Starts the electrocution death: the flag and animation, the storm reaction through the
	/// weather manager, the close zoom, and particles that follow the player camera target.
	/// PlayerElectrocutionControl later switches to Ragdoll.
	/// </summary>
	public void PlayerExecution() {
		playerIsElectrocuted = true;
		if (removeAdsPurchased == 0) {
			androidAdBehaviorClass.BannerShow();
		}
		playerControllerClass.animState.electrocution = true; // this sets the death animation. see AnimationState.cs for all available animations.
		weatherManagerClass.playerElectrocution = true;
		cameraZoom = CameraZoom.Electrocution;
		
		// The particle prefab must carry a FollowTarget component, which is pointed at the player
		// camera target.
		thisElectrocutionParticles = Instantiate(ElectrocutionParticles, playerCameraTarget.transform.position, Quaternion.identity) as ParticleSystem;
		FollowTarget followTargetClass = thisElectrocutionParticles.gameObject.GetComponent<FollowTarget>();
		followTargetClass.targetFollowObj = playerCameraTarget;
		StartCoroutine("PlayerElectrocutionControl");
	}

	public void PlayerFreeze() { 
		StartCoroutine("PlayerFreezeControl");
	}
	
	/// <summary>
	/// Lets the beams fall freely: colliders on, physics on with no constraints and continuous
	/// collision, and hinges removed.
	/// </summary>
	void MakeBalanceBeamsFall() {
		beamBoxColliders = thisBalanceBeamsObjPrefab.GetComponentsInChildren<BoxCollider>();
		beamRigidBodies = thisBalanceBeamsObjPrefab.GetComponentsInChildren<Rigidbody>();
		beamHingeJoints = thisBalanceBeamsObjPrefab.GetComponentsInChildren<HingeJoint>();
		
		foreach (BoxCollider beamBox in beamBoxColliders) {
			beamBox.enabled = true;
		}
		
		foreach (Rigidbody beamRigid in beamRigidBodies) {
			beamRigid.isKinematic = false;
			beamRigid.constraints = RigidbodyConstraints.None;
			beamRigid.collisionDetectionMode = CollisionDetectionMode.Continuous;
		}
		
		// Destroying the hinge joints detaches the beams from their anchors.
		foreach (HingeJoint beamHinge in beamHingeJoints) {
			Destroy(beamHinge);
		}
	}

	/// <summary>
	/// After an Android purchase, hides the banner and the tab and undoes the pause that
	/// PressRemoveAdsTab applied.
	/// </summary>
	public void AndroidPurchaseRemoveAds() {
		androidAdBehaviorClass.BannerHide();
		removeAdsButtonAndroidObj.SetActive(false);
		Time.timeScale = 1;
		playButtonObj.SetActive(true);
		if (!thisThemeMusicAudioSource.isPlaying) {
			thisThemeMusicAudioSource.Play();
		}
	}

	/// <summary>
	/// The same steps for the iOS banner and button.
	/// </summary>
	public void IOSPurchaseRemoveAds() {
		iAdBehaviorClass.BannerHide();
		removeAdsButtoniOSObj.SetActive(false);
		Time.timeScale = 1;
		playButtonObj.SetActive(true);
		if (!thisThemeMusicAudioSource.isPlaying) {
			thisThemeMusicAudioSource.Play();
		}
	}

	/// <summary>
	/// Wipes progress. Every counter and flag goes to 0, each key is overwritten through ES2, the
	/// timer returns to first-play mode, and the title-screen medal displays are destroyed.
	/// </summary>
	public void PressButtonResetGame() {
		numOfPlays = 0;
		bestTime = 0;
		bronzeRewardEarned = 0;
		silverRewardEarned = 0;
		goldRewardEarned = 0;
		platinumRewardEarned = 0;
		perseveranceRewardEarned = 0;
		removeAdsPurchased = 0;
		
		ES2.Save(numOfPlays, "NumOfPlays?encrypt=true");
		ES2.Save(bronzeRewardEarned, "BronzeReward?encrypt=true");
		ES2.Save(silverRewardEarned, "SilverReward?encrypt=true");
		ES2.Save(goldRewardEarned, "GoldReward?encrypt=true");
		ES2.Save(platinumRewardEarned, "PlatinumReward?encrypt=true");
		ES2.Save(perseveranceRewardEarned, "PerseveranceReward?encrypt=true");
		ES2.Save(removeAdsPurchased, "RemoveAdsPurchased?encrypt=true");
		ES2.Save(bestTime, "BestTime?encrypt=true");
		
		// Makes the next run use clear weather and the timer's first-play path again.
		timerMenuSystemClass.firstPlay = true;
		
		//Destroy Title Scene Display Rewards
		if (thisBronzeRewardDisplayTitleScreen != null) {
			Destroy(thisBronzeRewardDisplayTitleScreen);
		}
		if (thisSilverRewardDisplayTitleScreen != null) {
			Destroy(thisSilverRewardDisplayTitleScreen);
		}
		if (thisGoldRewardDisplayTitleScreen != null) {
			Destroy(thisGoldRewardDisplayTitleScreen);
		}
		if (thisPlatinumRewardDisplayTitleScreen != null) {
			Destroy(thisPlatinumRewardDisplayTitleScreen);
		}

		//Reset Game Service Account
		playServiceBehaviorClass.ResetGameServiceAccount();
		Debug.Log ("Delete Save Game, removeAdsPurchased = "+removeAdsPurchased);
	}
	
	/// <summary>
	/// Called once per run from the Ragdoll state. It counts the play, unlocks at most one
	/// play-count achievement and writes all counters, then updates and reports the best time and
	/// shows it.
	/// </summary>
	public void SaveGame() {
		numOfPlays++;

		//Save Achievement Medals For Number Of Plays
		if (numOfPlays < 1001) {
			// Only the highest tier reached is unlocked on each save. With the default count of
			// 1000, play 55 unlocks the 50-play achievement and play 1000 the perseverance one;
			// from play 1001 on, no play-count achievement is requested.
			if (numOfPlays >= perserveranceRewardCount) {
				playServiceBehaviorClass.UnlockMyAchievement("achievement_perseverance_medal");
			}
			else if (numOfPlays >= 100) {
				playServiceBehaviorClass.UnlockMyAchievement("achievement_100_plays");
			}
			else if (numOfPlays >= 50) {
				playServiceBehaviorClass.UnlockMyAchievement("achievement_50_plays");
			}
			else if (numOfPlays >= 20) {
				playServiceBehaviorClass.UnlockMyAchievement("achievement_20_plays");
				
			}
			else if (numOfPlays >= 10) {
				playServiceBehaviorClass.UnlockMyAchievement("achievement_10_plays");
			}
		}
		
		// Counters are written on every save; the best time is written below only when it
		// improves.
		ES2.Save(numOfPlays, "NumOfPlays?encrypt=true");
		ES2.Save(bronzeRewardEarned, "BronzeReward?encrypt=true");
		ES2.Save(silverRewardEarned, "SilverReward?encrypt=true");
		ES2.Save(goldRewardEarned, "GoldReward?encrypt=true");
		ES2.Save(platinumRewardEarned, "PlatinumReward?encrypt=true");
		ES2.Save(perseveranceRewardEarned, "PerseveranceReward?encrypt=true");
		ES2.Save(removeAdsPurchased, "RemoveAdsPurchased?encrypt=true");
		// Caps the run at 600 before the comparison, so a run of 734.2 is recorded as 600.
		if (currentTime > 600) {
			currentTime = 600;
		}
		Debug.Log ("NumOfPlays "+numOfPlays);
		// An equal time does not count as a new best.
		if (currentTime > bestTime) { // This means current time beats the best time.
			BestTimeAchieved = true;
			bestTime = currentTime;
			ES2.Save(bestTime, "BestTime?encrypt=true");
		}
		
		// The best time, not this run's time, is reported on every save.
		playServiceBehaviorClass.ReportScoreToLeaderboard(bestTime);
		DisplayBestTime(); 
	}
		
	/// <summary>
	/// Only keys that already exist are read; where a key is missing, the field keeps its current
	/// value.
	/// </summary>
	public void LoadGame() {
		if (ES2.Exists("NumOfPlays")) {
			numOfPlays = ES2.Load<int>("NumOfPlays?encrypt=true");
		}		
		if (ES2.Exists("BestTime")) {
			bestTime = ES2.Load<float>("BestTime?encrypt=true");
		}
		if (ES2.Exists("BronzeReward")) {
			bronzeRewardEarned = ES2.Load<int>("BronzeReward?encrypt=true");
		}
		if (ES2.Exists("SilverReward")) {
			silverRewardEarned = ES2.Load<int>("SilverReward?encrypt=true");
		}
		if (ES2.Exists("GoldReward")) {
			goldRewardEarned = ES2.Load<int>("GoldReward?encrypt=true");
		}
		if (ES2.Exists("PlatinumReward")) {
			platinumRewardEarned = ES2.Load<int>("PlatinumReward?encrypt=true");
		}		
		if (ES2.Exists("PerseveranceReward")) {
			perseveranceRewardEarned = ES2.Load<int>("PerseveranceReward?encrypt=true");
		}	
		if (ES2.Exists("RemoveAdsPurchased")) {
			removeAdsPurchased = ES2.Load<int>("RemoveAdsPurchased?encrypt=true");
		}						
	}

	/// <summary>
	/// Each medal method sets its own flag and every lower one, shows the mid-run notification with
	/// the ribbonless model and unlocks the matching achievement. SaveGame writes the flags later.
	/// </summary>
	public void BronzeEarned() {
		bronzeRewardEarned = 1;
		StartCoroutine("DisplayRewardNotification", bronzeMedalNoRibbonPrefab);
		playServiceBehaviorClass.UnlockMyAchievement("achievement_bronze_medal");
	}
	
	public void SilverEarned() {
		silverRewardEarned = 1;
		bronzeRewardEarned = 1;
		StartCoroutine("DisplayRewardNotification", silverMedalNoRibbonPrefab);
		playServiceBehaviorClass.UnlockMyAchievement("achievement_silver_medal");
	}
	
	public void GoldEarned() {
		goldRewardEarned = 1;
		silverRewardEarned = 1;
		bronzeRewardEarned = 1;
		StartCoroutine("DisplayRewardNotification", goldMedalNoRibbonPrefab);
		playServiceBehaviorClass.UnlockMyAchievement("achievement_gold_medal");
	}
	
	public void PlatinumEarned() {
		platinumRewardEarned = 1;
		goldRewardEarned = 1;
		silverRewardEarned = 1;
		bronzeRewardEarned = 1;
		StartCoroutine("DisplayRewardNotification", platinumMedalNoRibbonPrefab);
		playServiceBehaviorClass.UnlockMyAchievement("achievement_platinum_medal");
	}
	
	//Display Rewards on Title Screen
	private void DisplayRewardsTitleScreen() {
		// Creates a display only for earned medals that have none yet, so repeated calls do not
		// duplicate them.
		if (bronzeRewardEarned == 1 && thisBronzeRewardDisplayTitleScreen == null) {
			thisBronzeRewardDisplayTitleScreen = Instantiate(bronzeRewardDisplay) as GameObject;
		}
		if (silverRewardEarned == 1 && thisSilverRewardDisplayTitleScreen == null) {
			thisSilverRewardDisplayTitleScreen = Instantiate(silverRewardDisplay) as GameObject;
		}
		if (goldRewardEarned == 1 && thisGoldRewardDisplayTitleScreen == null) {
			thisGoldRewardDisplayTitleScreen = Instantiate(goldRewardDisplay) as GameObject;
		}
		if (platinumRewardEarned == 1 && thisPlatinumRewardDisplayTitleScreen == null) {
			thisPlatinumRewardDisplayTitleScreen = Instantiate(platinumRewardDisplay) as GameObject;
		}
	}
	
	//Spin Rewards on Title Screen
	private void SpinDisplayRewardsTitleScreen() {
		// Each medal is parented to the title camera, placed further right and closer per tier,
		// turned to 180 degrees, and then its rotation is tweened over 0.75 seconds with delays of
		// 0, 0.5, 1 and 1.5 seconds.
		if (thisBronzeRewardDisplayTitleScreen != null) {
			thisBronzeRewardDisplayTitleScreen.transform.parent = titleScreenCameraObj.transform;
			thisBronzeRewardDisplayTitleScreen.transform.localPosition = new Vector3(-1f, .5f, 4.5f);
			thisBronzeRewardDisplayTitleScreen.transform.localRotation = Quaternion.Euler(0, 180, 0);
			HOTween.To(thisBronzeRewardDisplayTitleScreen.transform, .75f, "localRotation", Quaternion.Euler(0, 359.9f, 0), true, EaseType.EaseInOutSine, 0);
		}
		if (thisSilverRewardDisplayTitleScreen != null) {
			thisSilverRewardDisplayTitleScreen.transform.parent = titleScreenCameraObj.transform;
			thisSilverRewardDisplayTitleScreen.transform.localPosition = new Vector3(-0.5f, .5f, 4.25f);
			thisSilverRewardDisplayTitleScreen.transform.localRotation = Quaternion.Euler(0, 180, 0);
			HOTween.To(thisSilverRewardDisplayTitleScreen.transform, .75f, "localRotation", Quaternion.Euler(0, 359.9f, 0), true, EaseType.EaseInOutSine, .5f);
		}
		if (thisGoldRewardDisplayTitleScreen != null) {
			thisGoldRewardDisplayTitleScreen.transform.parent = titleScreenCameraObj.transform;
			thisGoldRewardDisplayTitleScreen.transform.localPosition = new Vector3(0f, .5f, 4f);
			thisGoldRewardDisplayTitleScreen.transform.localRotation = Quaternion.Euler(0, 180, 0);
			HOTween.To(thisGoldRewardDisplayTitleScreen.transform, .75f, "localRotation", Quaternion.Euler(0, 359.9f, 0), true, EaseType.EaseInOutSine, 1);
		}
		if (thisPlatinumRewardDisplayTitleScreen != null) {
			thisPlatinumRewardDisplayTitleScreen.transform.parent = titleScreenCameraObj.transform;
			thisPlatinumRewardDisplayTitleScreen.transform.localPosition = new Vector3(0.5f, .5f, 3.75f);
			thisPlatinumRewardDisplayTitleScreen.transform.localRotation = Quaternion.Euler(0, 180, 0);
			HOTween.To(thisPlatinumRewardDisplayTitleScreen.transform, .75f, "localRotation", Quaternion.Euler(0, 359.9f, 0), true, EaseType.EaseInOutSine, 1.5f);
		}
	}
	
	//Display Reward Medal Models at the Conclusion Of Gameplay on Rewards Screen
	private void DisplayRewardsRewardScreen() {
		// The reward screen shows only the highest earned medal, because the checks form one
		// else-if chain from platinum down.
		if (platinumRewardEarned == 1 && thisPlatinumRewardEarnedObj == null) {
			thisPlatinumRewardEarnedObj = Instantiate(platinumRewardPrefab, rewardsCameraObj.transform.position, Quaternion.identity) as GameObject;
			StartCoroutine("RewardsSlowSpin", thisPlatinumRewardEarnedObj);
		}
		else if (goldRewardEarned == 1 && thisGoldRewardEarnedObj == null) {
			thisGoldRewardEarnedObj = Instantiate(goldRewardPrefab, rewardsCameraObj.transform.position, Quaternion.identity) as GameObject;
			StartCoroutine("RewardsSlowSpin", thisGoldRewardEarnedObj);
		}
		else if (silverRewardEarned == 1 && thisSilverRewardEarnedObj == null) {
			thisSilverRewardEarnedObj = Instantiate(silverRewardPrefab, rewardsCameraObj.transform.position, Quaternion.identity) as GameObject;
			StartCoroutine("RewardsSlowSpin", thisSilverRewardEarnedObj);
		}
		else if (bronzeRewardEarned == 1 && thisBronzeRewardEarnedObj == null) {
			thisBronzeRewardEarnedObj = Instantiate(bronzeRewardPrefab, rewardsCameraObj.transform.position, Quaternion.identity) as GameObject;
			StartCoroutine("RewardsSlowSpin", thisBronzeRewardEarnedObj);
		}
	}

	#region UI Button Methods
	
	/// <summary>
	/// Stops title audio and sets the control scheme, fading in the touch hints unless keyboard
	/// controls are on. It then stops the title camera path and hands over to GameplayStart.
	/// </summary>
	public void PressButtonPlay() {
		if (removeAdsPurchased == 0) {
			androidAdBehaviorClass.BannerHide();
		}
		if (thisSplashAudioSource.isPlaying) {
			thisSplashAudioSource.Stop();
		}
		
		if (thisThemeMusicAudioSource.isPlaying) {
			thisThemeMusicAudioSource.Stop();
		}

		if (keyboardControlsOn) {
			controlScheme = ControlScheme.Keyboard;
			
			textMeshProTouchRightObj.SetActive(false);
			textMeshProTouchLeftObj.SetActive(false);
			thumbLeftObj.SetActive(false);
			thumbRightObj.SetActive(false);
			thumbLeftSwipeObj.SetActive(false);
			thumbRightSwipeObj.SetActive(false);
		}
		else {
			controlScheme = ControlScheme.EasyTouchStart;
			
			// All six hint objects are reactivated together if any one is hidden, so they fade in
			// as a set.
			if (!textMeshProTouchRightObj.activeSelf
			    || !textMeshProTouchLeftObj.activeSelf 
			    || !thumbLeftObj.activeSelf
			    || !thumbRightObj.activeSelf
			    || !thumbLeftSwipeObj.activeSelf
			    || !thumbRightSwipeObj.activeSelf) {
				textMeshProTouchRightObj.SetActive(true);
				textMeshProTouchLeftObj.SetActive(true);
				thumbLeftObj.SetActive(true);
				thumbRightObj.SetActive(true);
				thumbLeftSwipeObj.SetActive(true);
				thumbRightSwipeObj.SetActive(true);
			}
			StartCoroutine("TextFadeIn", textMeshProTouchRightClass);
			StartCoroutine("TextFadeIn", textMeshProTouchLeftClass);
			StartCoroutine("ButtonFadeIn", thumbRightImageClass);
			StartCoroutine("ButtonFadeIn", thumbLeftImageClass);
			StartCoroutine("ButtonFadeIn", thumbRightSwipeImageClass);
			StartCoroutine("ButtonFadeIn", thumbLeftSwipeImageClass);
		}

		titleCameraPathClass.Stop(); //turns off title screen bird animations.
		sceneSequence = SceneSequence.GameplayStart;
	}
	
	/// <summary>
	/// Returns to the title screen. It shows the banner and remove-ads tab when ads are on, fades
	/// in the title and Play, rebuilds the bird scene and restarts the title camera path. It also
	/// resets the sky heading and storms and clears the rank text and highlight.
	/// </summary>
	public void PressButtonHome() {
		if (removeAdsPurchased == 0) {
			androidAdBehaviorClass.BannerShow();
			if (!removeAdsButtoniOSObj.activeSelf) {
				removeAdsButtoniOSObj.SetActive(false);
			}
			if (!removeAdsButtonAndroidObj.activeSelf) {
				removeAdsButtonAndroidObj.SetActive(true);
			}
			StartCoroutine("ButtonFadeIn", removeAdsButtonAndroidImageClass);
		}
		textMeshProTitleClass.faceColor = new Color(1f,1f,1f,0f);
		textMeshProTitleClass.outlineColor = new Color(1f,1f,1f,1f);
		StartCoroutine("TextFadeIn", textMeshProTitleClass);
		StartCoroutine("ButtonFadeIn", playButtonImageClass);
		
		ExplosionSceneBirdsSetup();
		
		titleCameraPathClass.Play(); //Turn birds animations back on
		
		sky.Components.Time.ProgressTime = true;
		sky.transform.localRotation = Quaternion.Euler(0, Random.Range(225f,305f), 0);
		weatherManagerClass.TurnOffStormEffects();
		// Kills every HOTween tween, including the leaderboard highlight sequence and the
		// reward-screen rocking.
		HOTween.Kill();
		
		if (displayRankTeletypeOn) {
			textMeshProDisplayPlayerRankObj.SetActive(false);
			textMeshProDisplayBestTimeObj.SetActive(false);
			StopCoroutine("DisplayPlayerRankTeleType");
			displayRankTeletypeOn = false;
		}
		
		if (BestTimeAchieved) {
			StopCoroutine("ButtonHighlight");
		}
		
		sceneSequence = SceneSequence.TitleScreen;
	}
	
	/// <summary>
	/// Starts another run directly. The touch hints are shown again only while fewer than 10 plays
	/// have been saved; after that, they stay hidden.
	/// </summary>
	public void PressButtonReplay() {
		if (removeAdsPurchased == 0) {
			androidAdBehaviorClass.BannerHide();
		}

		if (numOfPlays < 10) {
			if (keyboardControlsOn) {
				controlScheme = ControlScheme.Keyboard;
				
				textMeshProTouchRightObj.SetActive(false);
				textMeshProTouchLeftObj.SetActive(false);
				thumbLeftObj.SetActive(false);
				thumbRightObj.SetActive(false);
				thumbLeftSwipeObj.SetActive(false);
				thumbRightSwipeObj.SetActive(false);
			}
			else {
				if (!textMeshProTouchRightObj.activeSelf
				    || !textMeshProTouchLeftObj.activeSelf 
				    || !thumbLeftObj.activeSelf
				    || !thumbRightObj.activeSelf
				    || !thumbLeftSwipeObj.activeSelf
				    || !thumbRightSwipeObj.activeSelf) {
					textMeshProTouchRightObj.SetActive(true);
					textMeshProTouchLeftObj.SetActive(true);
					thumbLeftObj.SetActive(true);
					thumbRightObj.SetActive(true);
					thumbLeftSwipeObj.SetActive(true);
					thumbRightSwipeObj.SetActive(true);
				}
				StartCoroutine("TextFadeIn", textMeshProTouchRightClass);
				StartCoroutine("TextFadeIn", textMeshProTouchLeftClass);
				StartCoroutine("ButtonFadeIn", thumbRightImageClass);
				StartCoroutine("ButtonFadeIn", thumbLeftImageClass);
				StartCoroutine("ButtonFadeIn", thumbRightSwipeImageClass);
				StartCoroutine("ButtonFadeIn", thumbLeftSwipeImageClass);
			}
		}
		// Forces a garbage collection before the next run's objects are spawned.
		System.GC.Collect();

		if (displayRankTeletypeOn)
		{
			textMeshProDisplayPlayerRankObj.SetActive(false);
			textMeshProDisplayBestTimeObj.SetActive(false);
			StopCoroutine("DisplayPlayerRankTeleType");
			displayRankTeletypeOn = false;
		}

		// Besides stopping the coroutine, the highlight sequence is killed explicitly, because
		// HOTween keeps it running on its own.
		if (BestTimeAchieved)
		{
            if (HoTweenButtonHighlightSequence != null) {
                HoTweenButtonHighlightSequence.Kill();
            }
			StopCoroutine("ButtonHighlight");
		}
		sceneSequence = SceneSequence.GameplayStart;
	}
	
	/// <summary>
	/// Toggles the remove-ads tab. Opening it pauses time, hides Play, pauses the theme and stops
	/// the spray sound. Closing it reverses this and resumes the theme from where it paused.
	/// </summary>
	public void PressRemoveAdsTab() {
		if (buttonIsUp) {
			animatorAndroid.SetTrigger("PressButtonDown");
			buttonIsUp = false;
			buttonIsDown = true;
			Time.timeScale = 1f;
			playButtonObj.SetActive(true);
			
			if (!thisThemeMusicAudioSource.isPlaying) {
				thisThemeMusicAudioSource.Play();
			}
		}
		else if (buttonIsDown) {
			animatorAndroid.SetTrigger("PressButtonUp");
			buttonIsUp = true;
			buttonIsDown = false;
			Time.timeScale = 0;
			playButtonObj.SetActive(false);
			
			if (thisThemeMusicAudioSource.isPlaying) {
				thisThemeMusicAudioSource.Pause();
			}
			if (thisSplashAudioSource.isPlaying) {
				thisSplashAudioSource.Stop();
			}
		}
	}
	
	/// <summary>
	/// Pauses time while settings are open, so the panel fill runs independent of time scale. The
	/// fade coroutines advance every frame regardless of the pause.
	/// </summary>
	public void PressButtonSettings() {
		Time.timeScale = 0;
		controlsPanelObj.SetActive(false);
		creditsPanelObj.SetActive(false);
		settingsPanelObj.SetActive(true);
		HOTween.To(settingsPanelImageClass, .5f,new TweenParms().Prop("fillAmount", 1f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		settingsButtonObj.SetActive(false);
		StartCoroutine("ButtonFadeIn", controlsToggleImageClass);
		StartCoroutine("ButtonFadeIn", muteToggleImageClass);
		StartCoroutine("ButtonFadeIn", creditsToggleImageClass);

		TextMeshProUGUI controlsToggleTextClass = controlsToggleObj.GetComponentInChildren<TextMeshProUGUI>();
		TextMeshProUGUI muteToggleTextClass = muteToggleObj.GetComponentInChildren<TextMeshProUGUI>();
		TextMeshProUGUI creditsToggleTextClass = creditsToggleObj.GetComponentInChildren<TextMeshProUGUI>();

		StartCoroutine("TextFadeIn", controlsToggleTextClass);
		StartCoroutine("TextFadeIn", muteToggleTextClass);
		StartCoroutine("TextFadeIn", creditsToggleTextClass);
	}
	
	/// <summary>
	/// Restores time, brings the settings button back and closes the panel and both subpanels.
	/// </summary>
	public void PressButtonCloseSettings() {
		HOTween.To(settingsPanelImageClass, .5f,new TweenParms().Prop("fillAmount", 0f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		Time.timeScale = 1;
		settingsButtonObj.SetActive(true);
		settingsPanelObj.SetActive(false);
		controlsPanelObj.SetActive(false);
		creditsPanelObj.SetActive(false);
	}
	
	/// <summary>
	/// The controls and credits panels are exclusive: opening one closes the other and unchecks the
	/// other's toggle.
	/// </summary>
	public void PressButtonControls() {
		if (!controlsPanelObj.activeSelf) {
			controlsPanelObj.SetActive(true);
			creditsPanelObj.SetActive(false);
			Toggle toggle = creditsToggleObj.GetComponentInChildren<Toggle>();
			toggle.isOn = false;
		}
		else {
			controlsPanelObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Flips the global audio pause; the back-key prompt records separately whether it did the
	/// pausing.
	/// </summary>
	public void PressButtonMute() {
		if (!AudioListener.pause) {
			AudioListener.pause = true;
		}
		else {
			AudioListener.pause = false;
		}
	}
	
	public void PressButtonCredits() {
		if (!creditsPanelObj.activeSelf) {
			creditsPanelObj.SetActive(true);
			controlsPanelObj.SetActive(false);
			Toggle toggle = controlsToggleObj.GetComponentInChildren<Toggle>();
			toggle.isOn = false;
		}
		else {
			creditsPanelObj.SetActive(false);
		}
	}
	#endregion
	
	#region IEnumerators
	/// <summary>
	/// Shows a medal earned mid-run in front of the gameplay camera: two half-turns, a slide 2.25
	/// to the left with a roll, then two more half-turns. After 5 seconds, the text fades and the
	/// medal is pulled back.
	/// </summary>
	IEnumerator DisplayRewardNotification(GameObject rewardObj) {
		rewardScreenOn = true;
		textRewardObj.SetActive(true);
		rewardObj.transform.parent = gameplayCameraTransform;
		rewardObj.transform.localPosition = new Vector3(0, 1.5f, 4f);
		rewardObj.transform.rotation = Quaternion.identity;
		
		// The sequence plays once; the roll is inserted at a quarter of its duration, so it
		// overlaps the slide.
		Sequence rewardEarnedSequence = new Sequence(new SequenceParms().Loops(1));
		rewardEarnedSequence.Append(HOTween.To(rewardObj.transform, .25f, "localRotation", new Vector3(0,180f,0), true, EaseType.Linear, 0));
		rewardEarnedSequence.Append(HOTween.To(rewardObj.transform, .25f, "localRotation", new Vector3(0,180f,0), true, EaseType.Linear, 0));
		rewardEarnedSequence.Append(HOTween.To(rewardObj.transform, 1f, "localPosition", new Vector3(-2.25f,0, 0), true, EaseType.EaseInOutSine, .5f));
		rewardEarnedSequence.Insert (rewardEarnedSequence.duration * .25f,HOTween.To(rewardObj.transform, 1f, "localRotation", new Vector3(0f,0,-360f), true, EaseType.Linear, 0));
		rewardEarnedSequence.Play();
		// These two tweens run outside the sequence, timed by their 1.5 and 1.75 second delays.
		HOTween.To(rewardObj.transform, .25f, "localRotation", new Vector3(0,180f,0), true, EaseType.Linear, 1.5f);
		HOTween.To(rewardObj.transform, .25f, "localRotation", new Vector3(0,180f,0), true, EaseType.Linear, 1.75f);

		StartCoroutine("TextRewardFadeIn");
		yield return new WaitForSeconds(5);
		StartCoroutine("TextRewardFadeOut");
		// The medal starts at local z 4, so a relative -4 brings it to the camera's own position
		// over half a second.
		HOTween.To(rewardObj.transform, .5f, "localPosition", new Vector3(0, 0, -4f), true, EaseType.EaseInOutSine, 0);
		// Stopping by name ends every running instance of this coroutine on the component, not
		// only this one.
		StopCoroutine("DisplayRewardNotification");
	}
	
	/// <summary>
	/// Runs the reward screen. It hides the end buttons and starts the fireworks and reward camera
	/// path. After 2 seconds it tears down the run and switches to a night sky and the reward
	/// camera with the top medal; after 2 more seconds the buttons come back.
	/// </summary>
	IEnumerator RewardShowOff() {
		homeButtonObj.SetActive(false);
		replayButtonObj.SetActive(false);

		//iOS Buttons
		leaderboardButtoniOSObj.SetActive(false);
		achievementButtoniOSObj.SetActive(false);
		twitterButtoniOSObj.SetActive(false);
		facebookButtoniOSObj.SetActive(false);
		//Android Buttons
		leaderboardButtonAndroidObj.SetActive(false);
		achievementButtonAndroidObj.SetActive(false);
		twitterButtonAndroidObj.SetActive(false);
		facebookButtonAndroidObj.SetActive(false);

		fireworksObj.SetActive(true);
		rewardsCameraPathClass.Stop();
		rewardsCameraPathClass.Play();
		yield return new WaitForSeconds (2);
		
		// The same teardown as SceneSetup for the run's objects, done here so the reward screen
		// shows no leftovers.
		ragdolled = false;
		runRagdollUpdate = false;
		if (thisBalanceBeamsObjPrefab != null) {
			Destroy(thisBalanceBeamsObjPrefab);
		}
		if (thisRagdollObjPrefab != null) {
			Destroy(thisRagdollObjPrefab);
		}
		if (thisHatObjPrefab != null) {
			Destroy(thisHatObjPrefab);
		}
		if (thisHammerObjPrefab != null) {
			Destroy(thisHammerObjPrefab);
		}
		if (textRewardObj.activeSelf) {
			textRewardObj.SetActive(false);
		}
		
		gameplayCameraObj.SetActive(false);
		
		// Hour 4.5 with time frozen gives a fixed pre-dawn sky.
		sky.Cycle.Hour = 4.5f; //Stars may appear.
		sky.transform.localRotation = Quaternion.Euler(0, 20f, 0);
		sky.Components.Time.ProgressTime = false;
		sky.Components.Weather.Weather = TOD_WeatherType.Clear;
		sky.Components.Weather.Clouds = TOD_CloudType.Few;
		weatherManagerClass.TurnOffStormEffects();
		
		cutscenePanelTop.SetActive(false);
		cutScenePanelBottom.SetActive(false);
		
		if (!rewardsCameraAndPathObj.activeSelf) {
			rewardsCameraAndPathObj.SetActive(true);
		}
		
		DisplayRewardsRewardScreen();
		
		yield return new WaitForSeconds (2);
		homeButtonObj.SetActive(true);
		StartCoroutine("ButtonFadeIn", homeButtonImageClass);
		replayButtonObj.SetActive(true);
		StartCoroutine("ButtonFadeIn", replayButtonImageClass);

		//Android Buttons
		leaderboardButtonAndroidObj.SetActive(true);
		//Highlight this button if the player received a best time.  This will remind the player to post their score.
		if (BestTimeAchieved) {
			// Pulses the leaderboard button when this run set a new best time.
			StartCoroutine("ButtonHighlight", leaderboardButtonAndroidImageClass);
		}
		else {
			StartCoroutine("ButtonFadeIn", leaderboardButtonAndroidImageClass);
		}
		achievementButtonAndroidObj.SetActive(true);
		StartCoroutine("ButtonFadeIn", achievementButtonAndroidImageClass);
		twitterButtonAndroidObj.SetActive(true);
		StartCoroutine("ButtonFadeIn", twitterButtonAndroidImageClass);
		facebookButtonAndroidObj.SetActive(true);
		StartCoroutine("ButtonFadeIn", facebookButtonAndroidImageClass);
		
		StopCoroutine("RewardShowOff");
	}
	
	/// <summary>
	/// Places the medal 100 units in front of the reward camera facing it, waits 2 seconds, then
	/// rocks it forever in relative steps of +25, -25, -25 and +25 degrees. These sum to zero, so
	/// each loop ends where it started.
	/// </summary>
	IEnumerator RewardsSlowSpin(GameObject RewardEarnedObj) {
		RewardEarnedObj.transform.parent = rewardsCameraObj.transform;
		RewardEarnedObj.transform.localPosition = new Vector3(0, 0, 100f);
		RewardEarnedObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
		yield return new WaitForSeconds (2);
		
		Sequence springSeq = new Sequence(new SequenceParms().Loops(-1));
		springSeq.Append(HOTween.To(RewardEarnedObj.transform, 1f, new TweenParms().Prop("rotation", new Vector3 (0, 25, 0), true).Ease(EaseType.EaseOutSine)));
		springSeq.Append(HOTween.To(RewardEarnedObj.transform, 1f, new TweenParms().Prop("rotation", new Vector3 (0, -25, 0), true).Ease(EaseType.Linear)));
		springSeq.Append(HOTween.To(RewardEarnedObj.transform, 1f, new TweenParms().Prop("rotation", new Vector3 (0, -25, 0), true).Ease(EaseType.EaseOutSine)));
		springSeq.Append(HOTween.To(RewardEarnedObj.transform, 1f, new TweenParms().Prop("rotation", new Vector3 (0, 25, 0), true).Ease(EaseType.Linear)));
		springSeq.Play();
		StopCoroutine("RewardsSlowSpin");
	}
	
	/// <summary>
	/// Fades the reward text face up to 0.58 alpha at 0.005 per frame, about 116 frames, with an
	/// opaque outline.
	/// </summary>
	IEnumerator TextRewardFadeIn() {
		textRewardClass.faceColor = rewardTextColor;
		textRewardClass.outlineColor = rewardOutlineColor;
		
		rewardTextColor.a = 0;
		rewardOutlineColor.a = 1; 
		
		while (true) {
			if (rewardTextColor.a < .58f) {
				rewardTextColor.a += .005f;
				textRewardClass.faceColor = rewardTextColor;
				textRewardClass.outlineColor = rewardOutlineColor;
			}
			else {
				StopCoroutine("TextRewardFadeIn");
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Lowers face and outline by 0.01 per frame and deactivates the text at 0; from 0.58 this
	/// takes about 58 frames.
	/// </summary>
	IEnumerator TextRewardFadeOut(){
		while(true){
			if(rewardTextColor.a > 0){
				rewardTextColor.a -= .01f;
				rewardOutlineColor.a -= .01f;
				textRewardClass.faceColor = rewardTextColor;
				textRewardClass.outlineColor = rewardOutlineColor;
			}
			else{
				StopCoroutine("TextRewardFadeOut");
				textRewardObj.SetActive(false);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// The spray plays for 4.2 seconds with its sound; the sound starts fading half a second after
	/// the particles stop.
	/// </summary>
	IEnumerator SprayParticlesOn() {
		StartCoroutine("SprayAudioFadeIn");
		SprayLeft.Play();
		SprayRight.Play();
		yield return new WaitForSeconds (4.2f);
		StartCoroutine("SprayAudioFadeOut");
		SprayLeft.Stop ();
		SprayRight.Stop ();
		StopCoroutine("SprayParticlesOn");
	}
	
	/// <summary>
	/// Rotates the camera so that your view of the fall is from behind alittle.
	/// as opposed to just static.
	/// </summary>
	IEnumerator RotateCamera() {
		// Pitches the detached camera at 6 degrees per second until its x angle reaches 40;
		// starting from 10 degrees, this takes 5 seconds.
		while(true){
			if(gameplayCameraObj.transform.eulerAngles.x < 40){
				gameplayCameraObj.transform.Rotate(Vector3.right, Time.deltaTime*6);
			}
			else{
				StopCoroutine("RotateCamera");
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Starts the face at alpha 0, then raises the shared textColor alpha by 0.01 per frame up to
	/// finalTxtAlpha; the outline keeps the colour set here.
	/// </summary>
	IEnumerator TextFadeIn(TextMeshProUGUI textClass) {
		textClass.faceColor = new Color32(255,255,255,0);
		textClass.outlineColor = new Color32(0,0,1,255);
		
		textColor.a = 0;
		outlineColor.a = 1;
		
		while (true) {
			if (textColor.a < finalTxtAlpha) {
				textColor.a += .01f;
				textClass.faceColor = textColor;
			}
			else {
				// The name-based stop ends every running TextFadeIn. Instances running together
				// raise the same alpha, so they reach the target in the same frame.
				StopCoroutine("TextFadeIn");
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Lowers the shared text colours by 0.01 per frame, then clears them and deactivates the
	/// text's object.
	/// </summary>
	IEnumerator TextFadeOut(TextMeshProUGUI textClass) {
		while (true) {
			if (textColor.a > 0) {
				textColor.a -= .01f;
				outlineColor.a -= .01f;
				textClass.faceColor = textColor;
				textClass.outlineColor = outlineColor;
			}
			else {
				textClass.faceColor = new Color32(255,255,255,0);
				textClass.outlineColor = new Color32(0,0,0,0);
				textClass.gameObject.SetActive(false);
				StopCoroutine("TextFadeOut"); 
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Fades all touch hints together from the shared alpha left by TextFadeIn; from 0.6 this takes
	/// about 60 frames, after which all six objects are deactivated.
	/// </summary>
	IEnumerator TouchObjectsFadeOut() {
		while (true) {
			if (textColor.a > 0) {
				textColor.a -= .01f;
				outlineColor.a -= .01f;
				textMeshProTouchRightClass.faceColor = textColor;
				textMeshProTouchRightClass.outlineColor = outlineColor;
				textMeshProTouchLeftClass.faceColor = textColor;
				textMeshProTouchLeftClass.outlineColor = outlineColor;
				thumbLeftImageClass.color = textColor;
				thumbRightImageClass.color = textColor;
				thumbLeftSwipeImageClass.color = textColor;
				thumbRightSwipeImageClass.color = textColor;
			}
			else {
				textMeshProTouchLeftObj.SetActive(false);
				textMeshProTouchRightObj.SetActive(false);
				thumbLeftObj.SetActive(false);
				thumbRightObj.SetActive(false);
				thumbLeftSwipeObj.SetActive(false);
				thumbRightSwipeObj.SetActive(false);
				StopCoroutine("TouchObjectsFadeOut"); 
			}
			yield return null;
		}
	}

	/// <summary>
	/// Resets the image to transparent and raises the shared imageColor by 0.005 per frame up to
	/// finalButtonAlpha. With four fades running at once, the alpha rises 0.02 per frame, about 35
	/// frames, and the first to arrive stops them all by name.
	/// </summary>
	IEnumerator ButtonFadeIn(Image imageClass) {
		imageClass.color = new Color(1,1,1,0);
		imageColor.a = 0;
		while (true) {
			if (imageColor.a < finalButtonAlpha) {
				imageColor.a += .005f;
				imageClass.color = imageColor;
			}
			else {
				StopCoroutine("ButtonFadeIn");
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Fades from whatever alpha imageColor holds and deactivates the image's object at 0.
	/// </summary>
	IEnumerator ButtonFadeOut(Image imageClass) {
		while (true) {
			if (imageColor.a > 0) {
				imageColor.a -= .01f;
				imageClass.color = imageColor;
			}
			else {
				StopCoroutine("ButtonFadeOut"); 
				imageClass.gameObject.SetActive(false);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Sets the image to quarter alpha and starts an endless yoyo between that and full alpha, 1
	/// second each way, kept in HoTweenButtonHighlightSequence; the coroutine itself ends after one
	/// frame.
	/// </summary>
	IEnumerator ButtonHighlight (Image imageClass) {
        imageClass.color = new Color(1, 1, 1, .25f);
		Color colorTo = new Color(1, 1, 1, 1);
        HoTweenButtonHighlightSequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
		HoTweenButtonHighlightSequence.Append(HOTween.To(imageClass, 1f, "color", colorTo, false, EaseType.EaseInOutSine, 0));
		HoTweenButtonHighlightSequence.Play();
		yield return null;
	}
	
	/// <summary>
	/// Restarts the spray sound from silence and raises it 0.02 per frame, taking 50 frames to
	/// reach a volume of 1.
	/// </summary>
	IEnumerator SprayAudioFadeIn() {
		thisSplashAudioSource.volume = 0;
		thisSplashAudioSource.Play();
		while (true) {
			if (thisSplashAudioSource.volume < sprayFinalVolume) {
				thisSplashAudioSource.volume += .02f;
			}
			else {
				StopCoroutine("SprayAudioFadeIn");
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Waits half a second, then lowers the volume 0.02 per frame and stops the source at 0.
	/// </summary>
	IEnumerator SprayAudioFadeOut() {
		yield return new WaitForSeconds(0.5f);
		while (true) {
			if (thisSplashAudioSource.volume > 0) {
				thisSplashAudioSource.volume -= .02f;
			}
			else {
				StopCoroutine("SprayAudioFadeOut");
				thisSplashAudioSource.Stop();
			}
			yield return null;
		}
	}

	/// <summary>
	/// Theme music starts from silence and climbs 0.1 per frame until it reaches
	/// themeMusicFinalVol.
	/// </summary>
	IEnumerator ThemeMusicFadeIn() {
		thisThemeMusicAudioSource.volume = 0;
		thisThemeMusicAudioSource.Play();
		while (true) {
			if (thisThemeMusicAudioSource.volume < themeMusicFinalVol) {
				thisThemeMusicAudioSource.volume += .1f;
			}
			else {
				StopCoroutine("ThemeMusicFadeIn");
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Lowers the theme volume by 0.02 per frame, about 40 frames from 0.8, then stops the source.
	/// </summary>
	IEnumerator ThemeMusicFadeOut() {
		while (true) {
			if (thisThemeMusicAudioSource.volume > 0) {
				thisThemeMusicAudioSource.volume -= .02f;
			}
			else {
				StopCoroutine("ThemeMusicFadeOut");
				thisThemeMusicAudioSource.Stop();
			}
			yield return null;
		}
	}

	IEnumerator PlayLandingSnd() {
		yield return new WaitForSeconds (timeToStartLandingSnd);
		// Random.Range with int bounds excludes the upper bound, so Range(1, 2) always picks
		// gruntSnds[1]; the array needs at least two clips.
		thisGruntSndsAudioSource.PlayOneShot (gruntSnds[Random.Range(1, 2)], .8f);
		StopCoroutine("PlayLandingSnd");
	}
	
	/// <summary>
	/// Plays the teeter sound after its delay, then after timeToCameraGamplayZoom more seconds (1.5
	/// by default) widens the camera to the gameplay zoom.
	/// </summary>
	IEnumerator PlayTeeterSnd() {
		yield return new WaitForSeconds(timeToStartTeeterSnd);
		audio.PlayOneShot (teeterSnd, .8f);
		yield return new WaitForSeconds(timeToCameraGamplayZoom);
		cameraZoom = CameraZoom.GameplayMain;
		StopCoroutine("PlayTeeterSnd");
	}

	/// <summary>
	/// After the difficulty manager's electrocution lifetime, switches to Ragdoll unless the
	/// ragdoll is already out, then removes the particles.
	/// </summary>
	IEnumerator PlayerElectrocutionControl() {
		yield return new WaitForSeconds(difficultyManagerClass.playerElectrocutionLifeTime);
		if (!ragdolled) {
			sceneSequence = SceneSequence.Ragdoll;
		}
		if (thisElectrocutionParticles != null) {
			Destroy(thisElectrocutionParticles.gameObject); //clean up is made
		}
		StopCoroutine("PlayerElectrocutionControl");
	}
	
	/// <summary>
	/// Slows the player animator to the difficulty manager's slow speed with the close zoom. After
	/// the freeze lifetime, it restores speed 1 and the gameplay zoom.
	/// </summary>
	IEnumerator PlayerFreezeControl() {
		playerIsFrozen = true;
		cameraZoom = CameraZoom.Electrocution;
		playerAnimationClass = playerAnimationControllerObj.GetComponent<PlayerAnimation>();
		playerAnimationClass.animator.speed = difficultyManagerClass.playerSlowSpeed;
		yield return new WaitForSeconds(difficultyManagerClass.playerFreezeLifeTime);
		playerIsFrozen = false;
		cameraZoom = CameraZoom.GameplayMain;
		playerAnimationClass.animator.speed = 1;
		StopCoroutine("PlayerFreezeControl");
	}
	
	/// <summary>
	/// Plays a gradual tele type effect that is based on number of wrds from DisplayPlayerRank().
	/// </summary>
	IEnumerator DisplayPlayerRankTeleType() {
		for (int i = 0; i <= 1000000; i++) { //the for loop iteration is being used to animate the letters using maxVisibleCharacters. which needs to be set with an int value.
			int visibleCount = i % (textMeshProDisplayPlayerRankClass.text.Length + 1); //this spits out a number i that is being mod by the characters of text (plus 1) and returning a numerical value.
			textMeshProDisplayPlayerRankClass.maxVisibleCharacters = visibleCount; //at this point we are casting the value visibleCount, to a value that maxVisibleCharacters will understand. Spitting out visibleCount, which we then pass into the TMPU.
			if (visibleCount == textMeshProDisplayPlayerRankClass.text.Length) { //if visibleCount comes out to be the same as the amount of letters in the text.  if the teletype has reached the amount of letters.
				StopCoroutine("DisplayPlayerRankTeleType"); //Stop this coroutine.
			}
			// For "LeaderBoard Rank: 7", which has 19 characters, visibleCount climbs from 0 to 19
			// one step per wait, and the stop fires at i = 19; each step waits at least one frame.
			yield return new WaitForSeconds(0.01f);
		}
		yield return null;
	}
	
	/// <summary>
	/// Called with a score object; shows the rank line at 0.7 alpha and types it out.
	/// DisplayPlayerRankAndroid below does the same with a GPScore.
	/// </summary>
	public void DisplayPlayerRankiOS(GCScore score) {
		if (!textMeshProDisplayPlayerRankObj.activeSelf) {
			textMeshProDisplayPlayerRankObj.SetActive(true);
		}
		displayRankTeletypeOn = true;
		textMeshProDisplayPlayerRankClass.outlineColor = new Color(0,0,0,1);
		textMeshProDisplayPlayerRankClass.faceColor = new Color(1,1,1,.7f);
		textMeshProDisplayPlayerRankClass.SetText("LeaderBoard Rank: " + score.rank, 0f);
		StartCoroutine("DisplayPlayerRankTeleType");
	}

	public void DisplayPlayerRankAndroid(GPScore score) {
		if (!textMeshProDisplayPlayerRankObj.activeSelf) {
			textMeshProDisplayPlayerRankObj.SetActive(true);
		}
		displayRankTeletypeOn = true;
		textMeshProDisplayPlayerRankClass.outlineColor = new Color(0,0,0,1);
		textMeshProDisplayPlayerRankClass.faceColor = new Color(1,1,1,.7f);
		textMeshProDisplayPlayerRankClass.SetText("LeaderBoard Rank: " + score.rank, 0f);
		StartCoroutine("DisplayPlayerRankTeleType");
	}
	/// <summary>
	/// Displays the best time.
	/// </summary>
	void DisplayBestTime() {
		if (!textMeshProDisplayBestTimeObj.activeSelf) {
			textMeshProDisplayBestTimeObj.SetActive(true);
		}
		// Formats bestTime through vp_TimeUtility with ':' as the separator, then fades it in
		// quickly.
		string final = vp_TimeUtility.TimeToString(bestTime, false, true, true, false, true, false, ':');
		textMeshProDisplayBestTimeClass.SetText("Best Time " + final, 0f);
		StartCoroutine("TextFadeInFast", textMeshProDisplayBestTimeClass);
	}	
	
	/// <summary>
	/// Shows a fixed rank of 100 through the same teletype path, without a score object.
	/// </summary>
	void TestDisplayPlayerRank() {
		if (!textMeshProDisplayPlayerRankObj.activeSelf) {
			textMeshProDisplayPlayerRankObj.SetActive(true);
		}
		displayRankTeletypeOn = true;
		textMeshProDisplayPlayerRankClass.outlineColor = new Color(0,0,0,1);
		textMeshProDisplayPlayerRankClass.faceColor = new Color(1,1,1,.7f);
		textMeshProDisplayPlayerRankClass.SetText("LeaderBoard Rank: " + 100, 0f);
		StartCoroutine("DisplayPlayerRankTeleType");
	}
	
	/// <summary>
	/// Works like TextFadeIn but steps 0.05 per frame, reaching 0.6 in about 12 frames.
	/// </summary>
	IEnumerator TextFadeInFast(TextMeshProUGUI textClass) {
		textClass.faceColor = new Color32(255,255,255,0);
		textClass.outlineColor = new Color32(0,0,1,255);
		
		textColor.a = 0;
		outlineColor.a = 1;
		
		while (true) {
			if (textColor.a < finalTxtAlpha) {
				textColor.a += .05f;
				textClass.faceColor = textColor;
			}
			else {
				StopCoroutine("TextFadeInFast");
			}
			yield return null;
		}
	}
	#endregion

	/// <summary>
	/// Hands the screen timeout back to the system setting that Awake overrode.
	/// </summary>
	void OnApplicationQuit() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
}
