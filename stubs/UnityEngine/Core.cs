// A stand-in for the Unity engine, not the engine: objects, components, behaviours and the frame
// loop, written from what the game's scripts call, plus what the host needs to build scenes and run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>Takes effect at the end of the frame.</summary>
    public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);

    /// <summary>Copies the object, its components and their field values, at the position.</summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
        copy.transform.position = position;
        foreach (var component in original.components)
        {
            var clone = component.Copy();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }

    public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Component =>
        Engine.Live().SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    public readonly Transform transform = new();
    internal readonly List<Component> components = new();

    /// <summary>A new object is in the scene at once.</summary>
    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) => activeSelf = value;
}

public class Transform
{
    public Vector3 position;
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    public bool CompareTag(string tag) => gameObject.tag == tag;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    internal virtual Component Copy() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component
{
    internal bool started;

    /// <summary>Runs the named method at once up to its first yield.</summary>
    public void StartCoroutine(string methodName) => Engine.Resume(this, (IEnumerator)Engine.Send(this, methodName));
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

/// <summary>
/// The host's side of the stand-in: the scene builders, the objects in play and the frames.
/// </summary>
public static class Engine
{
    public const float deltaTime = 0.02f;
    public static readonly Dictionary<string, Action> scenes = new();
    public static string scene;
    internal static readonly List<GameObject> objects = new();
    internal static readonly HashSet<GameObject> destroyed = new();
    internal static string sceneToLoad;
    static readonly List<(MonoBehaviour owner, IEnumerator steps, float due)> routines = new();
    static int frames;

    static float time => frames * deltaTime;

    /// <summary>An object to copy with Instantiate; it is not itself in play.</summary>
    public static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        objects.Remove(prefab);
        return prefab;
    }

    public static bool InPlay(GameObject obj) => objects.Contains(obj) && !destroyed.Contains(obj);

    internal static IEnumerable<GameObject> Live() => objects.ToList().Where(o => o.activeSelf);

    static IEnumerable<MonoBehaviour> Behaviours(bool started) =>
        Live().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => b.started == started);

    internal static object Send(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

    internal static void Resume(MonoBehaviour owner, IEnumerator steps)
    {
        if (steps.MoveNext())
            routines.Add((owner, steps, time + (steps.Current is WaitForSeconds wait ? wait.seconds : 0)));
    }

    /// <summary>Runs frames of 0.02 s of game time, each with one physics step.</summary>
    public static void Frame(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            frames++;
            foreach (var behaviour in Behaviours(false).ToList())
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours(true)) Send(behaviour, "FixedUpdate");
            Physics2D.Step();
            foreach (var behaviour in Behaviours(true)) Send(behaviour, "Update");
            foreach (var routine in routines.ToList().Where(r => r.due <= time + 0.0001f))
            {
                routines.Remove(routine);
                if (Live().Contains(routine.owner.gameObject)) Resume(routine.owner, routine.steps);
            }
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (sceneToLoad != null)
            {
                scene = sceneToLoad;
                sceneToLoad = null;
                objects.Clear();
                routines.Clear();
                scenes[scene]();
            }
        }
    }
}
