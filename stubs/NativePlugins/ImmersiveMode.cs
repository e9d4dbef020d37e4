// Stand-in for the Android native plugin's immersive mode: logs the request, no device is involved.
using UnityEngine;

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode()
	{
		Debug.Log("Immersive mode enabled");
	}
}
