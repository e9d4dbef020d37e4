// Stand-in for the KGF orbit camera and its accessor: the target zoom is only stored, and nothing is simulated.
using UnityEngine;

public class KGFOrbitCam : MonoBehaviour
{
	public float itsTargetZoom = 10f;
	public float enviromentCollisionOffset = 0.2f; // distance kept in front of a collision

	public float GetEnviromentCollisionOffset()
	{
		return enviromentCollisionOffset;
	}
}

public static class KGFAccessor
{
	// The active object of that type in the scene, or null.
	public static T GetObject<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}
}
