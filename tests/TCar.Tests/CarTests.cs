/*
 * Checks fuel use and filling, health hits and the log and frame-rate texts. The fuel test replays
 * the consumption formula frame by frame alongside the game and compares the tank against it.
 * Results come from the car's tank, health and devices, from the played sound list and from texts
 * found in the scene.
 */
using UnityEngine;
using Xunit;

namespace TCar.Tests {
  public class CarTests {
    [Fact]
    public void drivingBurnsFuelAndTheStandingCarKeepsItsTank() {
      Play p = new Play().playing().run("axis Vertical 1");
      CarControl cc = p.car(0), other = p.car(1);
      Vector3 otherPos = other.transform.position;
      // The expected tank starts at 30/60 = 0.5, the same level the standing car is expected to
      // keep.
      float level = 30.0f / 60.0f, pump = other.tank.pump.pos;
      for (int i = 0; i < 200; i++) {
        p.frame();
        // Consumption mixes the speed ratio and the pedal in equal halves. At full speed and full
        // pedal csum is 1, so each frame takes 0.04 * 1 * 0.25 = 0.01 times the frame time.
        float csum = Mathf.Abs(cc.motion.fore.speed) / cc.motion.fore.limit.y * 0.5f + Mathf.Abs(cc.devs.engine.pedal) * 0.5f;
        level -= 0.04f * csum * 0.25f * Host.Game.frameTime;
      }
      // Compared to 4 decimals, so small float drift between the two sums is tolerated.
      Assert.Equal(level, cc.tank.fuel.level, 4);
      Assert.True(level < 0.49f);
      Assert.Equal(0.5f, other.tank.fuel.level);
      Assert.Equal(otherPos, other.transform.position);
      // The standing car is in the Consuming state, yet its level and pump must stay unchanged.
      Assert.Equal(CarTankState.Consuming, other.tank.sm.stateC);
      Assert.Equal(pump, other.tank.pump.pos);

      // reversing burns fuel too, down to an empty tank and no further
      p.run("axis Vertical -1", "frames 20");
      Assert.True(cc.tank.fuel.level < level);
      // Left just above zero, so 20 frames of reversing must clamp the tank at exactly 0.
      cc.tank.setLevel(0.0001f);
      p.run("frames 20");
      Assert.Equal(0.0f, cc.tank.fuel.level);
      // axes stay in -1..1
      Assert.False(p.game.input("axis Vertical NaN"));
      Assert.False(p.game.input("axis Vertical 5"));
      Assert.Equal(-1.0f, cc.devs.engine.pedal);
    }

    [Fact]
    public void fillingTopsUpStepByStepUntilFull() {
      Play p = new Play().playing();
      CarTank tank = p.car(0).tank;
      // Each filling frame adds 1/12 and plays FuelFillUp10 once. At i = 6 the level reaches 0.5 +
      // 6/12 = 1.0.
      for (int i = 1; i <= 6; i++) {
        tank.filling = true;
        p.frame();
        Assert.Equal(0.5f + i / 12.0f, tank.fuel.level, 4);
        Assert.Equal(i, Play.played.FindAll(s => s == "FuelFillUp10").Count);
        p.run("frames 20");
        // After 20 frames the pump colour must match its grade colour for the new level.
        Assert.Equal(tank.pump.grade.color(tank.fuel.level), tank.pump.bcolor);
      }
      // A seventh fill on a full tank gives the full message and FuelFillUp11 instead.
      tank.filling = true;
      p.frame();
      Assert.Equal("Your Car is full !", Play.head);
      Assert.Equal("FuelFillUp11", Play.played[^1]);
      Assert.True(tank.filled);
    }

    [Fact]
    public void aHitLowersHealthAndFlashesTheHeart() {
      Play p = new Play().playing();
      CarHeart gear = p.car(0).health.gear;
      p.car(0).health.reduceBy(0.05f, 0);
      Assert.Equal(0.95f, gear.value, 5);
      Assert.Equal(CarHeartState.Flashy, gear.state);
      float lo = 1, hi = 0;
      // Min and max alpha are tracked over the whole flash, which must swing by more than 0.9
      // before settling at frame index 12.
      for (int i = 0; i < 200 && gear.state == CarHeartState.Flashy; i++) {
        p.frame();
        lo = Mathf.Min(lo, gear.alpha);
        hi = Mathf.Max(hi, gear.alpha);
      }
      Assert.True(hi - lo > 0.9f);
      Assert.Equal(12, gear.fi);
      Assert.Equal(CarHeartState.Normal, gear.state);
      p.frame();
      Assert.Equal(CarHeartState.Sleep, gear.state);
      // A 0.005 hit is expected to leave the value at 0.95 and the heart asleep.
      p.car(0).health.reduceBy(0.005f, 0);
      Assert.Equal(0.95f, gear.value, 5);
      Assert.Equal(CarHeartState.Sleep, gear.state);
    }

    [Fact]
    public void guiShowsTheLogAndTheFrameRate() {
      Play p = new Play().playing();
      Debug.Log("first");
      Debug.LogWarning("second");
      p.run("frames 30");
      Assert.EndsWith("first\nsecond", Play.text("Dialogs/Logger"));
      Assert.Equal("50 fps", Play.text("Frames"));
    }
  }
}
