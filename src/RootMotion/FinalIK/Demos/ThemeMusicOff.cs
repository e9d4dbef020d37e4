/*
 * On Start, caches the SceneManager component of the object tagged SceneManager; any collider
 * entering this object's trigger then sets its themeMusicOff flag.
 */
using UnityEngine;

namespace RootMotion.FinalIK.Demos
{ 
    public class ThemeMusicOff : MonoBehaviour
    {
        GameObject sceneManagerObj;
        SceneManager sceneManagerClass;


        // Use this for initialization
        void Start()
        {
            sceneManagerObj = GameObject.FindGameObjectWithTag("SceneManager");
            sceneManagerClass = sceneManagerObj.GetComponent<SceneManager>();
        }


        void OnTriggerEnter()
        {
            sceneManagerClass.themeMusicOff = true;
        
        }
    }
}
