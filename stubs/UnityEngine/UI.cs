// Stand-in for the Unity engine's UI components (UnityEngine.UI): they hold what the scripts set.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }
}
