// The engine's part that scene files would do: which objects each scene holds, the prefabs, and the
// wiring of the scripts' public fields. Art is not made: every GameObject, Text or InputField field
// that a scene does not wire gets a blank placeholder named after the field.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code when Engine loads it by name. Register stores one builder per scene in
/// Engine.scenes and wraps each so that it first clears placeholders, the per-scene name table that
/// Player reads for open popups. Builders create named objects and add the scripts. Board hands a
/// board script its prefabs by field name through Set, and Wire then fills every public GameObject,
/// Text or InputField field still null with a placeholder. A placeholder is shared by key within
/// the scene, so fields of the same name and kind share one object. Anything set before Wire keeps
/// its value.
/// </summary>
public static class Scenes
{
    /// <summary>The placeholders of the scene now loaded, by name.</summary>
    public static readonly Dictionary<string, GameObject> placeholders = new Dictionary<string, GameObject>();

    /// <summary>Buttons that also close their popup, as their click lists do.</summary>
    public static readonly Dictionary<string, string> buttonCloses = new Dictionary<string, string> { ["Map.YesTouch"] = "popupguide" };

    public static void Register()
    {
        Engine.scenes["MenuScene"] = () =>
        {
            GameObject menu = Obj("MenuCtrl");
            MenuCtrl ctrl = menu.AddComponent<MenuCtrl>();
            menu.AddComponent<AudioSource>();
            // Set before Wire, so Wire leaves this field alone.
            ctrl.Pref = Obj("Pref");
            ctrl.Pref.AddComponent<PlayPrefCtrl>();
            Obj("GPGSCtrl").AddComponent<GPGSCtrl>();
            Wire(ctrl);
        };
        Engine.scenes["TutorialScene"] = () =>
        {
            GameObject map = Obj("Map_tuto");
            map.AddComponent<AudioSource>();
            Board(map.AddComponent<Map_tuto>(), Box<BoxCtrl_tuto>, Box<BoxCtrl2_tuto>);
        };
        Engine.scenes["StageScene"] = () => Obj("StageCtrl").AddComponent<StageCtrl>();
        Engine.scenes["SingleScene"] = () =>
        {
            GameObject ui = Obj("GameUI");
            Wire(ui.AddComponent<UICtrl>());
            Wire(Obj("CoolTimeButton_time").AddComponent<CoolTimeButton_time>());
            Obj("CoolTimeButton_redstar").AddComponent<CoolTimeButton_redstar>();
            GameObject map = Obj("Map");
            map.AddComponent<AudioSource>();
            Map script = map.AddComponent<Map>();
            // Assigned before Board, whose final Wire would otherwise put a placeholder in uictrl.
            script.uictrl = ui;
            Board(script, Box<BoxCtrl>, Box<BoxCtrl2>, Box<BoxCtrl3>, Box<BoxCtrl4>, Box<BoxCtrl5>);
        };
        Engine.scenes["MultiScene2"] = () => Multi(Box<BoxCtrl_Mult2_1>);
        // Mode 1: the first ball is the one BoxCtrl_multi moves, with its view and count text.
        Engine.scenes["MultiScene"] = () => Multi(ball =>
        {
            // Box adds the collider, the AudioSource and BoxCtrl_multi; the ball also gets a
            // PhotonView, and Wire fills its UI fields.
            BoxCtrl_multi ctrl = Box<BoxCtrl_multi>(ball);
            ball.AddComponent<PhotonView>();
            Wire(ctrl);
            return ctrl;
        });
        Engine.scenes["StarScene"] = () => { };
        // Keys are copied with ToList because the loop replaces entries of the same dictionary.
        foreach (string name in Engine.scenes.Keys.ToList())
        {
            Action build = Engine.scenes[name];
            // Clearing first keeps the last scene's placeholders out of the new scene's state.
            Engine.scenes[name] = () => { placeholders.Clear(); build(); };
        }
    }

    static void Multi(Func<GameObject, Component> firstBall)
    {
        // The object name matters: MultBoxCtrl.Start finds MapMult through
        // GameObject.Find("PhotonInit").
        GameObject init = Obj("PhotonInit");
        MapMult script = init.AddComponent<MapMult>();
        init.AddComponent<PhotonView>();
        init.AddComponent<AudioSource>();
        Wire(Obj("GameUI").AddComponent<UICtrl>());
        // The caller chooses the first ball's controller; balls 2 and 3 are always the Mult2 ones.
        Board(script, firstBall, Box<BoxCtrl_Mult2_2>, Box<BoxCtrl_Mult2_3>);
    }

    static GameObject Obj(string name)
    {
        return new GameObject(name);
    }

    static T Box<T>(GameObject ball) where T : MonoBehaviour, new()
    {
        // The collider lets the box's raycasts hit it. The AudioSource comes before the
        // controller, whose Awake looks it up.
        ball.AddComponent<BoxCollider>();
        ball.AddComponent<AudioSource>();
        return ball.AddComponent<T>();
    }

    /// <summary>Prefabs and the origin object of a board script; balls get the given controllers.</summary>
    static void Board(MonoBehaviour map, params Func<GameObject, Component>[] balls)
    {
        // Set skips fields the board class lacks, so one list serves all three board scripts.
        Set(map, "tileSize", 20f);
        Set(map, "tilePrefab", Engine.Prefab("Tile", "MAP").transform);
        foreach (string side in new[] { "h", "v" })
        {
            // Only the _r obstacles get a collider and the OBSTACLE tag, so a box stops half a
            // tile before them; _f pieces are tagged WALL with no collider.
            GameObject solid = Engine.Prefab("obsPrefab_" + side + "_r", "OBSTACLE");
            solid.AddComponent<BoxCollider>();
            Set(map, "obsPrefab_" + side + "_r", solid.transform);
            Set(map, "obsPrefab_" + side + "_f", Engine.Prefab("obsPrefab_" + side + "_f", "WALL").transform);
        }
        for (int i = 0; i < balls.Length; i++)
        {
            // Ball index 0 gets no suffix and index 1 gets "2", so prefab, tag and field run
            // Ball/BALL/ball, Ball2/BALL2/ball2, and so on.
            string suffix = i == 0 ? "" : "" + (i + 1);
            GameObject ball = Engine.Prefab("Ball" + suffix, "BALL" + suffix);
            balls[i](ball);
            Set(map, "ball" + suffix, ball.transform);
        }
        Set(map, "star", Engine.Prefab("Star", "STAR").transform);
        Set(map, "warp1", Engine.Prefab("Warp1", "WARP1").transform);
        Set(map, "warp2", Engine.Prefab("Warp2", "WARP2").transform);
        Set(map, "Gen", Obj("Gen"));
        Set(map, "ad", new[] { new AudioClip(), new AudioClip(), new AudioClip() });
        // Wire runs last, so the prefabs set above are kept.
        Wire(map);
    }

    static void Set(object target, string field, object value)
    {
        FieldInfo f = target.GetType().GetField(field);
        // A missing field is skipped without error.
        if (f != null) f.SetValue(target, value);
    }

    /// <summary>Blank placeholders for the fields left unwired: objects start inactive, texts active.</summary>
    static void Wire(Component script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only fields still null are filled, so anything a builder set earlier is kept.
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(GameObject))
                f.SetValue(script, Placeholder(f.Name, false));
            else if (f.FieldType == typeof(Text))
                f.SetValue(script, Part<Text>(f.Name));
            else if (f.FieldType == typeof(InputField))
                f.SetValue(script, Part<InputField>(f.Name));
        }
    }

    static T Part<T>(string name) where T : Component, new()
    {
        // The key is the field name plus the type, for example "startxt Text", so it never
        // collides with a GameObject field of the same name. The object itself is named "startxt".
        GameObject g = Placeholder(name + " " + typeof(T).Name, true);
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    static GameObject Placeholder(string name, bool active)
    {
        // The same key returns the same object, which is how two scripts wiring the same field
        // share one placeholder.
        if (placeholders.TryGetValue(name, out GameObject g)) return g;
        g = new GameObject(name.Split(' ')[0]);
        g.SetActive(active);
        return placeholders[name] = g;
    }
}
