using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

// The start: plays the game's scenes from scene 0 and runs the commands given as arguments.
public static class Program
{
    public static int Main(string[] args)
    {
        Host.output = Console.Out;
        try
        {
            Host.Run(args);
            return 0;
        }
        catch (ArgumentException e)
        {
            Console.Error.WriteLine(e.Message);
            return 1;
        }
    }
}

// The engine's part seen from outside: input in, what a player would read out. Tests drive the same path.
public static class Host
{
    public const string usage = "commands: frames N | click NAME | tap TAG | key NAME | axis NAME VALUE | platform NAME | friend ID NAME SCORE | show";

    // Where show writes.
    public static TextWriter output = TextWriter.Null;

    // Starts at scene 0 as a new start of the program would: everything of an earlier run goes but the saved prefs.
    public static void Start()
    {
        Engine.Reset();
        FirstStatics();
        Engine.sceneBuilder = Scenes.Build;
        Engine.LoadNow(0);
    }

    static Dictionary<FieldInfo, object> firstStatics;

    // The game's statics as they were before its first scene (kept at the first start in this process), and
    // no sign-in or billing handlers of an earlier run.
    static void FirstStatics()
    {
        if (firstStatics == null)
        {
            firstStatics = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(TitleMain).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) firstStatics[f] = Copy(f.GetValue(null));
            }
        }
        foreach (KeyValuePair<FieldInfo, object> kv in firstStatics) kv.Key.SetValue(null, Copy(kv.Value));
        Facebook.reset();
        TapjoyPlugin.tapPoints = 0;
        IABAndroidManager.billingSupportedEvent = null;
        IABAndroidManager.purchaseSucceededEvent = null;
        IABAndroidManager.purchaseCancelledEvent = null;
        IABAndroidManager.confirmationFailedEvent = null;
        IABAndroidManager.purchaseFailedEvent = null;
    }

    // Arrays are copied all the way down, so the kept first values stay as they were.
    static object Copy(object v)
    {
        Array a = v as Array;
        if (a == null) return v;
        Array b = (Array)a.Clone();
        if (!a.GetType().GetElementType().IsValueType)
            for (int i = 0; i < b.Length; i++) b.SetValue(Copy(b.GetValue(i)), i);
        return b;
    }

    public static void Run(params string[] commands)
    {
        Start();
        Do(commands);
    }

    // Runs commands on the scene as it stands; an unknown command or a missing target throws ArgumentException.
    public static void Do(params string[] commands)
    {
        for (int i = 0; i < commands.Length; i++)
        {
            string c = commands[i];
            switch (c)
            {
                case "frames": Engine.Frames(Number(commands, ++i)); break;
                case "click": Click(Arg(commands, ++i)); break;
                case "tap": Tap(Arg(commands, ++i)); break;
                case "key":
                    Input.keysDown.Add(Arg(commands, ++i));
                    Engine.Frame();
                    break;
                case "axis":
                    string axis = Arg(commands, ++i);
                    float v;
                    if (!float.TryParse(Arg(commands, ++i), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) throw new ArgumentException("'axis' wants a number, not '" + commands[i] + "'");
                    Input.axes[axis] = v;
                    break;
                case "platform":
                    RuntimePlatform p;
                    if (!Enum.TryParse(Arg(commands, ++i), out p)) throw new ArgumentException("unknown platform " + commands[i] + "; one of " + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))));
                    Application.platform = p;
                    break;
                case "friend":
                    // Another player of the Facebook stand-in posts a score.
                    string id = Arg(commands, ++i), name = Arg(commands, ++i);
                    Facebook.addScore(id, name, Number(commands, ++i));
                    break;
                case "show": output.Write(Show()); break;
                default: throw new ArgumentException("unknown command '" + c + "'\n" + usage);
            }
        }
    }

    static string Arg(string[] commands, int i)
    {
        if (i >= commands.Length) throw new ArgumentException("'" + commands[i - 1] + "' wants a value\n" + usage);
        return commands[i];
    }

    static int Number(string[] commands, int i)
    {
        int n;
        if (!int.TryParse(Arg(commands, i), out n)) throw new ArgumentException("'" + commands[i - 1] + "' wants a number, not '" + commands[i] + "'");
        return n;
    }

    // NGUI gives no click to a button whose isEnabled is false.
    static bool Enabled(GameObject go)
    {
        UIButton button = (UIButton)go.GetComponent(typeof(UIButton));
        return button == null || button.isEnabled;
    }

    // A frame runs (what has just come on screen gets its Start), then NGUI's press, release and click go to the
    // named object on screen, then the next frame runs.
    public static void Click(string name)
    {
        Engine.Frame();
        GameObject go = Engine.objects.FirstOrDefault(o => o.name == name && Shown(o));
        if (go == null) throw new ArgumentException("nothing named '" + name + "' on screen");
        if (Enabled(go))
        {
            go.SendMessage("OnPress", true);
            go.SendMessage("OnPress", false);
            go.SendMessage("OnClick");
        }
        Engine.Frame();
    }

    // The mouse goes down on the collider on screen tagged so for one frame, and up the next.
    public static void Tap(string tag)
    {
        GameObject go = Engine.objects.FirstOrDefault(o => o.tag == tag && Shown(o) && o.GetComponent(typeof(Collider)) != null);
        if (go == null) throw new ArgumentException("nothing tagged '" + tag + "' on screen");
        Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
        Input.buttonDown[0] = true;
        Engine.Frame();
        Input.buttonUp[0] = true;
        Engine.Frame();
    }

    // On screen: active, not a placeholder, and not parked away by the scripts (a step of 3 sideways, 4 up or
    // down, or 4 back from its parent: the scripts hide panels so), up to a camera, which shows what is under it.
    public static bool Shown(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.gameObject.name == SceneKit.blanksName) return false;
            if (t.GetComponent(typeof(Camera)) != null) return true;
            Vector3 p = t.position, q = t.parent != null ? t.parent.position : new Vector3(0f, 0f, 0f);
            if (Math.Abs(p.x - q.x) >= 3f || Math.Abs(p.y - q.y) >= 4f || p.z - q.z >= 4f) return false;
        }
        return true;
    }

    static IEnumerable<GameObject> Visible()
    {
        return Engine.objects.Where(Shown);
    }

    // What a player would read (texts not empty) and hear, then the saved prefs.
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        int scene = Application.loadedLevel;
        s.AppendLine("scene " + scene);
        if (scene == 2) s.AppendLine("menu " + TitleMain.curMenu + " (showing " + TitleMain.curShowing + ")");
        s.AppendLine("lunas " + gameData.totalLuna + " (counter " + ControlLunaCount.curLuna + " of " + ControlLunaCount.lunaCount + ")");
        foreach (GameObject go in Visible())
        {
            UILabel label = (UILabel)go.GetComponent(typeof(UILabel));
            if (label != null && !string.IsNullOrEmpty(label.text)) s.AppendLine("  " + go.name + ": " + OneLine(label.text));
            tk2dTextMesh mesh = (tk2dTextMesh)go.GetComponent(typeof(tk2dTextMesh));
            if (mesh != null && !string.IsNullOrEmpty(mesh.committedText)) s.AppendLine("  " + go.name + ": " + OneLine(mesh.committedText));
            UICheckbox box = (UICheckbox)go.GetComponent(typeof(UICheckbox));
            if (box != null) s.AppendLine("  " + go.name + ": [" + (box.isChecked ? "x" : " ") + "]");
        }
        bool stage = scene == 3 || scene == 4 || scene == 9;
        List<string> buttons = Visible().Where(Clickable).Select(o => (Picture(o) ?? o.name) + (Enabled(o) ? "" : "(disabled)")).ToList();
        if (buttons.Count > 0) s.AppendLine("buttons: " + string.Join(" ", buttons));
        if (!stage)
        {
            List<string> art = Visible().Where(o => !Clickable(o)).Select(Picture).Where(p => p != null).ToList();
            if (art.Count > 0) s.AppendLine("pictures: " + string.Join(" ", art));
        }
        List<string> sounds = Engine.objects.Where(o => o.activeInHierarchy).Select(o => (AudioSource)o.GetComponent(typeof(AudioSource)))
            .Where(a => a != null && a.isPlaying && a.clip != null && a.volume > 0f).Select(a => a.gameObject.name + " " + a.clip.name + (a.loop ? " (loop)" : " (last played)")).ToList();
        sounds.AddRange(Engine.objects.Where(o => o.activeInHierarchy).Select(o => (AudioSource)o.GetComponent(typeof(AudioSource)))
            .Where(a => a != null && a.lastOneShot != null).Select(a => a.gameObject.name + " " + a.lastOneShot.name + " (one shot)"));
        if (sounds.Count > 0) s.AppendLine("sound: " + string.Join(", ", sounds));
        if (stage)
            foreach (string line in StageScenes.ShowLines()) s.AppendLine(line);
        s.AppendLine("saved:");
        foreach (string key in PlayerPrefs.Keys.OrderBy(k => k, StringComparer.Ordinal))
        {
            string v = PlayerPrefs.GetString(key);
            s.AppendLine("  " + key + "=" + (v != string.Empty ? v : PlayerPrefs.GetInt(key).ToString()));
        }
        return s.ToString();
    }

    // A sprite by its name (and the sprite it shows), a scripted sheet by its name and how opaque it is; else null.
    static string Picture(GameObject go)
    {
        UISprite sprite = (UISprite)go.GetComponent(typeof(UISprite));
        if (sprite != null) return go.name + (string.IsNullOrEmpty(sprite.spriteName) ? "" : "=" + sprite.spriteName);
        if (go.GetComponent(typeof(tk2dSprite)) != null) return go.name;
        Renderer r = (Renderer)go.GetComponent(typeof(Renderer));
        if (r != null && go.GetComponent(typeof(MonoBehaviour)) != null) return go.name + (r.material.color.a < 1f ? string.Format(CultureInfo.InvariantCulture, "(alpha {0:0.00})", r.material.color.a) : "");
        return null;
    }

    static string OneLine(string text)
    {
        return text.Replace("\n", "\\n");
    }

    // A button: a script of its own that answers NGUI's click or press.
    static bool Clickable(GameObject go)
    {
        foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
        {
            if (c is UICheckbox) continue;
            Type t = c.GetType();
            if (t.GetMethod("OnClick") != null || t.GetMethod("OnPress") != null) return true;
        }
        return false;
    }
}
