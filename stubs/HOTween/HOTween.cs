// Stand-in for the HOTween tweening package: tweens and sequences that move a public property or field of a target, found by reflection, advanced every frame by an updater object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseOutSine, EaseInOutSine }
    public enum UpdateType { Update, TimeScaleIndependentUpdate }
    public enum LoopType { Restart, Yoyo }

    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    public static class HOTween
    {
        // Stand-alone tweens and playing sequences, in the order they were started.
        internal static readonly List<TweenBase> running = new List<TweenBase>();
        static HOTweenUpdater updater;

        // Creates the updater object; the three options are ignored. Forgets tweens left from an earlier scene.
        public static void Init(bool option1, bool option2, bool option3)
        {
            running.Clear();
            if (!updater) updater = new GameObject("HOTween").AddComponent<HOTweenUpdater>();
        }

        public static Tweener To(object target, float duration, string property, object endValue, bool isRelative, EaseType ease, float delay)
        {
            TweenParms parms = new TweenParms().Prop(property, endValue, isRelative).Ease(ease);
            parms.delay = delay;
            return To(target, duration, parms);
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener t = new Tweener(target, duration, parms);
            running.Add(t);
            return t;
        }

        // Ends every tween and sequence where it is.
        public static void Kill()
        {
            foreach (TweenBase t in running) t.killed = true;
            running.Clear();
        }

        internal static void Step()
        {
            foreach (TweenBase t in running.ToArray())
                if (!t.killed && t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) running.Remove(t);
        }
    }

    class HOTweenUpdater : MonoBehaviour
    {
        void Update() { HOTween.Step(); }
    }

    public class TweenParms
    {
        internal readonly List<PropTween> props = new List<PropTween>();
        internal EaseType ease = EaseType.EaseOutSine;
        internal bool unscaled;
        internal float delay;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string name, object end) { return Prop(name, end, false); }
        public TweenParms Prop(string name, object end, bool relative)
        {
            props.Add(new PropTween { name = name, end = end, relative = relative });
            return this;
        }
        public TweenParms Ease(EaseType ease) { this.ease = ease; return this; }
        public TweenParms UpdateType(UpdateType type) { unscaled = type == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
    }

    // One property of a tween. Values are float arrays: a float, Vector3 (x, y, z), Color (r, g, b, a), or a
    // rotation as Euler angles; rotations are interpolated in Euler angles and written back as Quaternion.Euler.
    class PropTween
    {
        internal string name;
        internal object end;
        internal bool relative;
        PropertyInfo property;
        FieldInfo field;
        float[] from, to;

        internal void Begin(object target)
        {
            property = target.GetType().GetProperty(name);
            if (property == null) field = target.GetType().GetField(name);
            from = ToArray(property != null ? property.GetValue(target) : field.GetValue(target));
            to = ToArray(end);
            if (relative) for (int i = 0; i < to.Length; i++) to[i] += from[i];
        }

        internal void Write(object target, float e)
        {
            float[] v = new float[from.Length];
            for (int i = 0; i < v.Length; i++) v[i] = from[i] + (to[i] - from[i]) * e;
            Type type = property != null ? property.PropertyType : field.FieldType;
            object value = type == typeof(Vector3) ? new Vector3(v[0], v[1], v[2])
                : type == typeof(Quaternion) ? Quaternion.Euler(v[0], v[1], v[2])
                : type == typeof(Color) ? new Color(v[0], v[1], v[2], v[3])
                : (object)v[0];
            if (property != null) property.SetValue(target, value); else field.SetValue(target, value);
        }

        static float[] ToArray(object v)
        {
            if (v is Quaternion) v = ((Quaternion)v).eulerAngles;
            if (v is Vector3) { Vector3 a = (Vector3)v; return new[] { a.x, a.y, a.z }; }
            if (v is Color) { Color c = (Color)v; return new[] { c.r, c.g, c.b, c.a }; }
            return new[] { Convert.ToSingle(v, CultureInfo.InvariantCulture) };
        }
    }

    public abstract class TweenBase
    {
        internal bool killed, unscaled;
        internal float elapsed;
        // Moves on by dt; true when finished (or its target is gone).
        internal abstract bool Advance(float dt);
    }

    public class Tweener : TweenBase
    {
        readonly object target;
        readonly float duration;
        readonly TweenParms parms;
        internal float at;      // start time inside a sequence
        bool started;
        float lastP = -1;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target; this.duration = duration; this.parms = parms;
            unscaled = parms.unscaled;
        }

        internal float Length { get { return parms.delay + duration; } }
        internal bool Dead { get { UnityEngine.Object o = target as UnityEngine.Object; return (object)o != null && o == null; } }

        float P(float t) { return duration > 0 ? Math.Clamp((t - parms.delay) / duration, 0f, 1f) : (t >= parms.delay ? 1 : 0); }

        // Shows the tween at time t since it was started (its delay included). The start value is taken the
        // first time the delay has passed; a value is written only when the progress changes.
        internal void Set(float t)
        {
            if (!started)
            {
                if (t < parms.delay) return;
                started = true;
                foreach (PropTween p in parms.props) p.Begin(target);
            }
            float progress = P(t);
            if (progress == lastP) return;
            lastP = progress;
            float e = parms.ease == EaseType.Linear ? progress
                : parms.ease == EaseType.EaseOutSine ? MathF.Sin(progress * MathF.PI / 2)
                : (1 - MathF.Cos(progress * MathF.PI)) / 2;
            foreach (PropTween p in parms.props) p.Write(target, e);
        }

        // Takes time t as the current one without writing anything (a sequence restarting its loop).
        internal void Rewind(float t) { if (started) lastP = P(t); }

        internal override bool Advance(float dt)
        {
            if (Dead) return true;
            elapsed += dt;
            Set(elapsed);
            if (elapsed < Length) return false;
            if (parms.onComplete != null) parms.onComplete();
            return true;
        }
    }

    public class SequenceParms
    {
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;

        // n = -1 loops for ever.
        public SequenceParms Loops(int n) { loops = n; return this; }
        public SequenceParms Loops(int n, LoopType type) { loops = n; loopType = type; return this; }
    }

    // Tweens placed on a time line; it plays once Play is called.
    public class Sequence : TweenBase
    {
        readonly List<Tweener> items = new List<Tweener>();
        readonly SequenceParms parms;

        public Sequence(SequenceParms parms) { this.parms = parms; }

        public float duration { get; private set; }

        public void Append(Tweener tween) { Insert(duration, tween); }

        // The tween then plays only as part of this sequence.
        public void Insert(float time, Tweener tween)
        {
            HOTween.running.Remove(tween);
            tween.at = time;
            items.Add(tween);
            duration = Math.Max(duration, time + tween.Length);
        }

        public void Play() { if (!killed && !HOTween.running.Contains(this)) HOTween.running.Add(this); }

        public void Kill() { killed = true; HOTween.running.Remove(this); }

        internal override bool Advance(float dt)
        {
            items.RemoveAll(t => t.Dead);
            if (items.Count == 0 || duration <= 0) return true;
            float total = parms.loops < 0 ? float.MaxValue : parms.loops * duration;
            int before = (int)(elapsed / duration);
            elapsed = Math.Min(elapsed + dt, total);
            bool done = elapsed >= total;
            int loop = done ? parms.loops - 1 : (int)(elapsed / duration);
            float pos = elapsed - loop * duration;
            if (parms.loopType == LoopType.Yoyo)
            {
                if (loop % 2 == 1) pos = duration - pos;
            }
            else if (loop > before)
            {
                // Restart: finish the loop, then start again from the first tween's start value.
                GoTo(duration);
                foreach (Tweener t in items) t.Rewind(-t.at);
            }
            GoTo(pos);
            return done;
        }

        void GoTo(float pos) { foreach (Tweener t in items) t.Set(pos - t.at); }
    }
}

// Imported by the code; nothing of it is used.
namespace Holoville.HOTween.Plugins { }
