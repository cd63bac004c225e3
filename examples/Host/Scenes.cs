// The host's scene table: builds each scene's objects as Unity would load them. One generic filler
// gives every field of a scene's scripts a placeholder named after the field (cards[3] for an array
// element); Scenes.Start.cs, Scenes.Collection.cs, Scenes.Pan.cs, Scenes.PanToasterCards.cs, Scenes.Gohan.cs
// and Scenes.GohanPhysics.cs add what each scene needs beyond it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        ["OpeningScene"] = Opening,
        ["TitleScene"] = Title,
        ["SelectStageScene"] = SelectStage,
        ["ModeSelectScene"] = SelectStage,
        ["MenuScene"] = Menu,
        ["ResultScene"] = Result,
        ["TransformScene"] = Transform,
        ["EndingScene"] = () => { },
        ["TestGameSelectScene"] = () => Behaviour<TestGameSelectManager>("TestGameSelectManager"),
        ["SequencesScene"] = Sequences,
        ["PanStage01"] = PanStage01,
        ["PanStage02"] = PanStage02,
        ["PanStage03"] = PanStage03,
        ["PanStage04"] = PanStage04,
        ["PanStage05"] = PanStage05,
        ["GohanStage01"] = GohanStage01,
        ["GohanStage02"] = GohanStage02,
        ["GohanStage03"] = GohanStage03,
        ["GohanStage04"] = GohanStage04,
        ["GohanStage05"] = GohanStage05,
    };

    public static void Build(string name)
    {
        var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        if (table.TryGetValue(name, out Action build)) build();
        else Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the host's table");
    }

    /// <summary>Every object of the scene and the kept ones, active or not (prefabs left out).</summary>
    public static IEnumerable<GameObject> All() => Engine.Objects();

    /// <summary>A scene object: a UI rectangle with the components the scripts look up on their fields.</summary>
    public static GameObject Placeholder(string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Image>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Text>();
        return go;
    }

    /// <summary>A prefab: never runs itself; Instantiate copies it.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        var go = Engine.Prefab(new GameObject(name, components));
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    public static T Behaviour<T>(string name, params Type[] components) where T : MonoBehaviour
    {
        var go = new GameObject(name, components);
        T b = go.AddComponent<T>();
        Fill(b);
        return b;
    }

    /// <summary>Gives every empty field of the script a placeholder named after it; arrays take the length given, else 5.</summary>
    public static void Fill(MonoBehaviour b, params (string field, int length)[] lengths)
    {
        for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(b) != null) continue;
                Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(et)) continue;
                if (ft.IsArray)
                {
                    int n = lengths.Where(l => l.field == f.Name).Select(l => l.length).DefaultIfEmpty(5).First();
                    var a = Array.CreateInstance(et, n);
                    for (int i = 0; i < n; i++) a.SetValue(Make(et, f.Name + "[" + i + "]"), i);
                    f.SetValue(b, a);
                }
                else f.SetValue(b, Make(et, f.Name));
            }
    }

    static object Make(Type type, string name)
    {
        if (type == typeof(Sprite)) return new Sprite { name = name };
        if (type == typeof(AudioClip)) return new AudioClip { name = name };
        if (type == typeof(Camera)) return Camera.main;
        if (type == typeof(GameObject))
            return name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 ? Prefab(name) : Placeholder(name);
        var go = Placeholder(name);
        return go.GetComponent(type) ?? go.AddComponent(type);
    }

    /// <summary>The event trigger under the screen point: its collider holds the point, or its rectangle does.</summary>
    public static EventTrigger TriggerAt(Vector2 screen)
    {
        Camera cam = Camera.main;
        Collider2D hit = cam == null ? null : Physics2D.OverlapPoint(cam.ScreenToWorldPoint(screen));
        if (hit != null && hit.GetComponent<EventTrigger>() != null) return hit.GetComponent<EventTrigger>();
        return UnityEngine.Object.FindObjectsOfType<EventTrigger>().FirstOrDefault(t => t.transform is RectTransform r &&
            r.rect.Contains((Vector2)r.InverseTransformPoint(new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0))));
    }
}
