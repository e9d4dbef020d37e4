// Stand-in for the Android native plugin's share intent: logs what it was asked to share, no device is involved.
using UnityEngine;

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string package)
	{
		Debug.Log("Share intent: caption \"" + caption + "\", message \"" + message + "\", image "
			+ texture.width + "x" + texture.height + ", package " + package);
	}
}
