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
        // Logs the beam's rotation each frame, in development builds only.
        if (Debug.isDebugBuild)
        {
            Debug.Log(beam.transform.rotation);
        }
    }
}
