/*
 * Checks what the camera does while its view is switched with the c key, while the car drives and
 * steers, and while the car reverses. A press of one or two frames counts as short and steps the
 * view; a hold of 30 frames jumps to the inside view or back out. Results are read from
 * CameraControl's watch, its goal and sky camera, and from Play.cam, whose position and rotation
 * are compared against the car.
 */
using UnityEngine;
using Xunit;

namespace TCar.Tests {
  public class CameraTests {
    /// <summary>
    /// Reread on each use, so each assertion sees the watch as it is after the last run.
    /// </summary>
    static CamWatch watch => CameraControl.o.watch;

    [Fact]
    public void cameraFollowsTheDrivingCar() {
      // inside and back out while standing, then drive: the camera settles behind the car
      Play p = new Play().playing().run("key c down", "frames 30", "key c up", "frames 5");
      p.run("key c down", "frames 30", "key c up", "frames 200", "axis Vertical 1", "frames 100");
      Transform car = p.car(0).transform;
      // Full throttle with no steering should keep the car on the z axis, so x stays within 0.01.
      Assert.True(car.position.z > 5.0f && Mathf.Abs(car.position.x) < 0.01f, car.position.ToString());
      // Behind the car means a smaller z, since the car drives towards +z.
      Assert.True(Play.cam.position.z < car.position.z, Play.cam.position + " " + car.position);
      Assert.InRange(Vector3.Distance(Play.cam.position, car.position), 3.0f, 6.0f);
      Assert.True(Play.cam.position.y >= car.position.y + 1.0f);
      // The sky camera is expected to copy the main camera's rotation exactly.
      Assert.Equal(Play.cam.rotation, CameraControl.o.skyCam.transform.rotation);
      Vector3 deco = GameObject.Find("SceneDynamic/Decorator/Ground").transform.position;
      // The decorator ground follows the camera on x and z only; its height is not compared.
      Assert.Equal(new Vector2(Play.cam.position.x, Play.cam.position.z), new Vector2(deco.x, deco.z));

      p.run("axis Horizontal 1", "frames 50");
      // Fifty frames of full right steering should yaw the car by between 10 and 180 degrees.
      Assert.InRange(car.eulerAngles.y, 10.0f, 180.0f);
      // full steering turns the dial a quarter
      Play.near(new Vector3(0, 0, 270), GuiControl.o.icons.dial.symG1.transform.eulerAngles, 0.1f);
    }

    [Fact]
    public void shortPressRotatesAndHoldJumpsInside() {
      Play p = new Play().playing().run("axis Vertical 1", "frames 20");
      // A two-frame press is short, so the view steps from the starting view to Far.
      p.run("key c down", "frames 2", "key c up", "frames 1");
      Assert.Equal(CamView.Far, watch.view1.index);
      Assert.Equal("View: Far", Play.head);

      // A 30-frame hold jumps inside to the InFront view, where the camera takes the car's
      // rotation and sits at the watch offset along the car's up and forward axes.
      p.run("key c down", "frames 30", "key c up", "frames 1");
      Assert.Equal(CamView.InFront, watch.view1.index);
      Transform car = p.car(0).transform;
      Play.near(car.position + car.up * watch.offset.y + car.forward * watch.offset.z, Play.cam.position);
      Assert.Equal(car.rotation, Play.cam.rotation);

      // Each short press inside steps to the next view, which the test expects to be InBack,
      // InBack + 1 and InBack + 2. For example, at i = 1 the camera must face the car's rotation
      // turned 90 degrees about y, within 0.1 degrees.
      float[] turns = { 180, 90, 270 };
      for (int i = 0; i < 3; i++) {
        p.run("key c down", "frames 1", "key c up", "frames 1");
        Assert.Equal(CamView.InBack + i, watch.view1.index);
        Assert.True(Quaternion.Angle(car.rotation * Quaternion.Euler(0, turns[i], 0), Play.cam.rotation) < 0.1f);
      }
      // Holding again while inside leaves for the Far view.
      p.run("key c down", "frames 30", "key c up", "frames 1");
      Assert.Equal(CamView.Far, watch.view1.index);
    }

    [Fact]
    public void reversingLooksBackAndDrivingRestores() {
      Play p = new Play().playing();
      // Switched on here, since the reverse view is tied to this flag.
      CameraControl.o.viewAutoFlip = true;
      p.run("axis Vertical -1", "frames 60");
      Assert.Equal(CamView.LookBack, watch.view1.index);
      p.run("axis Vertical 1", "frames 60");
      Assert.Equal(CamView.Near, watch.view1.index);
    }
  }
}
