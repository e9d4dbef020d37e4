using UnityEngine;

/// <summary>
/// On the player's child tagged "AnimationController": passes the PlayerController's
/// AnimationState on to the Animator every frame.
/// </summary>
public class PlayerAnimation : MonoBehaviour
{
    // The SceneManager's freeze sets its speed.
    public Animator animator;
    PlayerController playerControllerClass;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        // The PlayerController is on the player's root.
        playerControllerClass = gameObject.GetComponentInParent<PlayerController>();
    }

    void Update()
    {
        animator.SetBool("dead", playerControllerClass.animState.dead);
        animator.SetBool("electrocution", playerControllerClass.animState.electrocution);
    }
}
