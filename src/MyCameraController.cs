/*
 * On start, fetches a KGFOrbitCam through KGFAccessor and logs its environment collision offset,
 * in debug builds only.
 */
using UnityEngine;

public class MyCameraController : MonoBehaviour 
{
	KGFOrbitCam itsKGFOrbitCam;
	
	// Use this for initialization
	public void Start () 
	{
		itsKGFOrbitCam = KGFAccessor.GetObject<KGFOrbitCam>();
		
		// When the lookup yields null, nothing is read or logged.
		if(itsKGFOrbitCam != null)
		{
			float offset = itsKGFOrbitCam.GetEnviromentCollisionOffset();
			
			if(Debug.isDebugBuild)
			{
				Debug.Log("camera is located: " + offset + " units in front of the collision");
			}
		}
	}
}
