using UnityEngine;

/// <summary>
/// Stands on the object tagged "GameCenter". The SceneManager only looks it up in Awake and never
/// calls it: this Android build reports scores through PlayServiceBehavior.
/// </summary>
public class GameCenterBehavior : MonoBehaviour
{
}
