// A plain stand-in for the Unity engine, written for this project (no rendering, no physics): time, input, logging, layers, JSON.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine {
  public enum LogType { Error, Warning, Log }

  public static class Debug {
    public static bool quiet; // tests: suppresses the printing only; logMessageReceived still fires
    public static void Log(object message) => Emit(message, LogType.Log, "");
    public static void LogWarning(object message) => Emit(message, LogType.Warning, "[Warning] ");
    public static void LogError(object message) => Emit(message, LogType.Error, "[Error] ");
    static void Emit(object message, LogType type, string prefix) {
      string text = message?.ToString() ?? "Null";
      if (!quiet) Console.Out.WriteLine(prefix + text);
      Application.Raise(text, type);
    }
  }

  public static class Application {
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;
    /// <summary>
    /// The stack trace is always empty here, while Unity passes the trace text.
    /// </summary>
    internal static void Raise(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
    /// <summary>
    /// These fixed values differ from Unity, which reports the real platform.
    /// </summary>
    public static bool isMobilePlatform => false;
    public static bool isWebPlayer => false;
    public static bool isEditor => false;
    /// <summary>
    /// Here the path is settable and defaults to "."; Unity's is read-only and device-specific.
    /// </summary>
    public static string persistentDataPath { get; set; } = ".";
  }

  /// <summary>
  /// Fixed at 30, whereas Unity reports the real GPU.
  /// </summary>
  public static class SystemInfo { public static int graphicsShaderLevel => 30; }

  // The host advances it one frame at a time.
  public static class Time {
    public static float timeScale { get; set; } = 1f;
    public static float unscaledDeltaTime { get; private set; }
    public static float deltaTime => unscaledDeltaTime * timeScale;
    public static float time { get; private set; }
    public static float unscaledTime { get; private set; }
    public static void step(float unscaledDt) {
      unscaledDeltaTime = unscaledDt;
      time += deltaTime;
      unscaledTime += unscaledDt;
    }
    public static void reset() { timeScale = 1f; unscaledDeltaTime = time = unscaledTime = 0f; }
  }

  public enum KeyCode { C }

  // The host sets axes and keys; endFrame() clears the down/up edges after each frame.
  public static class Input {
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
    /// <summary>
    /// Always false here, unlike Unity on touch devices.
    /// </summary>
    public static bool touchSupported => false;
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    public static void setAxis(string axisName, float value) => axes[axisName] = value;
    public static void setKey(KeyCode key, bool pressed) {
      if (pressed) { if (held.Add(key)) down.Add(key); }
      else if (held.Remove(key)) up.Add(key);
    }
    public static void endFrame() { down.Clear(); up.Clear(); }
    public static void reset() { axes.Clear(); held.Clear(); endFrame(); }
  }

  public static class LayerMask {
    public static string[] names = new string[32]; // filled by the host, as the project settings would
    public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
    public static int GetMask(params string[] layerNames) {
      int mask = 0;
      foreach (string n in layerNames) { int i = NameToLayer(n); if (i >= 0) mask |= 1 << i; }
      return mask;
    }
  }

  public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
  }
  public struct RaycastHit { public Vector3 point; }

  // No physics here: a raycast never hits anything.
  public static class Physics {
    /// <summary>
    /// Never hits and returns a default hit, while Unity tests colliders.
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = default; return false; }
  }

  // Public fields only (properties are dropped), case-sensitive names, enums as numbers (as Unity writes them).
  public static class JsonUtility {
    static readonly JsonSerializerOptions options = new JsonSerializerOptions {
      IncludeFields = true,
      TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { ti => {
        for (int i = ti.Properties.Count - 1; i >= 0; --i) if (ti.Properties[i].AttributeProvider is PropertyInfo) ti.Properties.RemoveAt(i);
      } } }
    };
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj?.GetType() ?? typeof(object), options);
  }
}
