// The host: what the engine and a player do. It turns a command line into input, clicks, physics
// reports, animation events or frames, and tells what the screen shows and plays.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps one GameScene and drives the engine frame by frame. wait and key run frames, while the
/// other commands act without advancing time.
/// </summary>
public class Host
{
    /// <summary>
    /// With frames of 1/60 s, one second of waiting is 60 frames.
    /// </summary>
    public const float FrameLength = 1 / 60f;
    public readonly GameScene scene;

    public Host(string saveFolder, bool keyboardControls, bool debugBuild)
    {
        scene = GameScene.Build(saveFolder, keyboardControls, debugBuild);
        // This first frame wakes every component the scene built and runs their Start, all before
        // the first command.
        EngineHost.Frame(FrameLength);
    }

    public bool Stopped { get { return EngineHost.quitRequested; } }

    /// <summary>Runs one command; returns what it prints.</summary>
    public string Execute(string line)
    {
        // Splitting drops empty words, so extra spaces don't matter, and a blank line prints
        // nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                return "";
            case "click":
                // Click refuses an unknown key, or a button that is inactive itself or through a
                // parent. Otherwise it calls the action without running a frame.
                if (!scene.buttons.TryGetValue(arg, out var button)) return "no button " + arg;
                if (!button.button.activeInHierarchy) return "the " + arg + " button is not on the screen";
                button.press();
                return "";
            case "key":
                // The name must match a KeyCode member. One frame runs at once so that frame's
                // scripts see the press.
                Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                EngineHost.Frame(FrameLength);
                return "";
            case "axis":
                Input.SetAxis(arg, float.Parse(words[2], CultureInfo.InvariantCulture));
                return "";
            case "touch":
                // The press lands at a quarter of the screen width for "left" and three quarters
                // for any other word, halfway up. It stays held until release.
                Input.mousePosition = new Vector3(Screen.width * (arg == "left" ? 0.25f : 0.75f), Screen.height / 2f, 0);
                Input.SetMouseButton(0, true);
                return "";
            case "release":
                Input.SetMouseButton(0, false);
                return "";
            case "trigger":
                return Trigger(arg, words.Length > 2 ? words[2] : "");
            case "event":
                return Event(arg);
            case "show":
                return Show();
            case "quit":
                EngineHost.quitRequested = true;
                return "";
        }
        return "unknown command " + words[0];
    }

    /// <summary>Frames of 1/60 s until the seconds have passed (fewer once the game quits).</summary>
    public void Wait(float seconds)
    {
        // The frame count is rounded: 0.5 s gives 30 frames, and 0.005 s gives round(0.3) = 0. The
        // loop also ends as soon as a frame requests quit.
        for (int i = 0; i < (int)Math.Round(seconds / FrameLength) && !Stopped; i++) EngineHost.Frame(FrameLength);
    }

    static string Trigger(string tag, string otherTag)
    {
        GameObject trigger = GameObject.FindGameObjectWithTag(tag), other = GameObject.FindGameObjectWithTag(otherTag);
        // The message names the first tag if that lookup fails, otherwise the second. On success,
        // OnTriggerEnter goes to the first object with the second object's Collider.
        if (!trigger || !other) return "nothing tagged " + (trigger ? otherTag : tag) + " in the scene";
        trigger.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        return "";
    }

    string Event(string name)
    {
        // spray and explosion only set SceneManager fields and run no frame. The other two call
        // the title rig's handler directly.
        switch (name)
        {
            case "spray": scene.sceneManager.sprayParticlesOn = true; break;
            case "explosion": scene.sceneManager.triggerTitleSceneExplosion = true; break;
            case "sprayson": scene.sprayEvents.SprayParticlesOn(); break;
            case "spraysoff": scene.sprayEvents.SprayParticlesOff(); break;
            default: return "unknown event " + name;
        }
        return "";
    }

    /// <summary>
    /// Two decimals in the invariant culture, so 0.456 prints as 0.46.
    /// </summary>
    static string F(float v) { return v.ToString("0.00", CultureInfo.InvariantCulture); }

    /// <summary>What the screen shows and plays now.</summary>
    public string Show()
    {
        SceneManager sm = scene.sceneManager;
        // A snapshot of the scene objects active in the hierarchy; prefabs are never in it.
        GameObject[] live = EngineHost.SceneObjects.Where(o => o.activeInHierarchy).ToArray();
        StringBuilder s = new StringBuilder();
        KGFOrbitCam orbit = GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<KGFOrbitCam>();
        s.AppendLine("scene " + sm.sceneSequence + ", zoom " + (orbit ? F(orbit.itsTargetZoom) : "-") + ", time scale " + F(Time.timeScale)
            + (AudioListener.pause ? ", audio paused" : ""));
        // Cameras are active objects whose tag ends in "Camera", the PathCamera rig included. Each
        // playing path animator is appended after them.
        s.AppendLine("cameras: " + string.Join(", ", live.Where(o => o.tag.EndsWith("Camera")).Select(o => o.name))
            + string.Join("", live.SelectMany(o => o.GetComponents<CameraPathAnimator>()).Where(p => p.isPlaying).Select(p => ", " + p.name + " playing")));
        PlayerController player = GameObject.FindGameObjectWithTag("Player")?.GetComponent<PlayerController>();
        if (player)
        {
            // A negative offset reads "left" and zero reads "right". For example, x -122.00
            // against a middle of -121.40 prints "0.60 left".
            float offset = player.transform.position.x - player.beamMiddleX;
            s.AppendLine("player x " + F(player.transform.position.x) + ", " + F(Math.Abs(offset))
                + (offset < 0 ? " left" : " right") + " of the middle");
        }
        foreach (GameObject o in live)
        {
            foreach (TextMeshProUGUI t in o.GetComponents<TextMeshProUGUI>())
                if (t.enabled && t.faceColor.a > 0)
                    s.AppendLine("text " + o.name + " \"" + t.text.Substring(0, Math.Min(t.text.Length, t.maxVisibleCharacters)) + "\" alpha " + F(((Color)t.faceColor).a));
            foreach (Image i in o.GetComponents<Image>())
                if (i.enabled && i.color.a > 0 && i.fillAmount > 0)
                    s.AppendLine("image " + o.name + " alpha " + F(i.color.a) + " fill " + F(i.fillAmount));
            foreach (AudioSource a in o.GetComponents<AudioSource>())
            {
                if (a.isPlaying) s.AppendLine("sound " + o.name + " volume " + F(a.volume));
                // One-shots are listed and then cleared, so each one appears only in the first
                // show after it plays.
                foreach (AudioClip clip in a.oneShots) s.AppendLine("one-shot " + clip.name);
                a.oneShots.Clear();
            }
            foreach (ParticleSystem p in o.GetComponents<ParticleSystem>())
                if (p.enableEmission && (p.isPlaying || p.emissionRate > 0))
                    s.AppendLine("particles " + o.name + (p.isPlaying ? " playing" : " rate " + F(p.emissionRate)));
            foreach (Renderer r in o.GetComponents<Renderer>())
                if (r.enabled) s.AppendLine("model " + o.name + (o.transform.parent ? " in " + o.transform.parent.name : "")
                    + (r.material ? " color alpha " + F(r.material.color.a) : ""));
        }
        TOD_Sky sky = TOD_Sky.Instance;
        LensFlare flare = live.SelectMany(o => o.GetComponents<LensFlare>()).FirstOrDefault();
        s.AppendLine("sky hour " + F(sky.Cycle.Hour) + ", " + sky.Components.Weather.Weather + ", clouds " + sky.Components.Weather.Clouds
            + (sky.Components.Time.ProgressTime ? ", time running" : ", time stopped") + (flare && flare.enabled ? ", lens flare" : ""));
        AdBanner banner = GameObject.FindGameObjectWithTag("AndroidAd").GetComponent<AndroidAdBehavior>().banner;
        s.AppendLine("ad banner " + (banner == null ? "none" : banner.visible ? "shown" : "hidden"));
        // A medal is listed only when its earned field is exactly 1.
        s.AppendLine("plays " + sm.numOfPlays + ", best time " + vp_TimeUtility.TimeToString(sm.bestTime, false, true, true, false, true, false, ':')
            + ", medals" + (sm.bronzeRewardEarned == 1 ? " bronze" : "") + (sm.silverRewardEarned == 1 ? " silver" : "")
            + (sm.goldRewardEarned == 1 ? " gold" : "") + (sm.platinumRewardEarned == 1 ? " platinum" : ""));
        return s.ToString();
    }
}
