using UnityEngine;

public class PlayerRotate : MonoBehaviour
{

    public GameObject beam;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Reads the beam's rotation each frame, but logs it only in development builds.
        Quaternion rotTemp = beam.transform.rotation;
        if (Debug.isDebugBuild)
        {
            Debug.Log(rotTemp);
        }
    }
}
