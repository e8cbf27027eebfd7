// Stand-in for the Unity engine. It draws nothing: a scene is GameObjects with components,
// prefabs are read from Assets/Resources/<path>.json, and Engine plays the engine's load and frames.
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only a null reference is false here; Unity also treats destroyed objects as false.
    /// </summary>
    public static implicit operator bool(Object o) => o is not null;

    // Clones the object with its components (field values copied) and its children.
    public static GameObject Instantiate(GameObject original)
    {
        // The clone keeps the original's name, where Unity appends (Clone).
        var go = new GameObject(original.name);
        foreach (var c in original.components)
            if (c is not Transform) go.Add((Component)c.MemberwiseClone());
        foreach (var child in original.transform.children)
            Instantiate(child.gameObject).transform.parent = go.transform;
        return go;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : class =>
        GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class MonoBehaviour : Component { }

public class GameObject : Object
{
    internal bool asset; // a loaded prefab: its behaviours are not in the scene
    internal readonly List<Component> components = new();
    public readonly Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)Add(new Transform());
    }

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal Component Add(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        if (c is MonoBehaviour m && !asset) Engine.scene.Add(m);
        return c;
    }
}

public class Transform : Component
{
    public readonly List<Transform> children = new();
    Transform _parent;
    public Transform parent { get => _parent; set { _parent?.children.Remove(this); (_parent = value)?.children.Add(this); } }
    /// <summary>
    /// Only direct children are searched by exact name, while Unity's Find also takes
    /// slash-separated paths.
    /// </summary>
    public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
}

public static class Resources
{
    /// <summary>
    /// A missing file throws here, whereas Unity's Resources.Load returns null.
    /// </summary>
    public static T Load<T>(string path) where T : Object =>
        Build(JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".json"))).RootElement) as T;

    static GameObject Build(JsonElement e)
    {
        var go = new GameObject(e.GetProperty("name").GetString()) { asset = true };
        foreach (var type in e.GetProperty("components").EnumerateArray())
            go.Add((Component)Activator.CreateInstance(typeof(Object).Assembly.GetType(type.GetString())));
        foreach (var child in e.GetProperty("children").EnumerateArray())
            Build(child).transform.parent = go.transform;
        return go;
    }
}

// The engine's loop, played by the host: load, then frames (Start on new behaviours, then Update on all).
public static class Engine
{
    internal static readonly List<MonoBehaviour> scene = new();
    static int started;
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;

    public static void Load()
    {
        scene.Clear();
        started = 0;
        foreach (var method in typeof(Engine).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | Any)))
            if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) method.Invoke(null, null);
    }

    public static void Frame()
    {
        for (; started < scene.Count; started++) Call(scene[started], "Start");
        foreach (var m in scene.ToArray()) Call(m, "Update");
    }

    static void Call(MonoBehaviour m, string name) => m.GetType().GetMethod(name, BindingFlags.Instance | Any)?.Invoke(m, null);
}

public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

public static class Application { public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets"); }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class JsonUtility
{
    public static string ToJson(object obj, bool prettyPrint) =>
        JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
}

public static class GUIUtility { public static string systemCopyBuffer; }

public static class Mathf { public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f); }
