/*
 * Drives the game through the Play harness with scripted commands ("click", "axis", "frames") and
 * checks car switching and aiming. Each test builds a fresh Play, usually brought to the running
 * game with playing(). It then reads the results from static masters (CarMaster, ObjectMaster,
 * ShellMaster, HomeMaster), from texts and objects found in the scene by path, and from the list
 * of played sound names.
 */
using UnityEngine;
using Xunit;

namespace TCar.Tests {
  public class AimTests {
    /// <summary>
    /// A property rather than a field, so every assertion rereads the footer text as it stands
    /// after the last run.
    /// </summary>
    static string foot1 => Play.text("Dialogs/Texter/Foot1");

    [Fact]
    public void carSwitchWraps() {
      // The Vertical axis stays at 1 after the click because nothing releases it, so the newly
      // taken car 1 is expected to be driving at 6 while car 0 has stopped.
      Play p = new Play().playing().run("axis Vertical 1", "frames 20", "click car", "frames 20");
      // the car left behind stops, the taken one drives
      Assert.Equal(0.0f, p.car(0).motion.fore.speed);
      Assert.Equal(6.0f, p.car(1).motion.fore.speed);
      Assert.True(p.car(1).taken);
      Assert.False(p.car(0).taken);
      Assert.Equal("Selected Car: Blue Van", Play.head);
      Assert.Equal("~ Blue Van ~", Play.text("Dialogs/Texter/Foot2"));
      Assert.Same(p.car(1), CameraControl.o.goal.cc);
      // With only two cars, the second click is expected to hand control back to car 0; the camera
      // goal and CarMaster must follow the switch.
      p.run("click car", "frames 2");
      Assert.True(p.car(0).taken && !p.car(1).taken);
      Assert.Same(p.car(0), CarMaster.getMyCar().cc);
    }

    [Fact]
    public void aimCyclesTheGismosWithLockAndGong() {
      Play p = new Play().playing();
      GuiControl gui = GuiControl.o;
      ShellInfo shell = ShellMaster.getShell(ShellType.AimLock);
      GameObject mark = GameObject.Find("GamePage/Aiming/LockMark");
      string[] labels = { "Blue Van", "Green House", "Old Oak" };
      Sprite[] sprites = { gui.sprites.spriteCar, gui.sprites.spriteHome, gui.sprites.spriteTree };
      // The first three clicks are expected to step through van, house and oak in that order. Each
      // click must show the lock mark, set the AimLock shell's target to the aimed object, move
      // the shell onto it and put the matching sprite on the dial.
      for (int i = 0; i < 3; i++) {
        p.run("click aim", "frames 2");
        Assert.Equal("> " + labels[i] + " <", foot1);
        Assert.True(mark.activeSelf && ShellMaster.activ);
        Transform aimed = ObjectMaster.getMyAimInfo().gob.transform;
        Assert.Same(aimed, shell.target);
        Assert.Equal(aimed.position, shell.transform.position);
        Assert.Same(sprites[i], gui.icons.dial.sym1.sprite);
      }
      // None of the three aims plays a sound; only the step back to the own car sounds the gong.
      Assert.Empty(Play.played);
      // The fourth click lands on Red Truck, car zero, which is expected to hide the mark,
      // deactivate the shell, clear its target and restore the wheel sprite.
      p.run("click aim", "frames 2");
      Assert.Equal("> Red Truck <", foot1);
      Assert.Equal(new[] { "BfxGongAShort01" }, Play.played);
      Assert.False(mark.activeSelf || ShellMaster.activ);
      Assert.Null(shell.target);
      Assert.Same(gui.sprites.spriteWheel, gui.icons.dial.sym1.sprite);
      p.run("click aim", "frames 2");
      Assert.Equal("> Blue Van <", foot1);
    }

    [Fact]
    public void carAimTracksFarThenNear() {
      // Three aim clicks reach the third target, Old Oak in the test above, which lies far from
      // the car at the start.
      Play p = new Play().playing().run("click aim", "click aim", "click aim", "frames 2");
      CarAim caim = CarMaster.caim;
      Assert.Equal(CarAimPos.isFar, caim.pos);
      Assert.True(caim.leaves && caim.change);
      // Cleared by hand so that the later check proves entering was flagged during the drive and
      // not before it.
      caim.enters = false;
      p.run("axis Vertical 1");
      // Capped at 400 frames so that a car that never gets near ends the loop, and the next
      // assertion fails instead of hanging the test.
      for (int i = 0; i < 400 && caim.pos == CarAimPos.isFar; i++) p.frame();
      Assert.Equal(CarAimPos.isNear, caim.pos);
      Assert.True(caim.enters);
      ObjectInfo car = CarMaster.getMyCarInfo(), tree = ObjectMaster.getMyAimInfo();
      // Edge-to-edge gap: the distance between centres minus both radii, which must come out
      // between 1.8 and 2.0.
      float gap = Vector3.Distance(car.gob.transform.position, tree.gob.transform.position) - car.radius - tree.radius;
      Assert.InRange(gap, 1.8f, 2.0f);
    }

    [Fact]
    public void aHomeIsNoCarButAHome() {
      // Two clicks aim at Green House, a home, so getAimCar gives null and logs its complaint,
      // while getAimHome finds home 0.
      Play p = new Play().playing().run("click aim", "click aim", "frames 1");
      Assert.Null(CarMaster.getAimCar());
      Assert.Contains("CarMaster.getAimCar() Aimed Object has no CarController !", p.log);
      Assert.Same(HomeMaster.getHome(0), HomeMaster.getAimHome());
    }
  }
}
