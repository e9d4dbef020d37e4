/// <summary>
/// Animation flags of the player, set by the SceneManager and PlayerController and read by
/// PlayerAnimation.
/// </summary>
[System.Serializable]
public class AnimationState
{
    public bool dead = false;
    public bool electrocution = false;
}
