/*
 * Turns emission of the two assigned particle systems on or off together for outside callers;
 * particles already emitted keep playing out.
 */
using UnityEngine;
using RootMotion.FinalIK.Demos;


public class MyCPECallRecieve : MonoBehaviour
{
    public ParticleSystem SprayLeft; 
    public ParticleSystem SprayRight;


   public void SprayParticlesOn()
    {
        SprayLeft.enableEmission = true;
        SprayRight.enableEmission = true;
    }

    public void SprayParticlesOff()
    {
        SprayLeft.enableEmission = false;
        SprayRight.enableEmission = false;
    }

}
