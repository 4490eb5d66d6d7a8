// The host's part of the app's start: builds the scene Unity would load, runs the player loop and turns typed commands into touches.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Example DATA_DIR [--external DIR] [--script FILE]: starts the app with DATA_DIR as its data folder
/// (the device's external storage is --external, by default DATA_DIR/external), then reads commands,
/// one a line, from the script or standard input; PATH is an object's path in the scene:
///   tap PATH                  press, release and click (3D objects: mouse down and up)
///   drag PATH DX DY [STEPS]   press, drag by DX,DY screen pixels in STEPS steps, release
///   type PATH TEXT            a text input gets TEXT and submits it
///   pick FILE                 the gallery answers a pending image pick with FILE
///   pan DX DY [FINGERS]       a pan over the scene: one finger orbits the camera, two move it
///   pinch D                   a pinch: D &gt; 0 zooms in
///   frames N                  runs N frames
///   show PATH                 one line: what the screen shows of the object
///   quit
/// </summary>
static class Program
{
    const int SettleFrames = 15;   // frames after a touch, so short waits in the scripts run out
    const int DefaultSteps = 5;

    static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length < 1)
        {
            Console.WriteLine("usage: Example DATA_DIR [--external DIR] [--script FILE]");
            return 1;
        }
        string external = null, script = null;
        for (int i = 1; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--external") external = args[i + 1];
            else if (args[i] == "--script") script = args[i + 1];
        }
        Application.persistentDataPath = Path.GetFullPath(args[0]);
        if (external != null) EngineHost.ExternalStorageDir = Path.GetFullPath(external);

        Scene.Build();
        Frames(SettleFrames);

        TextReader input = script != null ? File.OpenText(script) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }

    static void Run(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string cmd = words[0];
        if (cmd == "tap" && words.Length == 2) Tap(Touched(words[1]));
        else if (cmd == "drag" && (words.Length == 4 || words.Length == 5))
            Drag(Touched(words[1]), new Vector2(Num(words[2]), Num(words[3])), words.Length == 5 ? (int)Num(words[4]) : DefaultSteps);
        else if (cmd == "type" && words.Length >= 2) Type(words[1], line.Substring(line.IndexOf(words[1], 4) + words[1].Length).Trim());
        else if (cmd == "pick" && words.Length == 2) { EngineHost.AnswerPick(Path.GetFullPath(words[1])); Frames(SettleFrames); }
        else if (cmd == "pan" && (words.Length == 3 || words.Length == 4)) Pan(new Vector2(Num(words[1]), Num(words[2])), words.Length == 4 ? (int)Num(words[3]) : 1);
        else if (cmd == "pinch" && words.Length == 2) Pinch(Num(words[1]));
        else if (cmd == "frames" && words.Length == 2) Frames((int)Num(words[1]));
        else if (cmd == "show" && words.Length == 2) Console.WriteLine(Show(words[1]));
        else throw new Exception("unknown command: " + line);
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Frame();
    }

    static GameObject Find(string path) => EngineHost.Find(path) ?? throw new Exception("no object " + path);

    // Only what is on screen and has an enabled collider takes a touch.
    static GameObject Touched(string path)
    {
        GameObject go = Find(path);
        if (!go.activeInHierarchy) throw new Exception(path + " is not shown");
        var col = go.GetComponent<Collider>();
        if (col == null || !col.enabled) throw new Exception(path + " takes no touch");
        return go;
    }

    // NGUI objects (widgets, or anything under the UI root) get NGUI's events; 3D objects the mouse events.
    static bool IsUI(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return go.GetComponent<UIWidget>() != null || t.name == "UI";
    }

    static Vector3 ScreenPoint(GameObject go) =>
        (IsUI(go) ? EngineHost.Find("UI/UICam").GetComponent<Camera>() : Camera.main).WorldToScreenPoint(go.transform.position);

    static void Tap(GameObject go)
    {
        Input.mousePosition = ScreenPoint(go);
        TouchKit.OneFingerTouch = true;
        if (IsUI(go))
        {
            go.SendMessage("OnPress", true);
            go.SendMessage("OnPress", false);
            go.SendMessage("OnClick");
        }
        else
        {
            go.SendMessage("OnMouseDown");
            go.SendMessage("OnMouseUp");
        }
        TouchKit.OneFingerTouch = false;
        Frames(SettleFrames);
    }

    static void Drag(GameObject go, Vector2 by, int steps)
    {
        Vector2 step = by / Math.Max(steps, 1);
        bool ui = IsUI(go);
        Input.mousePosition = ScreenPoint(go);
        TouchKit.OneFingerTouch = true;
        go.SendMessage(ui ? "OnPress" : "OnMouseDown", true);
        for (int i = 0; i < steps; i++)
        {
            Input.mousePosition += new Vector3(step.x, step.y, 0);
            if (ui) { go.SendMessage("OnDrag", step); EngineHost.Frame(); }
            else { EngineHost.Frame(); go.SendMessage("OnMouseDrag"); }
        }
        go.SendMessage(ui ? "OnPress" : "OnMouseUp", false);
        TouchKit.OneFingerTouch = false;
        Frames(SettleFrames);
    }

    static void Type(string path, string text)
    {
        var field = Find(path).GetComponent<UIInput>() ?? throw new Exception(path + " is no text input");
        if (!field.gameObject.activeInHierarchy) throw new Exception(path + " is not shown");
        field.value = text;
        field.SendMessage("OnSubmit");
        Frames(SettleFrames);
    }

    // One finger orbits the camera, two move it.
    static void Pan(Vector2 by, int fingers)
    {
        TouchKit.OneFingerTouch = fingers == 1;
        for (int i = 0; i < DefaultSteps; i++) { TouchKit.Pan(by / DefaultSteps); EngineHost.Frame(); }
        TouchKit.EndPan();
        TouchKit.OneFingerTouch = false;
        Frames(SettleFrames);
    }

    static void Pinch(float by)
    {
        for (int i = 0; i < DefaultSteps; i++) { TouchKit.Pinch(by / DefaultSteps); EngineHost.Frame(); }
        TouchKit.EndPinch();
        Frames(SettleFrames);
    }

    // What the screen shows of an object.
    static string Show(string path)
    {
        GameObject go = Find(path);
        string s = $"{path} active={go.activeInHierarchy} pos={V(go.transform.position)} rot={V(go.transform.eulerAngles)}";
        Vector3 sc = go.transform.localScale;
        if (sc.x != 1 || sc.y != 1 || sc.z != 1) s += " scale=" + V(sc);
        var widget = go.GetComponent<UIWidget>();
        if (go.GetComponent<UILabel>() is UILabel l) s += $" text=\"{l.text.Replace("\n", "\\n")}\"";
        if (go.GetComponent<UISprite>() is UISprite sp) s += " sprite=" + sp.spriteName;
        if (widget != null && (!widget.enabled || widget.alpha < 1)) s += $" shown={widget.enabled} alpha={F(widget.alpha)}";
        if (go.GetComponent<UIInput>() is UIInput inp) s += $" value=\"{inp.value}\"";
        if (go.GetComponent<UIToggle>() is UIToggle tg) s += " checked=" + tg.value;
        if (go.GetComponent<TextMesh>() is TextMesh tm) s += $" text=\"{tm.text}\"";
        if (go.GetComponent<Renderer>() is Renderer r)
            s += $" shown={r.enabled}" + (r.sharedMaterial != null ? $" material=\"{r.sharedMaterial.name}\" color={C(r.sharedMaterial.color)}" : "");
        if (go.GetComponent<Renderer>()?.sharedMaterial?.mainTexture is Texture tex) s += $" texture={tex.width}x{tex.height}";
        if (go.GetComponent<Light>() is Light lt) s += " intensity=" + F(lt.intensity);
        if (go.GetComponent<ParticleSystem>() is ParticleSystem ps) s += " playing=" + ps.isPlaying;
        if (go.GetComponent<Camera>() is Camera cam) s += " enabled=" + cam.enabled;
        if (go.transform.childCount > 0)
        {
            var kids = new string[go.transform.childCount];
            for (int i = 0; i < kids.Length; i++) kids[i] = go.transform.GetChild(i).name;
            s += " children=" + string.Join(",", kids);
        }
        return s;
    }

    static string V(Vector3 v) => $"({F(v.x)}, {F(v.y)}, {F(v.z)})";
    static string C(Color c) => $"({F(c.r)}, {F(c.g)}, {F(c.b)}, {F(c.a)})";
    static string F(float f) => (Math.Round(f, 3) + 0.0).ToString(CultureInfo.InvariantCulture);   // + 0.0 drops a minus zero
}
