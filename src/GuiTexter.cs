using System.Collections.Generic;
using UnityEngine;

namespace TCar {
  public enum GTexPos { Head, Foot1, Foot2 }
  public enum GTex { ItemLoaded, ItemBlocked, GoodCollected }

  /// <summary>
  /// On-screen texts, one TextMesh per GTexPos; timed texts are cleared in real time.
  /// </summary>
  public static class GuiTexter {
    private static TextMesh[] texts;
    private static float[] until;
    private static readonly string[] events = {
      "Item loaded: ",
      "Store full, left behind: ",
      "Collected: "
    };

    public static void init(GameObject root) {
      int n = System.Enum.GetValues(typeof(GTexPos)).Length;
      texts = new TextMesh[n];
      until = new float[n];
      for (int i = 0; i < n; i++) {
        texts[i] = root.transform.Find(((GTexPos)i).ToString()).GetComponent<TextMesh>();
        pop((GTexPos)i, -1.0f, string.Empty);
      }
    }
    /// <summary>
    /// A negative time keeps the text until it is replaced.
    /// </summary>
    public static void pop(GTexPos pos, float seconds, string text) {
      texts[(int)pos].text = text;
      until[(int)pos] = seconds < 0.0f ? -1.0f : Time.unscaledTime + seconds;
    }
    public static void pop(GTex tex, string label) {
      pop(GTexPos.Head, 2.0f, events[(int)tex] + label);
    }
    public static void updateFrame() {
      for (int i = 0; i < texts.Length; i++) {
        if (until[i] >= 0.0f && Time.unscaledTime >= until[i]) {
          pop((GTexPos)i, -1.0f, string.Empty);
        }
      }
    }
  } // end class GuiTexter

  /// <summary>
  /// Shows the last few log messages on the root's TextMesh.
  /// </summary>
  public static class GuiLogger {
    private const int lineCount = 4;
    private static TextMesh text;
    private static readonly Queue<string> lines = new Queue<string>();
    private static bool dirty;

    public static void init(GameObject root) {
      text = root.GetComponent<TextMesh>();
      lines.Clear();
      Application.logMessageReceived -= onLog;
      Application.logMessageReceived += onLog;
    }
    public static void updateFrame() {
      if (dirty) {
        dirty = false;
        text.text = string.Join("\n", lines);
      }
    }
    private static void onLog(string condition, string stackTrace, LogType type) {
      lines.Enqueue(condition);
      if (lines.Count > lineCount) {
        lines.Dequeue();
      }
      dirty = true;
    }
  } // end class GuiLogger

  public class GuiDialogs : MonoBehaviour {
    /// <summary>
    /// Closes every dialog.
    /// </summary>
    public void init() {
      foreach (Transform t in transform) {
        t.gameObject.SetActive(false);
      }
    }
  } // end class GuiDialogs
} // end namespace TCar
