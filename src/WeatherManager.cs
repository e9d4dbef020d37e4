using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one storm at a time: MakeStorm fades particles, sound and snow in, holds for
/// particleLifeTime, fades out, then StormPause gives a calm of 8 to 11 seconds.
/// weatherManagerPattern is 4 only for the length of a storm and is set to 1 afterwards.
/// </summary>
public class WeatherManager : MonoBehaviour
{
    // Manages day/night transitions.
    private TOD_Sky sky;

    // Storm or weather particle system.
    public GameObject rainParticlesObj;
    public GameObject snowParticlesObj;
    private ParticleSystem rainParticlesComponent;
    private ParticleSystem snowParticlesComponent;

    // Lens Flare effect for bright sunlight.
    public LensFlare lensFlare;
    private LensFlare lensFlareComponent;

    // Difficulty manager.
    private GameObject difficultyManagerObj;
    private DifficultyManager difficultyManagerClass;

    // Lightning ball objects.
    private GameObject playerCameraTarget;
    /// <summary>
    /// The strike code splits this array at Length / 2, so the first half must hold the positions
    /// on the side chosen when the camera target's x is above -121.4.
    /// </summary>
    public Transform[] balanceBeamSpwnPosArray; // This is the obstacle array location from DifficultyManager.
    public GameObject lightningStrikeWBallPrefab;
    private bool lightningBallIsOn = false;
    /// <summary>
    /// While true, the lightning timer stands still and the lightning coroutine does not reset the
    /// camera zoom when it ends.
    /// </summary>
    public bool playerElectrocution = false;
    private float killerLightningTimer = 0;
    private GameObject sceneManagerObj;
    private SceneManager sceneManagerClass;
    private Transform randomLightningTarget;

    // Snow Ball object.
    private float killerSnowBallTimer = 0;
    public GameObject snowBallPrefab;
    private GameObject thisSnowBallPrefab;
    private Transform randomSnowBallTarget;
    private Vector3 snowBallStartPos;

    // Killer lightning sounds and thunder storm audio source references.
    public AudioClip[] lightningStrikeSnds;
    private AudioSource thisLightningStrikeSnds;
    public AudioClip[] thunderSndsArray;
    private AudioSource thunderAudioSource;

    // Game objects holding snow meshes.
    public GameObject snowMeshesObj;
    private MeshRenderer[] snowRenderers;
    public MeshRenderer beamSnowRenderer;

    // Fade snow to white color in code.
    private Color TempColor;
    public Material SnowMaterial;
    public Material SnowFadeMaterial;   // This is a temporary material used to animate a fade in.

    // Particle animation variables.
    private float rainCurrentEmmisionRate;
    private float snowCurrentEmmisionRate;
    private float currentEmmisionRate;
    private float particleLifeTime;

    //==========================================================================================
    // Weather particle emmision fade in/out variables.
    private float emmissionChangeRate = 0.1f;
    public GameObject rainAudioSourceObj;
    public GameObject windAudioSourceObj;
    private AudioSource rainAudioSource;
    private AudioSource windAudioSource;
    public float rainFinalVol = 1.0f;
    public float windFinalVol = 1.0f;
    /// <summary>
    /// Overwritten by MakeStorm for every storm, so it holds half of windFinalVol for rain and all
    /// of it for snow.
    /// </summary>
    public float windFinalVolUsed = 1.0f;

    // Current weather pattern, 4 is a storm.
    public int weatherManagerPattern = 0;

    // Storm Type.
    public int stormType = 0;

    // New storm chance given by the DifficultyManager.
    public bool stormChanceInGameOn = false;

    //==========================================================================================
    // Use this for initialization
    void Start()
    {
        // Lets get the sky from within the prefab itself.
        if (!sky)
        {
            sky = TOD_Sky.Instance;
        }

        // Get the scene manager script.
        sceneManagerObj = GameObject.FindGameObjectWithTag("SceneManager");
        sceneManagerClass = sceneManagerObj.GetComponent<SceneManager>();

        // We need the DifficultyManager for the storm chance.
        difficultyManagerObj = GameObject.FindGameObjectWithTag("DifficultyManager");
        difficultyManagerClass = difficultyManagerObj.GetComponent<DifficultyManager>();

        // Get the camera target object.
        playerCameraTarget = GameObject.FindGameObjectWithTag("PlayerCameraTarget");
        // Get the Lens Flare component.
        lensFlareComponent = lensFlare;

        // And we need the ParticleSystem component from the object.
        rainParticlesComponent = rainParticlesObj.GetComponent<ParticleSystem>();
        // Rain audio source.
        rainAudioSource = rainAudioSourceObj.GetComponent<AudioSource>();

        // Get the original parameters and zero them out and turn off the particle obj.
        rainCurrentEmmisionRate = rainParticlesComponent.emissionRate;
        // The original rate is kept as the fade-in target, so it must be read before it is zeroed.
        rainParticlesComponent.emissionRate = 0;
        rainParticlesObj.SetActive(false);

        // And we need the ParticleSystem component from the object.
        snowParticlesComponent = snowParticlesObj.GetComponent<ParticleSystem>();
        // Wind audio source.
        windAudioSource = windAudioSourceObj.GetComponent<AudioSource>();

        // Get the original parameters and zero them out and turn off the particle obj.
        snowCurrentEmmisionRate = snowParticlesComponent.emissionRate;
        snowParticlesComponent.emissionRate = 0;
        snowParticlesObj.SetActive(false);

        // Set up the Thunder Audio Source. A storm is just a storm, it doesnt know wether it is rain or snow.
        thunderAudioSource = gameObject.audio;
        // Lightning ball audio.
        thisLightningStrikeSnds = audio;

        // Initialize the TempColor.
        TempColor = Color.white;

        // Get snow mesh renderers.
        snowRenderers = snowMeshesObj.GetComponentsInChildren<MeshRenderer>();
        SnowMeshesOff();
    }

    // Update is called once per frame
    void Update()
    {
        // This is the storm pattern.
        if(weatherManagerPattern == 4)
        {
            if(stormType == 0)
            {
                // Rain Storm.
                if (lightningBallIsOn == false && playerElectrocution == false)
                {
                    // Only counts while no ball is active, so a new strike cannot be rolled during
                    // a running one.
                    killerLightningTimer += Time.deltaTime;

                    // The timer keeps growing while the game timer is off, so the first frame it
                    // comes on gets a roll at once.
                    if (killerLightningTimer >= difficultyManagerClass.lightningStrikeInterval &&
                        difficultyManagerClass.gameTimerIsOn == true)
                    {
                        // Remember, you cant have a range between 0 and 1, ints only work if one of the values is equal to or greater than 1.
                        int killerLightningFate = Random.Range(0, difficultyManagerClass.killerLightningChance);

                        if (killerLightningFate == 0)
                        {
                            StartCoroutine("LightningBallParticleEffect");
                        }

                        // Reset whether or not the roll hit, so each interval gets exactly one
                        // roll.
                        killerLightningTimer = 0;
                    }
                }
            }
            else
            {
                // Snow storm.
                killerSnowBallTimer += Time.deltaTime;

                // Unlike lightning, nothing blocks this timer while a snow ball is in flight.
                if(killerSnowBallTimer >= difficultyManagerClass.snowBallInterval &&
                    difficultyManagerClass.gameTimerIsOn == true)
                {
                    int killerSnowBallFate = Random.Range(0, difficultyManagerClass.killerSnowBallChance);

                    if (killerSnowBallFate == 0)
                    {
                        StartCoroutine("SnowBallReignDown");
                    }

                    killerSnowBallTimer = 0;
                }
            }
        }
        // Set the Lens Flare effect to active during time of day gameplay.
        else if (sky.Cycle.Hour > 6f && sky.Cycle.Hour < 17.4f && weatherManagerPattern != 4)
        {
            lensFlareComponent.enabled = true;
        }
        else
        {
            lensFlareComponent.enabled = false;
        }
    }

    /// <summary>
    /// Coroutine for the lightning ball effect.
    /// Strikes a random beam on the player's side of the slope.
    /// </summary>
    /// <returns>
    /// The lightning ball particle effect.
    /// </returns>
    IEnumerator LightningBallParticleEffect()
    {
        // Holds the Update roll off until the ball's lifetime has passed.
        lightningBallIsOn = true;

        // Zoom In
        sceneManagerClass.cameraZoom = SceneManager.CameraZoom.LightningStrikeWBall;

        // We need a little more head start time.
        yield return new WaitForSeconds(1);

        // Pick a random obj to strike in the array.
        if (balanceBeamSpwnPosArray != null)
        {
            int randomChoice = 0;

            // -121.4 is the x that divides the two sides of the seesaw for target picking.
            if (playerCameraTarget.transform.position.x > -121.4)
            {
                // Left Side.
                randomChoice = Random.Range(0, balanceBeamSpwnPosArray.Length / 2);
            }
            else
            {
                // Right Side.
                randomChoice = Random.Range((balanceBeamSpwnPosArray.Length / 2), balanceBeamSpwnPosArray.Length);
            }

            randomLightningTarget = balanceBeamSpwnPosArray[randomChoice];
        }

        // The prefab's own rotation is used so the effect keeps its authored orientation.
        Instantiate(lightningStrikeWBallPrefab, randomLightningTarget.position, 
            lightningStrikeWBallPrefab.transform.rotation);

        // Play Lightning Ball Sound.
        thisLightningStrikeSnds.PlayOneShot(lightningStrikeSnds[Random.Range(0, 
            lightningStrikeSnds.Length)]);

        yield return new WaitForSeconds(difficultyManagerClass.lightningBallLifeTime);

        lightningBallIsOn = false;

        // Zoom Out
        if(playerElectrocution == false)
        // This has to remain here so it doesnt get in the way of the stormtype change,
        //  this line of code is responsable for the camera roll around.
            sceneManagerClass.cameraZoom = SceneManager.CameraZoom.GameplayMain;

        StopCoroutine("LightningBallParticleEffect");
    }


    /// <summary>
    /// Coroutine for the snow ball effect.
    /// Throws a snow ball from above at a random beam on the player's side of the slope.
    /// </summary>
    /// <returns>
    /// The snow ball effect.
    /// </returns>
    IEnumerator SnowBallReignDown()
    {
        // Zoom In
        sceneManagerClass.cameraZoom = SceneManager.CameraZoom.LightningStrikeWBall;


        // We need a little more head start time.
        yield return new WaitForSeconds(1);

        // Pick a random obj to strike in the array.
        if (balanceBeamSpwnPosArray != null)
        {
            int randomChoice = 0;

            if (playerCameraTarget.transform.position.x > -121.4)
            {
                // Left Side.
                randomChoice = Random.Range(0, balanceBeamSpwnPosArray.Length / 2);
            }
            else
            {
                // Right Side.
                randomChoice = Random.Range((balanceBeamSpwnPosArray.Length / 2), balanceBeamSpwnPosArray.Length);
            }

            randomSnowBallTarget = balanceBeamSpwnPosArray[randomChoice];
        }

        // The snow ball starts up above the top of the seesaw, with a random x offset.
        float randomX = Random.Range(-114f, -135f);

        // Y and Z are always the same, so are constant.
        snowBallStartPos = new Vector3(randomX, 335, 700);

        // Cast the return value to a GameObject, if not Coroutines will freak out: "A value of type 'UnityEngine.Object' cannot be converted to 'UnityEngine.GameObject'"
        // This field holds a reference immediate to the object that is instantiated to allow the Coroutines to stop properly.
        thisSnowBallPrefab = Instantiate(snowBallPrefab, snowBallStartPos, Quaternion.identity) as GameObject;
        // The ball is only aimed here; it is spawned facing its target beam.
        thisSnowBallPrefab.transform.LookAt(randomSnowBallTarget);

        // Play Lightning Ball Sound.
        thisLightningStrikeSnds.PlayOneShot(lightningStrikeSnds[Random.Range(0,
            lightningStrikeSnds.Length)]);

        StopCoroutine("SnowBallReignDown");
    }

    // Call this from the DifficultyManager after everything has calmed down.
    public void StormChanceCalcInGame(int stormChance)
    {
        // Need to make sure you dont roll this on top of itself in the middle of a storm...
        if (weatherManagerPattern == 4)
            return;

        // One chance in stormChance, for example 1 in 5 when stormChance is 5.
        int stormIsComing = Random.Range(0, stormChance);

        if (stormIsComing == 0)
        {
            MakeStorm();
        }
    }

    // Call This from the SceneManager at end of scene change, NOT the start.
    public void weatherSetup()
    {
        // This one makes it impossible to get lightning/snow strikes after the scene is unloaded and reloaded.
        lightningBallIsOn = false;
        playerElectrocution = false;
    }

    // Starts a random rain or snow storm.
    void MakeStorm()
    {
        weatherManagerPattern = 4;
        // How long the storm holds at full strength before StormParticleFadeOut starts fading it,
        // from 10 to 30 seconds.
        particleLifeTime = Random.Range(10f, 30f);
        lensFlareComponent.enabled = false;

        // Stormtype = 0 is rain, stormtype = 1 is snow.
        stormType = Random.Range(0, 2);

        sky.Components.Weather.Clouds = TOD_CloudType.Overcast;
        sky.Components.Weather.Weather = TOD_WeatherType.Storm;


        // Fade Rain in.
        if (stormType == 0)
        {
            // Assign particle sys emission rates.
            currentEmmisionRate = rainCurrentEmmisionRate;

            // Started by name so the StopCoroutine calls by the same name can end it;
            // StopCoroutine with a string only stops coroutines started with a string.
            StartCoroutine("StormParticleFadeIn", rainParticlesComponent);
            StartCoroutine("RainAudioFadeIn");
            // Rainstorms should be a little quieter because the thunder is so loud.
            StartCoroutine("WindAudioFadeIn");
            StartCoroutine("ThunderSoundEffects");

            // Rainstorm windFinalVol is half as loud as snowstorm windFinalVol.
            windFinalVolUsed = windFinalVol * 0.5f;
            // Rainstorm emmissionChangeRate.
            emmissionChangeRate = 2;
        }

        // Fade Snow in.
        if (stormType == 1)
        {
            // Assign particle sys emission rates.
            currentEmmisionRate = snowCurrentEmmisionRate;

            // A rate of 75 at a step of 0.5 takes 150 frames, the same as rain's 300 at a step of
            // 2. Snow alpha rises 0.01 per frame over those frames.
            StartCoroutine("StormParticleFadeIn", snowParticlesComponent);
            StartCoroutine("WindAudioFadeIn");

            windFinalVolUsed = windFinalVol;

            // Snowstorm emmissionChangeRate.
            emmissionChangeRate = 0.5f;
        }
    }

    /// <summary>
    /// Turns the storm off.
    /// </summary>
    public void TurnOffStormEffects()
    {
        // Make sure nothing is fading in.
        StopAllCoroutines();

        // These are overwritten at the next storm, because StormParticleFadeIn sets the rate to 0
        // before fading.
        rainParticlesComponent.emissionRate = 300;
        snowParticlesComponent.emissionRate = 75;

        // Turn off 
        rainParticlesObj.SetActive(false);
        snowParticlesObj.SetActive(false);

        // Stop sound.
        rainAudioSource.volume = 0;
        if (rainAudioSource.isPlaying == true)
        {
            rainAudioSource.Stop();
        }

        windAudioSource.volume = 0;
        if (windAudioSource.isPlaying == true)
        {
            windAudioSource.Stop();
        }

        // Moving off 4 here lets Update and StormChanceCalcInGame treat the storm as over.
        weatherManagerPattern = 1;
        // Storm pause. We need a break between storms to allow the ice to freeze properly.
        difficultyManagerClass.stormPause = false;
        StopCoroutine("StormPause");

        SnowMeshesOff();
    }

    void SnowMeshesSetupFade()
    {
        // Reading .material after the assignment gives this renderer its own instance, so the
        // colour change does not touch the SnowFadeMaterial asset.
        beamSnowRenderer.material = SnowFadeMaterial;
        beamSnowRenderer.material.color = TempColor;
        if (beamSnowRenderer != null)
        {
            beamSnowRenderer.enabled = true;
        }

        foreach (MeshRenderer thisSnowRenderer in snowRenderers)
        {
            thisSnowRenderer.material = SnowFadeMaterial;
            thisSnowRenderer.material.color = TempColor;

            thisSnowRenderer.enabled = true;
        }
    }

    void SnowMeshesOff()
    {
        // Turn off beam's snow meshes.
        if (beamSnowRenderer != null)
        {
            beamSnowRenderer.enabled = false;
        }

        // Turn off snowman snow meshes.
        foreach (MeshRenderer thisSnowRenderer in snowRenderers)
        {
            thisSnowRenderer.enabled = false;
        }
    }

    IEnumerator StormParticleFadeIn(ParticleSystem thisParticleSystem)
    {
        // This method can stop abruptly during a scene change so it has to be initialized here if this streets turned off.
        if (thisParticleSystem.gameObject.activeSelf == false)
        {
            thisParticleSystem.gameObject.SetActive(true);
        }
        thisParticleSystem.enableEmission = true;
        thisParticleSystem.emissionRate = 0;

        if(stormType == 1)
        {
            // Starts fully transparent so the snow appears gradually instead of popping in.
            TempColor.a = 0;
            SnowMeshesSetupFade();
        }

        // Need a terminate check here, cancel this coroutine after the fade is complete.
        while (true)
        {
            // Steps can overshoot the target by less than one step, which ends the fade.
            if (thisParticleSystem.emissionRate < currentEmmisionRate)
            {
                thisParticleSystem.emissionRate += emmissionChangeRate;

                if (stormType == 1)
                {
                    TempColor.a += 0.01f;
                    beamSnowRenderer.material.color = TempColor;

                    foreach (MeshRenderer thisSnowRenderer in snowRenderers)
                    {
                        thisSnowRenderer.material.color = TempColor;
                    }
                }
            }
            else
            {
                if (stormType == 1)
                {
                    // Alpha may have passed 1 over the steps, so it is pinned to 1 before the
                    // switch back to the opaque SnowMaterial.
                    TempColor.a = 1.0f;
                    beamSnowRenderer.material = SnowMaterial;
                    beamSnowRenderer.material.color = TempColor;

                    foreach (MeshRenderer thisSnowRenderer in snowRenderers)
                    {
                        thisSnowRenderer.material = SnowMaterial;
                        thisSnowRenderer.material.color = TempColor;
                    }
                }



                // Stopping by name ends this loop at its next yield. The fade-out is handed the
                // same particle system so it fades what was faded in.
                StopCoroutine("StormParticleFadeIn");
                StartCoroutine("StormParticleFadeOut", thisParticleSystem);
            }
            yield return null;
        }
    }

    IEnumerator StormParticleFadeOut(ParticleSystem thisParticleSystem)
    {
        // Let the storm run for its lifetime before fading out.
        yield return new WaitForSeconds(particleLifeTime);

        // Thunder only runs in rain, so it is stopped only here.
        if (stormType == 0)
        {
            StartCoroutine("RainAudioFadeOut");
            StartCoroutine("WindAudioFadeOut");
            StopCoroutine("ThunderSoundEffects");
        }

        if (stormType == 1)
        {
            TempColor.a = 1.0f;
            // Swaps back to the fade material at full alpha so the snow can be faded down.
            SnowMeshesSetupFade();
            StartCoroutine("WindAudioFadeOut");      // Make sure this stops.
        }

        // Need a terminate check here, cancel this coroutine after the fade is complete.
        while (true)
        {
            if (thisParticleSystem.emissionRate > 0)
            {
                thisParticleSystem.emissionRate -= emmissionChangeRate;

                if (stormType == 1)
                {
                    TempColor.a -= 0.01f;
                    beamSnowRenderer.material.color = TempColor;

                    foreach (MeshRenderer thisSnowRenderer in snowRenderers)
                    {
                        thisSnowRenderer.material.color = TempColor;
                    }
                }
            }
            else
            {
                // The last step can go below zero, so the rate is pinned to 0 before the object is
                // switched off.
                thisParticleSystem.emissionRate = 0;
                thisParticleSystem.enableEmission = false;
                thisParticleSystem.gameObject.SetActive(false);

                sky.Components.Weather.Clouds = TOD_CloudType.Few;
                sky.Components.Weather.Weather = TOD_WeatherType.Clear;

                weatherManagerPattern = 1;
                // Snow balls leave the zoom on the strike view, so it is restored here at the end
                // of every storm.
                sceneManagerClass.cameraZoom = SceneManager.CameraZoom.GameplayMain;

                // Turn off snow.
                SnowMeshesOff();

                // Storm pause. We need a break between storms to allow the ice to freeze properly.
                StartCoroutine("StormPause");

                StopCoroutine("StormParticleFadeOut");
            }
            yield return null;
        }
    }

    // This can be used for all weather.
    IEnumerator RainAudioFadeIn()
    {
        // Make sure there is no sound from a previous instance of play.
        rainAudioSource.volume = 0;

        // Audio.
        if (rainAudioSource.isPlaying == false)
        {
            rainAudioSource.Play();
        }

        while (true)
        {
            if (rainAudioSource.volume < rainFinalVol)
            {
                // A step of 0.003 per frame reaches a volume of 1.0 in about 334 frames. Fading
                // out at 0.005 takes 200.
                rainAudioSource.volume += 0.003f;
            }
            else
            {
                StopCoroutine("RainAudioFadeIn");
            }
            yield return null;
        }
    }

    // Slowing the volume approach seems to work fabulously. It's more gradual.
    IEnumerator RainAudioFadeOut()
    {
        while (true)
        {
            if (rainAudioSource.volume > 0)
            {
                rainAudioSource.volume -= 0.005f;
            }
            else
            {
                // Need this for when a scene change happens asap.
                rainAudioSource.volume = 0;

                // Shut off audio.
                if (rainAudioSource.isPlaying == true)
                {
                    rainAudioSource.Stop();
                }

                StopCoroutine("RainAudioFadeOut");
            }
            yield return null;
        }
    }

    // This can be used for all weather.
    IEnumerator WindAudioFadeIn()
    {
        // Make sure there is no sound from a previous instance of play.
        windAudioSource.volume = 0;

        // Audio.
        if (windAudioSource.isPlaying == false)
        {
            windAudioSource.Play();
        }

        while (true)
        {
            if (windAudioSource.volume < windFinalVolUsed)
            {
                windAudioSource.volume += 0.003f;
            }
            else
            {
                StopCoroutine("WindAudioFadeIn");
            }
            yield return null;
        }
    }

    // Slowing the volume approach seems to work fabulously. It's more gradual.
    IEnumerator WindAudioFadeOut()
    {
        while (true)
        {
            if (windAudioSource.volume > 0)
            {
                windAudioSource.volume -= 0.005f;
            }
            else
            {
                windAudioSource.volume = 0;

                // Need this to make it stop faster, in the event of a scene change.
                if (windAudioSource.isPlaying == true)
                {
                    windAudioSource.Stop();
                }

                StopCoroutine("WindAudioFadeOut");
            }
            yield return null;
        }
    }

    /// <summary>
    /// Plays a random thunder sound, then waits between 4 and 15 seconds.
    /// </summary>
    /// <returns>
    /// Thunder sounds.
    /// </returns>
    IEnumerator ThunderSoundEffects()
    {
        while (true)
        {
            // Play thunder sound.
            if(thunderAudioSource.isPlaying == false)
            {
                thunderAudioSource.PlayOneShot(thunderSndsArray[Random.Range(0, thunderSndsArray.Length)]);
            }

            // Integer Range excludes 15, so waits are whole seconds from 4 to 14.
            yield return new WaitForSeconds(Random.Range(4, 15));

            yield return null;
        }
    }

    IEnumerator StormPause()
    {
        // Flags the DifficultyManager to hold off the next storm roll. Integer Range below gives 8
        // to 11 seconds.
        difficultyManagerClass.stormPause = true;

        // I can use this to effect the randomness of the storm.
        yield return new WaitForSeconds(Random.Range(8, 12));

        difficultyManagerClass.stormPause = false;

        StopCoroutine("StormPause");
    }
}
