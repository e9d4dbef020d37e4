// Stand-in for the Unity engine's player loop: the host builds a scene, then calls Frame for each
// frame. Awake/OnEnable, Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> pendingDestroys = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static bool running;
        internal static Coroutine current;
        static double fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Set by Application.Quit: the host stops.</summary>
        public static bool quitRequested;

        /// <summary>Exceptions the behaviours threw; the engine logs them and goes on, as Unity does.</summary>
        public static List<Exception> errors = new List<Exception>();

        /// <summary>The live objects of the scene, prefabs left out, in the order they were made.</summary>
        public static IEnumerable<GameObject> SceneObjects
        {
            get { foreach (GameObject go in objects.ToArray()) if (go.inScene) yield return go; }
        }

        /// <summary>An empty scene, time at zero and at normal speed, no input.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            errors.Clear();
            running = false;
            quitRequested = false;
            fixedTime = 0;
            Time.Reset();
            Input.Reset();
            AudioListener.pause = false;
        }

        /// <summary>Takes the object and its children out of the scene: a prefab is never found, woken or updated.</summary>
        public static void MakePrefab(GameObject go) { go.prefab = true; }

        /// <summary>Runs one frame that lasts the given seconds of real time.</summary>
        public static void Frame(float seconds)
        {
            Time.Advance(seconds);
            if (!running)
            {
                running = true;
                foreach (Component c in components.ToArray()) Wake(c);
            }
            foreach (Behaviour b in Live()) Begin(b);
            fixedTime += Time.deltaTime;
            // Unity caps one frame's fixed steps through Time.maximumDeltaTime, but this loop runs
            // as many FixedUpdate calls as the elapsed time covers.
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Time.inFixedStep = false;
            }
            Broadcast("Update");
            Resume(false);
            Broadcast("LateUpdate");
            Resume(true);
            foreach (Object o in pendingDestroys.ToArray()) Remove(o);
            pendingDestroys.Clear();
            Input.EndFrame();
        }

        static List<Behaviour> Live()
        {
            List<Behaviour> live = new List<Behaviour>();
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && b.awake && b.enabled && !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy) live.Add(b);
            return live;
        }

        static void Begin(Behaviour b)
        {
            if (b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) return;
            b.started = true;
            Call(b, "Start", null);
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Live())
            {
                if (!b.enabled || !b.gameObject.activeInHierarchy || b.destroyed) continue;
                Begin(b);
                Call(b, message, null);
            }
        }

        /// <summary>Calls a message by name if the behaviour has it, private or public; with the value when it takes one.</summary>
        internal static void Call(Behaviour b, string message, object value)
        {
            if (!(b is MonoBehaviour)) return;
            MethodInfo m = Method(b.GetType(), message);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>A component joins the engine; while the game runs it wakes at once.</summary>
        internal static void Added(Component c)
        {
            components.Add(c);
            // Before the first Frame, a new component is not woken here; Awake waits for that
            // frame. Unity calls Awake during AddComponent on an active object.
            if (running) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.awake || b.destroyed || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) return;
            b.awake = true;
            Call(b, "Awake", null);
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
        }

        /// <summary>The behaviours under an object that run now, to compare after a change.</summary>
        internal static List<Behaviour> Running(GameObject go)
        {
            List<Behaviour> list = new List<Behaviour>();
            if (!running || !go.inScene) return list;
            foreach (Behaviour b in All(go)) if (b.awake && b.enabled && b.gameObject.activeInHierarchy) list.Add(b);
            return list;
        }

        /// <summary>After an activation, enabling or move: OnDisable for what stopped, Awake and OnEnable for what started.</summary>
        internal static void Changed(GameObject go, List<Behaviour> before)
        {
            if (!running || !go.inScene) return;
            foreach (Behaviour b in before)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) continue;
                if (!b.gameObject.activeInHierarchy && b is MonoBehaviour mb) mb.StopAllCoroutines();
                Call(b, "OnDisable", null);
            }
            foreach (Behaviour b in All(go))
            {
                if (before.Contains(b) || !b.gameObject.activeInHierarchy || b.destroyed) continue;
                if (!b.awake) Wake(b);
                else if (b.enabled) Call(b, "OnEnable", null);
            }
        }

        static List<Behaviour> All(GameObject go)
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b) list.Add(b);
            foreach (Transform child in go.transform.children.ToArray()) list.AddRange(All(child.gameObject));
            return list;
        }

        /// <summary>
        /// Removal calls OnDisable but never OnDestroy, which Unity calls on each destroyed
        /// behaviour that was awake.
        /// </summary>
        static void Remove(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
                RemoveTree(go);
                return;
            }
            if (o is Component c)
            {
                Stop(c);
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            o.destroyed = true;
        }

        static void RemoveTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) RemoveTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                Stop(c);
                components.Remove(c);
                c.destroyed = true;
            }
            objects.Remove(go);
            go.destroyed = true;
        }

        static void Stop(Component c)
        {
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (c is Behaviour b && b.awake && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene) Call(b, "OnDisable", null);
        }

        /// <summary>Instantiate: copies the whole hierarchy, every component with its field values, into the scene.</summary>
        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasRunning = running;
            running = false;
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (Object o in map.Values)
                if (o is Component c) RemapFields(c, c.GetType(), map);
            running = wasRunning;
            if (running) foreach (Behaviour b in All(copy)) Wake(b);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false) { tag = source.tag };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = (Component)c.Clone();
                copy.OnCopied();
                if (copy is Behaviour b) { b.awake = false; b.started = false; }
                copy.Attach(go);
                if (copy is Transform t) go.transform = t;
                components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parent = go.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return go;
        }

        /// <summary>References into the copied hierarchy are pointed at the copies, as the engine does for prefabs.</summary>
        static void RemapFields(object target, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "children" && t == typeof(Transform)) continue;
                    f.SetValue(target, Remap(f.GetValue(target), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value != null && value.GetType().IsClass && Attribute.IsDefined(value.GetType(), typeof(SerializableAttribute)) && !(value is string) && !(value is Delegate))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                RemapFields(copy, copy.GetType(), map);
                return copy;
            }
            return value;
        }

        internal static Coroutine Start(MonoBehaviour owner, string name, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, name = name, routine = routine };
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        /// <summary>Runs a coroutine up to its next yield; false once it is over or stopped.</summary>
        static bool Step(Coroutine c)
        {
            bool more;
            Coroutine outer = current;
            current = c;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { errors.Add(e); Console.Error.WriteLine(e); more = false; }
            current = outer;
            if (!more || c.stopped) { c.stopped = true; return false; }
            object y = c.routine.Current;
            c.endOfFrame = y is WaitForEndOfFrame;
            // Only WaitForSeconds and WaitForEndOfFrame are told apart, so any other yielded value
            // resumes on the next frame. That includes a Coroutine, for which Unity waits until it
            // finishes.
            c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : double.MinValue;
            c.frame = Time.frameCount;
            return true;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (c.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && (c.frame >= Time.frameCount || Time.time < c.resumeAt - 1e-5)) continue;
                if (!Step(c)) coroutines.Remove(c);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This overload starts the routine even on an inactive object, while Unity refuses both
        /// overloads there.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.Start(this, null, routine); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        /// <summary>Finds the coroutine method by name, private ones too, and runs it at once up to its first yield.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            MethodInfo m = EngineHost.Method(GetType(), methodName);
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return EngineHost.Start(this, methodName, routine);
        }

        /// <summary>Stops every coroutine this behaviour started under that name, the running one included.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineHost.coroutines) if (c.owner == this && c.name == methodName) c.stopped = true;
            if (EngineHost.current != null && EngineHost.current.owner == this && EngineHost.current.name == methodName) EngineHost.current.stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineHost.coroutines) if (c.owner == this) c.stopped = true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal bool stopped, endOfFrame;
        internal double resumeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
