// Stand-in for the Unity engine's core: objects, the scene tree, components, coroutines and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine;

/// <summary>
/// Unlike Unity, this stub does not override ==, so a destroyed object is never equal to null.
/// </summary>
public class Object
{
    public virtual string name { get; set; }

    // Clones the object, its children and their components under parent
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        var clone = original.Clone(parent);
        clone.name = original.name + "(Clone)";
        return clone;
    }

    /// <summary>
    /// Unlike Unity, which destroys after the current frame, this stub removes the object at once.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject gameObject) gameObject.transform.siblings.Remove(gameObject.transform);
        else if (obj is Component component) component.gameObject.components.Remove(component);
        else if (obj is Texture2D texture) texture.bitmap.Dispose();
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        Transform.roots.Add(transform);
    }

    public Transform transform { get; }
    public int layer { get; set; }
    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // Runs the component's Awake when it has one, as Unity does
    internal Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        // Unlike Unity, this stub runs only Awake, not OnEnable or Start.
        type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
        return component;
    }

    // Only active objects are found
    public static GameObject Find(string name) => Find(Transform.roots, name);

    private static GameObject Find(IEnumerable<Transform> transforms, string name)
    {
        foreach (var transform in transforms.Where(t => t.gameObject.activeSelf))
            if (transform.name == name) return transform.gameObject;
            else if (Find(transform.children, name) is { } found) return found;
        return null;
    }

    internal GameObject Clone(Transform parent)
    {
        var clone = new GameObject(name) { layer = layer, activeSelf = activeSelf };
        clone.transform.SetParent(parent);
        // The copies get no Awake here, unlike Unity, which runs Awake on an instantiated active
        // object's components.
        foreach (var component in components.Skip(1)) clone.components.Add(component.CopyTo(clone));
        foreach (var child in transform.children) child.gameObject.Clone(clone.transform);
        return clone;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class MonoBehaviour : Component
{
    // Runs the coroutine to its end; WaitForSeconds waits that long
    public void StartCoroutine(IEnumerator routine)
    {
        // Unlike Unity, which spreads a coroutine over frames, this stub blocks the thread until
        // it ends.
        while (routine.MoveNext())
            if (routine.Current is WaitForSeconds wait) Thread.Sleep(TimeSpan.FromSeconds(wait.seconds));
    }
}

public class Transform : Component, IEnumerable
{
    // The scene's root objects
    internal static readonly List<Transform> roots = new();
    internal readonly List<Transform> children = new();

    public Transform parent { get; private set; }
    /// <summary>
    /// Unlike Unity, this stub keeps position and localPosition apart, so setting one leaves the
    /// other unchanged.
    /// </summary>
    public Vector3 position { get; set; }
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; }
    public Vector3 localScale { get; set; }
    public int childCount => children.Count;
    internal List<Transform> siblings => parent?.children ?? roots;

    public Transform GetChild(int index) => children[index];

    // Finds inactive children too
    public Transform Find(string name) => children.FirstOrDefault(child => child.name == name);

    public void SetParent(Transform parent)
    {
        siblings.Remove(this);
        this.parent = parent;
        siblings.Add(this);
    }

    public void SetAsLastSibling() => SetParent(parent);

    // Walks a copy, so children may be destroyed during the walk
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public struct Vector2(float x, float y)
{
    public static Vector2 zero => new();
    public float x = x, y = y;
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public struct Quaternion
{
    /// <summary>
    /// The angles are ignored here and the all-zero value comes back, unlike Unity, which builds
    /// the rotation.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new();
}

public struct Rect(float x, float y, float width, float height)
{
    public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

    public float x = x, y = y, width = width, height = height;
}

public struct Bounds
{
    public Vector3 size;
}

public static class Screen
{
    /// <summary>
    /// Unlike Unity, which reports the real screen, this stub always gives 1920x1080.
    /// </summary>
    public static int width => 1920;
    public static int height => 1080;
}

public static class Application
{
    public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine("[Info   : Unity Log] " + message);
}

public static class LayerMask
{
    // The game's layer table
    private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "LocalDontSee" };

    public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
}

// Kept in memory for the run
public static class PlayerPrefs
{
    private static readonly Dictionary<string, string> values = new();

    public static void SetString(string key, string value) => values[key] = value;
    public static string GetString(string key) => values.GetValueOrDefault(key, "");
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteKey(string key) => values.Remove(key);
}

public class AssetBundle : Object
{
    private readonly Dictionary<string, GameObject> assets = new();

    // A bundle is a text tree: one object a line, indented one space a level, then its component types
    public static AssetBundle LoadFromStream(Stream stream)
    {
        var bundle = new AssetBundle();
        var path = new List<Transform>();
        foreach (var line in new StreamReader(stream).ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            var depth = line.Length - line.TrimStart().Length;
            var words = line.Trim().Split(' ');
            var gameObject = new GameObject(words[0]);
            foreach (var type in words.Skip(1)) gameObject.AddComponent(typeof(Object).Assembly.GetType(type, true));
            path.RemoveRange(depth, path.Count - depth);
            if (depth == 0) bundle.assets[words[0]] = gameObject;
            else gameObject.transform.SetParent(path[depth - 1]);
            path.Add(gameObject.transform);
        }
        // Assets live outside the scene
        foreach (var asset in bundle.assets.Values) Transform.roots.Remove(asset.transform);
        return bundle;
    }

    public Object LoadAsset(string name) => assets.GetValueOrDefault(name);
}

public static class Resources
{
    // The game's resources: PNG files under Resources/ beside the program
    public static Object Load(string path)
    {
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
        if (!File.Exists(file)) return null;
        var texture = new Texture2D(1, 1);
        texture.LoadImage(File.ReadAllBytes(file));
        return texture;
    }
}

public class WaitForSeconds(float seconds)
{
    public readonly float seconds = seconds;
}

public class AsyncOperation;
