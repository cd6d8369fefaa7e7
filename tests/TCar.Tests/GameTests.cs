/*
 * Checks the game's life cycle: start-up into the paused menu, pause and resume, restart, and a
 * pause asked for during warm-up. State is read from Sim, GameCon, Time, the canvas and its
 * cameras, and the head messages, either one by one or in the order they reach the output.
 */
using TCar.Menu;
using UnityEngine;
using Xunit;

namespace TCar.Tests {
  public class GameTests {
    static bool startShown => GameObject.Find("MenuPage/Start").activeSelf;

    [Fact]
    public void startEndsPausedInTheMenuOnCarZero() {
      // No playing() here, so the start is observed as is.
      Play p = new Play().run("frames 10");
      string o = p.output.ToString();
      int sel = o.IndexOf("[Head] Selected Car: Red Truck"), run = o.IndexOf("[Head] Game Running >>");
      // The index checks force all three head messages to appear, and in this order; o is printed
      // when the check fails.
      Assert.True(sel >= 0 && sel < run && run < o.IndexOf("[Head] Game Paused ::"), o);
      Assert.Contains("[Foot2] ~ Red Truck ~", o);
      Assert.Contains("[Foot1] > Red Truck <", o);
      Assert.Equal(SimState.isPaused, Sim.state);
      Assert.Equal(GameMode.InMenu, GameCon.mode);
      Assert.True(startShown);
      Assert.Same(p.car(0), CameraControl.o.goal.cc);
    }

    [Fact]
    public void playPausesAndResumes() {
      Play p = new Play().playing();
      GuiCanvas canvas = GuiControl.o.canvas;
      Assert.Equal("Game Running >>", Play.head);
      Assert.Equal(GameMode.InGame, GameCon.mode);
      Assert.Equal(SimState.isRunning, Sim.state);
      Assert.Equal(1.0f, Time.timeScale);
      Assert.False(startShown);
      Assert.True(canvas.mainCam.enabled && canvas.skyCam.enabled);

      // One frame after the click is enough to pass isCooling1.
      p.run("click pause").frame();
      // isCooling1 took its screenshot, stopped the time and the cameras; isCooling2 fades.
      Assert.Equal(SimState.isCooling2, Sim.state);
      Assert.Equal("ScreenShot", canvas.shotPlane.material.mainTexture.name);
      Assert.Equal(0.0f, Time.timeScale);
      Assert.False(canvas.mainCam.enabled || canvas.skyCam.enabled);
      Assert.Equal("Game Paused ::", Play.head);
      Vector3 pos = Play.cam.position;
      // Sixty frames of throttle while paused must neither move the camera nor stop the fade from
      // reaching isPaused.
      p.run("axis Vertical 1", "frames 60");
      Assert.Equal(SimState.isPaused, Sim.state);
      Assert.True(canvas.fadedOut());
      Assert.True(canvas.shotPlane.gameObject.activeSelf);
      // While paused the GUI camera draws the menu layer; after resuming it must not.
      Assert.NotEqual(0, GuiControl.o.guiCam.cullingMask & LayerMasks.onlyMenu);
      Assert.Equal(pos, Play.cam.position);

      p.run("click pause", "frames 10");
      Assert.Equal(SimState.isRunning, Sim.state);
      Assert.Equal(0, GuiControl.o.guiCam.cullingMask & LayerMasks.onlyMenu);
      Assert.NotEqual(pos, Play.cam.position);
    }

    [Fact]
    public void restartGoesBackToTheMenu() {
      new Play().playing().run("axis Vertical 1", "frames 20", "click restart", "frames 5");
      // After the restart the camera is expected at the MenuPos6 marker, back in the menu.
      Play.near(GameObject.Find("SceneDynamic/Cameras/MenuPos6").transform.position, Play.cam.position);
      Assert.Equal(GameMode.InMenu, GameCon.mode);
      Assert.True(startShown);
    }

    [Fact]
    public void pauseAskedWhileWarmingWaitsForTheRunningGame() {
      // Start asks for the pause while Sim is still warming.
      Play p = new Play().frame();
      Assert.Equal(SimState.isRunning, Sim.state);
      Assert.True(GameCon.swapPause);
      p.frame();
      Assert.False(GameCon.swapPause);
      Assert.Equal(SimState.isCooling2, Sim.state);
      p.run("frames 60");
      Assert.Equal(SimState.isPaused, Sim.state);
    }
  }
}
