// Stand-in for the Unity engine (UnityEngine): Time, Random, Color, Debug, Screen, LayerMask, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine;

public static class Time
{
    internal static double now; // summed in double, read as float like Unity's Time.time

    public static float time => (float)now;
    public static float deltaTime { get; internal set; } = 0.02f;
    public static int frameCount { get; internal set; }
    internal static void Reset() => (now, deltaTime, frameCount) = (0, 0.02f, 0);
}

public static class Random
{
    private static System.Random rng = new System.Random();

    public static void InitState(int seed) => rng = new System.Random(seed);
    /// <summary>
    /// NextDouble never returns 1, so this value never reaches 1 and the float Range below never
    /// reaches its maximum, unlike Unity, where both are inclusive.
    /// </summary>
    public static float value => (float)rng.NextDouble();
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
    public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
}

[Serializable]
public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1f) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    public static Color red => new Color(1f, 0f, 0f);
    public static Color green => new Color(0f, 1f, 0f);
    public static Color blue => new Color(0f, 0f, 1f);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
}

// Logs go to the console; the Draw calls draw nothing.
public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
    public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + (message ?? "Null"));
    public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message ?? "Null"));
    public static void DrawLine(Vector3 start, Vector3 end) { }
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
    public static void DrawRay(Vector3 start, Vector3 dir) { }
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
}

public static class Screen
{
    /// <summary>
    /// The size is fixed at 1920 by 1080, unlike Unity, which reports the current screen or window
    /// size.
    /// </summary>
    public static int width => 1920;
    public static int height => 1080;
}

[Serializable]
public struct LayerMask
{
    // Unity's built-in layers; any other name gets the next free number from 8 on first use, for good.
    private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

    [SerializeField] private int mask;

    public int value { get => mask; set => mask = value; }
    public static implicit operator int(LayerMask m) => m.mask;
    public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

    public static int NameToLayer(string layerName)
    {
        lock (names)
        {
            if (!string.IsNullOrEmpty(layerName) && !names.Contains(layerName) && names.Count < 32)
            {
                names.Add(layerName);
            }
            return string.IsNullOrEmpty(layerName) ? -1 : names.IndexOf(layerName);
        }
    }

    public static int GetMask(params string[] layerNames)
    {
        int m = 0;
        Array.ForEach(layerNames, n => m |= NameToLayer(n) >= 0 ? 1 << NameToLayer(n) : 0);
        return m;
    }
}

// In memory only; Engine.ClearScene empties it.
public static class PlayerPrefs
{
    private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

    private static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static void SetString(string key, string value) => values[key] = value;
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void DeleteAll() => values.Clear();
    public static void Save() { }
}
