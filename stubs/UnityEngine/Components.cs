// Stand-in for the Unity engine's built-in components and assets. They hold what the scripts set and
// read; nothing is drawn, no sound is heard and physics is not simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>The clips played with PlayOneShot, for the host to show.</summary>
        public List<AudioClip> oneShots = new List<AudioClip>();

        internal override void OnCopied() { oneShots = new List<AudioClip>(); }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        internal override void OnCopied() { parameters = new Dictionary<string, bool>(parameters); }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission = true;
        public float emissionRate = 10;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum RigidbodyConstraints { None, FreezeAll }
    public enum CollisionDetectionMode { Discrete, Continuous }
    public enum ForceMode { Force, Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        public float drag, angularDrag = 0.05f, maxAngularVelocity = 7;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;

        /// <summary>An acceleration over one physics step changes the velocity. Bodies here keep no mass,
        /// so a Force acts as on a body of unit mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force * Time.fixedDeltaTime; }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class BoxCollider : Collider { }
    public class Joint : Component { }
    public class HingeJoint : Joint { }
    public class CharacterJoint : Joint { }
    public class ConfigurableJoint : Joint { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name + " (Instance)"; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool ownCopy;

        /// <summary>Reading it gives the renderer its own copy of the assigned material.</summary>
        public Material material
        {
            get
            {
                if (!ownCopy && shared) { shared = new Material(shared); ownCopy = true; }
                return shared;
            }
            set { shared = value; ownCopy = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LensFlare : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition, sizeDelta;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Nothing is drawn, so the screen read is blank and the texture stays black.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }
}
