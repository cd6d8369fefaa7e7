// The engine's part: calls Awake, Start, then Update and LateUpdate each 0.02 s frame, and hands
// the user's input lines to the game as the engine would deliver them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using TCar;
using TCar.Menu;

namespace Host {
  /// <summary>
  /// Stands in for the engine loop: start builds and wakes the scene once, frames advances fixed
  /// steps, and input turns text lines into axis, key, click and frame requests, echoing changed
  /// GamePage texts to the output.
  /// </summary>
  public class Game {
    /// <summary>
    /// Fixed step per frame, so 50 frames advance the clock by one second.
    /// </summary>
    public const float frameTime = 0.02f;
    public GameControl control;
    readonly TextWriter output;
    /// <summary>
    /// Filled only in start, in depth-first scene order, so messages reach behaviours in that order
    /// and a component added later gets none.
    /// </summary>
    readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    /// <summary>
    /// Last text printed per TextMesh; a missing entry counts as empty, so a text that starts empty
    /// is not printed.
    /// </summary>
    readonly Dictionary<TextMesh, string> shown = new Dictionary<TextMesh, string>();

    public Game(TextWriter output) {
      this.output = output;
    }

    // edit, where given, changes the scene before it starts.
    public void start(string dataDir, Action edit = null) {
      Time.reset();
      Input.reset();
      Application.persistentDataPath = dataDir;
      control = Scene.build();
      // Runs after the build but before collect, so components the edit adds are still awoken and
      // started.
      edit?.Invoke();
      foreach (GameObject g in GameObject.roots) collect(g.transform);
      // Awake reaches every behaviour before any Start, as in Unity.
      call("Awake");
      call("Start");
      showTexts();
    }

    public void frames(int n) {
      for (int i = 0; i < n; i++) {
        Time.step(frameTime);
        call("Update");
        call("LateUpdate");
        // Closes the input frame only after Update and LateUpdate have both read it.
        Input.endFrame();
        showTexts();
      }
    }

    // One line of the user's input; false when it is not understood.
    public bool input(string line) {
      // Empty entries are dropped, so "frames   10" still gives two words.
      string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
      // A negative count parses, runs no frame, and still prints the status.
      if (w.Length == 2 && w[0] == "frames" && int.TryParse(w[1], out int n)) {
        frames(n);
        output.WriteLine(status());
      } else if (w.Length == 3 && w[0] == "axis" && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) && v >= -1 && v <= 1) {
        Input.setAxis(w[1], v);
      } else if (w.Length == 3 && w[0] == "key" && w[1] == "c" && (w[2] == "down" || w[2] == "up")) {
        Input.setKey(KeyCode.C, w[2] == "down");
      } else if (w.Length >= 2 && w[0] == "click") {
        if (!click(w)) return unknown(line);
        // Texts are printed at once, since a button can change them between frames.
        showTexts();
      } else {
        return unknown(line);
      }
      return true;
    }

    // The scene's buttons.
    bool click(string[] w) {
      switch (w[1]) {
      case "play": MenuCon.play(); return true;
      case "pause": GameCon.togglePause(); return true;
      case "restart": GameCon.toggleRestartAll(); return true;
      case "car": CarMaster.selector.take(1); return true;
      case "aim": CarMaster.selectNext(); return true;
      case "unload":
        // Enum.TryParse is case-sensitive here and also accepts a numeric string.
        if (w.Length != 3 || !Enum.TryParse(w[2], out ItemType it)) return false;
        output.WriteLine("unload " + it + ": " + CarMaster.unloadItem(it));
        return true;
      }
      return false;
    }

    bool unknown(string line) {
      output.WriteLine("unknown input: " + line);
      return false;
    }

    public string status() {
      CarControl cc = CarMaster.getMyCar().cc;
      return "state " + Sim.state + " | mode " + GameCon.mode +
        " | camera " + control.camCon.mainCam.transform.position +
        " | car " + cc.transform.position +
        " | fuel " + cc.tank.fuel.level.ToString("0.0000", CultureInfo.InvariantCulture) +
        " | score " + Scoring.score;
    }

    // Every text under GamePage, printed when it changes.
    void showTexts() {
      foreach (TextMesh tm in texts(GameObject.Find("GamePage").transform)) {
        shown.TryGetValue(tm, out string old);
        if (tm.text != (old ?? "")) {
          shown[tm] = tm.text;
          output.WriteLine("[" + tm.name + "] " + tm.text.Replace("\n", " | "));
        }
      }
    }

    /// <summary>
    /// Pre-order walk: a node's own TextMesh comes before those of its children.
    /// </summary>
    static IEnumerable<TextMesh> texts(Transform t) {
      TextMesh tm = t.GetComponent<TextMesh>();
      if (tm != null) yield return tm;
      foreach (Transform c in t) {
        foreach (TextMesh m in texts(c)) yield return m;
      }
    }

    void collect(Transform t) {
      foreach (Component c in t.gameObject.components) {
        if (c is MonoBehaviour mb) behaviours.Add(mb);
      }
      foreach (Transform c in t) collect(c);
    }

    // As Unity does: the message goes to every behaviour that has the method.
    void call(string message) {
      foreach (MonoBehaviour mb in behaviours) {
        // Type.EmptyTypes picks only the parameterless overload; a private method declared on a
        // base class is not found through the derived type.
        MethodInfo m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        if (m != null) m.Invoke(mb, null);
      }
    }
  }
}
