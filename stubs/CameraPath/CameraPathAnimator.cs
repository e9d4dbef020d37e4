// Stand-in for the Camera Path package's animator: only whether the path is playing.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
	public bool isPlaying;

	public void Play() { isPlaying = true; }

	public void Stop() { isPlaying = false; }
}
