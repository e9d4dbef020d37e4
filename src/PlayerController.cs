using UnityEngine;

/// <summary>
/// On the player's root (tagged "Player"). The first input of a round starts it; from then on the
/// player drifts away from the seesaw's middle, faster the further out it is, and must be steered
/// back. Past a beam end it falls: DeathFalling, then Ragdoll after fallDistance.
/// </summary>
public class PlayerController : MonoBehaviour
{
    // Animations, read by PlayerAnimation. See AnimationState.cs.
    public AnimationState animState = new AnimationState();

    // Balance. With these values a player left alone falls within about 1 to 4 s (from 4 or 0
    // units off the middle); running (6 u/s) beats the drift even at the beam end (4 u/s).
    public float beamMiddleX = -121.4f;     // The x the seesaw turns about.
    public float beamHalfLength = 7f;       // Further than this from the middle is a fall.
    public float driftSpeed = 0.5f;         // Drift speed is driftSpeed * (1 + distance).
    public float runSpeed = 6f;             // Times the animator's speed (slowed by a freeze).
    public float tiltPerUnit = 1f;          // Degrees of roll per unit off the middle (a hint only).
    public float fallDistance = 8f;         // Fall before the ragdoll takes over.

    bool roundStarted = false;
    bool falling = false;
    bool ragdollSet = false;
    float fallStartY;
    float fallVelocity = 0f;
    Quaternion startRotation;

    GameObject sceneManagerObj;
    SceneManager sceneManagerClass;
    GameObject timerObj;
    TimerMenuSystem timerMenuSystemClass;
    PlayerAnimation playerAnimationClass;

    void Start()
    {
        sceneManagerObj = GameObject.FindGameObjectWithTag("SceneManager");
        sceneManagerClass = sceneManagerObj.GetComponent<SceneManager>();
        timerObj = GameObject.FindGameObjectWithTag("Timer");
        timerMenuSystemClass = timerObj.GetComponent<TimerMenuSystem>();
        playerAnimationClass = GetComponentInChildren<PlayerAnimation>();
        startRotation = transform.rotation;
    }

    void Update()
    {
        if (falling)
        {
            Fall();
            return;
        }
        // No movement while electrocuted or dead.
        if (animState.dead || animState.electrocution || sceneManagerClass.playerIsElectrocuted)
            return;

        float move = ReadInput();

        // The first input starts the round (not while the game is frozen by a prompt).
        if (!roundStarted)
        {
            if (move == 0 || Time.timeScale == 0 ||
                sceneManagerClass.sceneSequence != SceneManager.SceneSequence.GamePlay)
                return;
            roundStarted = true;
            timerMenuSystemClass.StartTimer();
            if (sceneManagerClass.controlScheme == SceneManager.ControlScheme.EasyTouchStart)
                sceneManagerClass.controlScheme = SceneManager.ControlScheme.EasyTouchRun;
        }

        // Drift away from the middle, plus the run.
        Vector3 pos = transform.position;
        float offset = pos.x - beamMiddleX;
        float side = offset >= 0 ? 1f : -1f;
        float speed = side * driftSpeed * (1f + System.MathF.Abs(offset))
            + move * runSpeed * playerAnimationClass.animator.speed;
        pos.x += speed * Time.deltaTime;
        transform.position = pos;

        offset = pos.x - beamMiddleX;
        transform.rotation = Quaternion.Euler(0, 0, -offset * tiltPerUnit) * startRotation;

        // Off a beam end.
        if (System.MathF.Abs(offset) > beamHalfLength)
        {
            falling = true;
            fallStartY = pos.y;
            sceneManagerClass.sceneSequence = SceneManager.SceneSequence.DeathFalling;
        }
    }

    // -1 left, +1 right, 0 none.
    float ReadInput()
    {
        if (sceneManagerClass.controlScheme == SceneManager.ControlScheme.Keyboard)
            return CrossPlatformInput.GetAxis("Horizontal");

        // Touch: a held touch on the left or right half of the screen.
        if (Input.GetMouseButton(0))
            return Input.mousePosition.x < Screen.width / 2f ? -1f : 1f;
        return 0f;
    }

    void Fall()
    {
        fallVelocity += Physics.gravity.y * Time.deltaTime;
        Vector3 pos = transform.position;
        pos.y += fallVelocity * Time.deltaTime;
        transform.position = pos;

        // The SceneManager destroys the player at the Ragdoll step.
        if (!ragdollSet && fallStartY - pos.y >= fallDistance)
        {
            ragdollSet = true;
            sceneManagerClass.sceneSequence = SceneManager.SceneSequence.Ragdoll;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only a living player who is not already electrocuted.
        if (falling || animState.dead || animState.electrocution || sceneManagerClass.playerIsElectrocuted)
            return;

        if (other.tag == "LightningBall")
            sceneManagerClass.PlayerExecution();
        else if (other.tag == "SnowBall" && !sceneManagerClass.playerIsFrozen)
            sceneManagerClass.PlayerFreeze();
    }
}
