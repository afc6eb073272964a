// The start: launches the game at MenuScene as the engine would and plays it from text commands,
// one a line (see README). After each command it prints what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text: Launch returns the game's statics, the engine and the network side to
/// their first-launch state, registers the scene builders and loads MenuScene. Execute then turns
/// each command into a method call, a touch, a key, a pause or a network event. Frames pass through
/// Settle or Run. After each game command, Execute compares State() with the last printed state in
/// shown and prints only keys that changed or disappeared, then any new messages sent to the
/// opponent. While paused no frames run, so commands still act but no time passes.
/// </summary>
public static class Player
{
    /// <summary>
    /// Each writable static field of the game with the value it had at the first Launch; null until
    /// that first call records it.
    /// </summary>
    static List<(FieldInfo field, object value)> initialStatics;
    /// <summary>
    /// The last printed state, the baseline that PrintChanges compares against.
    /// </summary>
    static Dictionary<string, string> shown = new Dictionary<string, string>();
    /// <summary>
    /// How many entries of PhotonOpponent.sent are already printed; PrintSent prints from here on.
    /// </summary>
    static int sentShown;
    /// <summary>
    /// Set by the pause command; while true, Run and Settle let no frame pass.
    /// </summary>
    static bool paused;

    /// <summary>A fresh launch: statics as at the first one, preferences from the file (null: none).</summary>
    public static void Launch(string prefsFile)
    {
        // Statics go back first, before any scene script runs again, so a second Launch starts
        // from the same values as the first.
        RestoreStatics();
        Engine.Reset();
        PhotonOpponent.Reset();
        PlayerPrefs.UseFile(prefsFile);
        // Fills Engine.scenes, which must happen before LoadScene can build MenuScene.
        Scenes.Register();
        paused = false;
        // Zero matches the sent list that PhotonOpponent.Reset has just emptied.
        sentShown = 0;
        Engine.LoadScene("MenuScene");
        Settle();
        // The launch screen becomes the baseline, so the first command prints only what it
        // changed.
        shown = State();
    }

    static void RestoreStatics()
    {
        if (initialStatics == null)
        {
            // Generic types with open parameters have no statics of their own. Each closed base
            // such as BoxCtrlBase<BoxCtrl> holds a separate set, so those closed bases are added
            // to the list by walking up from every type.
            Assembly game = typeof(MenuCtrl).Assembly;
            List<Type> types = game.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
            foreach (Type t in game.GetTypes())
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && !b.ContainsGenericParameters && !types.Contains(b)) types.Add(b);
            // Readonly and const fields are left out because they cannot be written back. Later
            // calls set each recorded value back.
            initialStatics = types
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsLiteral)
                .Select(f => (f, f.GetValue(null))).ToList();
        }
        else
        {
            foreach ((FieldInfo field, object value) in initialStatics) field.SetValue(null, value);
        }
    }

    /// <summary>Runs one command and prints what changed; false once the command or a script quits.</summary>
    public static bool Execute(string line)
    {
        // For example, `press StageCtrl.SelectStage 3` gives the words press,
        // StageCtrl.SelectStage and 3, so arg is the second word.
        string[] words = Split(line);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "quit":
                return false;
            case "show":
                // Prints the whole state, not a diff, then makes it the new baseline. It returns
                // before PrintChanges, so nothing is printed twice.
                foreach (KeyValuePair<string, string> p in State()) Console.WriteLine(p.Key + ": " + p.Value);
                PrintSent();
                shown = State();
                return true;
            case "press":
                Press(arg, words.Skip(2).ToArray());
                Settle();
                break;
            case "type":
                // The target is Class.field; the named public field must hold an InputField. No
                // frames run, so the new text shows but nothing reacts yet.
                string[] target = arg.Split('.');
                MonoBehaviour script = Find(target[0]);
                ((InputField)script.GetType().GetField(target[1]).GetValue(script)).text = string.Join(" ", words.Skip(2));
                break;
            case "swipe":
                Swipe(arg, words[2]);
                break;
            case "key":
                // Any key command presses Escape, whatever word follows.
                Input.PressKey(KeyCode.Escape);
                Settle();
                break;
            case "wait":
                // Seconds become a whole number of frames: the seconds divided by Engine.Step,
                // rounded. While paused, Run lets none pass.
                Run((int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) / Engine.Step));
                break;
            case "pause":
                // Scripts hear the pause while frames can still run; only then does paused stop
                // time.
                Engine.Broadcast("OnApplicationPause", true);
                paused = true;
                break;
            case "resume":
                // Cleared before the broadcast and Settle, so frames run again right after scripts
                // hear the resume.
                paused = false;
                Engine.Broadcast("OnApplicationPause", false);
                Settle();
                break;
            case "offline":
            case "online":
                Application.internetReachability = words[0] == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "net":
                Net(arg, words.Skip(2).ToArray());
                Settle();
                break;
            // Unknown words print a message and skip the diff, so the baseline stays as it was.
            default:
                Console.WriteLine("unknown command: " + line);
                return true;
        }
        PrintChanges();
        // A script that quits the game ends the command loop here, as the quit command does.
        return !Engine.quit;
    }

    static void Net(string what, string[] args)
    {
        switch (what)
        {
            case "room": PhotonOpponent.OpenRoom(args[0]); break;
            case "join": PhotonOpponent.Join(args[0]); break;
            case "leave": PhotonOpponent.Leave(); break;
            case "full": PhotonOpponent.ServerFull(); break;
            case "rpc": PhotonOpponent.Rpc(args[0], args.Skip(1).ToArray()); break;
            default: Console.WriteLine("unknown: net " + what); break;
        }
    }

    /// <summary>A button: the public method of the scene's component of that class.</summary>
    static void Press(string target, string[] args)
    {
        string[] parts = target.Split('.');
        MonoBehaviour script = Find(parts[0]);
        if (script == null) { Console.WriteLine("no " + parts[0] + " in " + Engine.loadedLevel); return; }
        MethodInfo method = script.GetType().GetMethod(parts[1]);
        // Each text argument is converted to its parameter's type in order. For example, "3"
        // becomes the int 3 for SelectStage(int).
        object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
        Engine.Invoke(script, method, values);
        // Runs after the method, so the popup is hidden even if the method reopened it.
        if (Scenes.buttonCloses.TryGetValue(target, out string popup)) Scenes.placeholders[popup].SetActive(false);
    }

    /// <summary>
    /// Returns the first component whose class name matches exactly, or null when the loaded scene
    /// has none.
    /// </summary>
    static MonoBehaviour Find(string className) =>
        Engine.Components<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == className);

    /// <summary>A touch that begins on the box and ends 200 units away the next frame; then the boxes come to rest.</summary>
    static void Swipe(string tag, string direction)
    {
        GameObject box = GameObject.FindGameObjectWithTag(tag);
        if (box == null) { Console.WriteLine("no " + tag); return; }
        Vector2 start = box.transform.position;
        // Any word other than up, down or left swipes right. 200 units along one axis is always
        // clearly vertical or horizontal for the box's direction test.
        Vector2 step = direction == "up" ? new Vector2(0, 200) : direction == "down" ? new Vector2(0, -200)
            : direction == "left" ? new Vector2(-200, 0) : new Vector2(200, 0);
        Input.AddTouch(start, TouchPhase.Began);
        // The Began and Ended touches must fall in separate frames, because the box records the
        // start on Began and slides only on a later Ended.
        Run(1);
        Input.AddTouch(start + step, TouchPhase.Ended);
        Run(1);
        // Each Moving call runs one frame, so the boxes get at most 500 frames to come to rest.
        for (int i = 0; i < 500 && Moving(); i++) { }
        Settle();
    }

    static bool Moving()
    {
        List<Vector3> before = Boxes().Select(b => b.transform.position).ToList();
        Run(1);
        List<Vector3> after = Boxes().Select(b => b.transform.position).ToList();
        // A change in the number of boxes also counts as moving. Otherwise any box that shifts
        // more than 0.001 keeps the loop going.
        return before.Count != after.Count || before.Zip(after, (a, b) => Vector3.Distance(a, b)).Any(d => d > 0.001f);
    }

    static IEnumerable<GameObject> Boxes() => Engine.SceneObjects().Where(g => g.tag.StartsWith("BALL")).ToList();

    static void Run(int frames)
    {
        // Paused means no frames; callers still go on and read the state.
        if (!paused) Engine.Frames(frames);
    }

    /// <summary>
    /// The time a player takes before the next tap (0.3 s), and on until a frame passes without a
    /// scene load, so a new scene has started.
    /// </summary>
    static void Settle()
    {
        // Runs at least 15 frames (n 0 to 14), then stops at the first frame that loaded no scene,
        // at most 200 frames. For example, a load in frame 14 goes on to frame 15; if that frame
        // loads nothing, Settle stops after 16 frames.
        for (int n = 0; n < 200 && !paused; n++)
        {
            long loads = Engine.loads;
            Engine.Frame();
            if (n >= 14 && loads == Engine.loads) break;
        }
    }

    /// <summary>What is on screen: the scene, open popups, texts, stars, the board as column,row, the room.</summary>
    public static Dictionary<string, string> State()
    {
        Dictionary<string, string> state = new Dictionary<string, string>();
        state["scene"] = Engine.loadedLevel;
        // Text and input placeholders are always active, so they are left out; what remains are
        // the popup objects that are now shown.
        state["open"] = string.Join(", ", Scenes.placeholders.Values
            .Where(g => g.active && g.GetComponent<Text>() == null && g.GetComponent<InputField>() == null)
            .Select(g => g.name));
        foreach (GameObject g in Engine.SceneObjects())
        {
            string text = g.GetComponent<Text>()?.text ?? g.GetComponent<InputField>()?.text;
            // Newlines are escaped so each state value prints on one line.
            if (!string.IsNullOrEmpty(text)) state["text " + g.name] = text.Replace("\n", "\\n");
        }
        state["STAR"] = "" + PlayerPrefs.GetInt("STAR", 0);
        // The three board classes share field names read by Cell, so whichever is present serves.
        MonoBehaviour board = Engine.Components<MonoBehaviour>().FirstOrDefault(b => b is Map || b is Map_tuto || b is MapMult);
        if (board != null)
        {
            foreach (string tag in new[] { "BALL", "BALL2", "BALL3", "BALL4", "BALL5", "STAR", "WARP1", "WARP2" })
            {
                string cells = string.Join(" ", GameObject.FindGameObjectsWithTag(tag).Select(g => Cell(board, g.transform.position)));
                // Star cells are stored as "stars" so they do not overwrite the STAR count above.
                if (cells != "") state[tag == "STAR" ? "stars" : tag] = cells;
            }
        }
        if (PhotonNetwork.connected)
            state["photon"] = PhotonNetwork.playerList.Length == 0 ? "connected"
                : "in room, " + (PhotonNetwork.isMasterClient ? "master" : "not master") + ", players " + string.Join(" ", PhotonNetwork.playerList.Select(p => p.name));
        return state;
    }

    static string Cell(MonoBehaviour board, Vector3 p)
    {
        Type t = board.GetType();
        Vector2 size = (Vector2)t.GetField("mapSize").GetValue(board);
        float tile = (float)t.GetField("tileSize").GetValue(board);
        Vector2 gen = (Vector2)t.GetField("GenPos").GetValue(board);
        // Turns a world position into a column and row with 0 at the first tile. For example, with
        // mapSize.x 5, tileSize 20 and GenPos.x 0, x = -40 gives (-40 + 50) / 20 - 0.5 = 0 and x =
        // 40 gives 4.
        return Coord((p.x - gen.x + size.x * tile / 2) / tile - 0.5f) + "," + Coord((p.y - gen.y + size.y * tile / 2) / tile - 0.5f);
    }

    static string Coord(float v) =>
        Math.Abs(v - Math.Round(v)) < 0.05 ? "" + (int)Math.Round(v) : v.ToString("0.0", CultureInfo.InvariantCulture);

    static void PrintChanges()
    {
        Dictionary<string, string> now = State();
        foreach (KeyValuePair<string, string> p in now)
            if (!shown.TryGetValue(p.Key, out string old) || old != p.Value) Console.WriteLine(p.Key + ": " + p.Value);
        foreach (string gone in shown.Keys.Where(k => !now.ContainsKey(k)))
            Console.WriteLine(gone + ": (none)");
        shown = now;
        PrintSent();
    }

    /// <summary>What the game sent to the opponent since the last print, repeats folded.</summary>
    static void PrintSent()
    {
        List<string> sent = PhotonOpponent.sent.Skip(sentShown).ToList();
        sentShown = PhotonOpponent.sent.Count;
        for (int i = 0; i < sent.Count;)
        {
            int same = 1;
            while (i + same < sent.Count && sent[i + same] == sent[i]) same++;
            Console.WriteLine("sent to opponent: " + sent[i] + (same > 1 ? " x" + same : ""));
            i += same;
        }
    }

    /// <summary>Words split on spaces; "double quotes" keep spaces in one word.</summary>
    static string[] Split(string line) =>
        line.Trim().Split('"').SelectMany((part, i) => i % 2 == 1 ? new[] { part } : part.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
}
