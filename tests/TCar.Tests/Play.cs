using System;
using System.Collections.Generic;
using System.IO;
using Host;
using TCar;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TCar.Tests {
  // The host's game, started afresh, with its output and the log kept for the test.
  public class Play {
    public readonly StringWriter output = new StringWriter();
    public readonly List<string> log = new List<string>();
    public readonly Game game;

    public Play(string dataDir = null, Action edit = null) {
      Debug.quiet = true;
      // The game starts once per process; the registries that never clear are cleared here.
      HomeMaster.hcons.Clear();
      PersonMaster.pcons.Clear();
      GameCon.swapPause = GameCon.swapMode = GameCon.restartAll = false;
      Application.logMessageReceived += (c, s, t) => log.Add(c);
      game = new Game(output);
      game.start(dataDir ?? emptyDir(), edit);
    }

    public static string emptyDir() {
      string dir = Path.Combine(Path.GetTempPath(), "tcar-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      return dir;
    }

    public Play run(params string[] lines) {
      foreach (string line in lines) Assert.True(game.input(line), line);
      return this;
    }

    // Started, then out of the menu and running.
    public Play playing() => run("frames 10", "click play", "frames 10");

    public Play frame() => run("frames 1");

    public CarControl car(int i) => CarsControl.o.cars[i].cc;

    public static string text(string path) => GameObject.Find("GamePage/" + path).GetComponent<TextMesh>().text;

    public static string head => text("Dialogs/Texter/Head");

    public static List<string> played => GameControl.o.audioCon.source.played;

    public static Transform cam => CameraControl.o.mainCam.transform;

    public static void near(Vector3 a, Vector3 b, float tolerance = 0.01f) =>
      Assert.True(Vector3.Distance(a, b) < tolerance, a + " != " + b);
  }
}
