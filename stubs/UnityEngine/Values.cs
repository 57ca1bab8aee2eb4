// A stand-in for the Unity engine's value types and static helpers, not the engine, written from what
// the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 down => new Vector2(0, -1);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

    public override string ToString() => $"({x:0.00}, {y:0.00})";
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
}

/// <summary>Nothing turns: the stand-in keeps no rotation.</summary>
public struct Quaternion
{
    public Quaternion(float x, float y, float z, float w) { }
}

public static class Mathf
{
    public static int FloorToInt(float f) => (int)Math.Floor(f);
}

public static class Random
{
    static System.Random source = new();

    public static void InitState(int seed) => source = new(seed);

    /// <summary>Both ends included.</summary>
    public static float Range(float min, float max) => min + (max - min) * source.Next(0x1000001) / 0x1000000;

    /// <summary>The top left out.</summary>
    public static int Range(int min, int max) => source.Next(min, max);
}

public enum KeyCode { UpArrow, DownArrow, W, S, I, K, Keypad8, Keypad5 }

/// <summary>Reads the keys and axes that the host has set.</summary>
public static class Input
{
    static readonly Dictionary<string, float> axes = new();
    static readonly HashSet<string> keys = new(StringComparer.OrdinalIgnoreCase);

    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKey(string name) => keys.Contains(name);
    public static bool GetKey(KeyCode key) => keys.Contains(key.ToString());
    public static void ResetInputAxes()
    {
        axes.Clear();
        keys.Clear();
    }

    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static void SetKey(string name, bool down)
    {
        if (down) keys.Add(name);
        else keys.Remove(name);
    }
}

/// <summary>Kept in memory for the run.</summary>
public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new();

    public static int GetInt(string key) => ints.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => ints[key] = value;
    public static void DeleteAll() => ints.Clear();
}

public static class Application
{
    /// <summary>
    /// Unity's Application.isPlaying is a read-only property that Quit does not change; here it is
    /// a field that Quit clears and the host can set back to true.
    /// </summary>
    public static bool isPlaying = true;

    public static void Quit() => isPlaying = false;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    /// <summary>Draws nothing: there is no renderer.</summary>
    public static void DrawRay(Vector3 start, Vector3 dir) { }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class SerializeField : Attribute { }
