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
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static int frameCount { get; internal set; }
    public static float timeScale { get; set; } = 1f;
    internal static void Reset() => (now, deltaTime, fixedDeltaTime, frameCount, timeScale) = (0, 0.02f, 0.02f, 0, 1f);
}

public static class Random
{
    private static System.Random rng = new System.Random();

    public static void InitState(int seed) => rng = new System.Random(seed);
    public static float value => (float)rng.NextDouble();
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
    public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;

    public static Vector3 insideUnitSphere
    {
        get
        {
            var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
            return v.sqrMagnitude <= 1f ? v : insideUnitSphere;
        }
    }
}

[Serializable]
public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1f) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    public static Color white => new Color(1f, 1f, 1f);
    public static Color black => new Color(0f, 0f, 0f);
    public static Color red => new Color(1f, 0f, 0f);
    public static Color green => new Color(0f, 1f, 0f);
    public static Color blue => new Color(0f, 0f, 1f);
    public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f);
    public static Color clear => new Color(0f, 0f, 0f, 0f);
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
    public static string LayerToName(int layer) => layer >= 0 && layer < names.Count ? names[layer] : "";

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
    public static void SetFloat(string key, float value) => values[key] = value;
    public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
    public static void SetString(string key, string value) => values[key] = value;
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteKey(string key) => values.Remove(key);
    public static void DeleteAll() => values.Clear();
    public static void Save() { }
}
