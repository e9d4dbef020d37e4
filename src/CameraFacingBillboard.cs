/*
 * Each frame after Update, turns this object so its forward matches the forward direction of the
 * camera tagged MainCamera.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    GameObject myCamera;

    void Awake()
    {
        myCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    void LateUpdate()
    {
        transform.LookAt(transform.position + myCamera.transform.rotation * Vector3.forward);
    }

}
