using System.Collections.Generic;
using UnityEngine;

namespace TCar {
  [System.Serializable]
  public class GameCar {
    public CarControl cc;
    public ObjectInfo oi;
  }

  /// <summary>
  /// All cars of the scene; drives the taken one from the player's mover.
  /// </summary>
  public class CarsControl : MonoBehaviour {
    public List<GameCar> cars = new List<GameCar>();
    [HideInInspector] public GuiMover mover;

    public static CarsControl o;

    void Awake() {
      o = this;
    }

    /// <summary>
    /// One GameCar per child with a CarControl, in child order.
    /// </summary>
    public void init() {
      cars.Clear();
      foreach (Transform t in transform) {
        CarControl cc = t.GetComponent<CarControl>();
        if (cc != null) {
          cc.init(cars.Count);
          cars.Add(new GameCar { cc = cc, oi = t.GetComponent<ObjectInfo>() });
        }
      }
    }

    public void updateFrame() {
      float dt = Timing.dtime;
      for (int i = 0; i < cars.Count; i++) {
        CarControl cc = cars[i].cc;
        if (cc.taken && GameCon.mode == GameMode.InGame) {
          applyMover(cc);
        } else {
          // Nobody drives a car that is not taken, nor any car in the menu.
          cc.devs.engine.pedal = 0.0f;
          cc.motion.turn.speed = 0.0f;
        }
        CarAxis fore = cc.motion.fore;
        CarAxis turn = cc.motion.turn;
        // limit.y is the top speed, limit.x the change of speed per second.
        fore.speed = Mathf.MoveTowards(fore.speed, cc.devs.engine.pedal * fore.limit.y, fore.limit.x * dt);
        // The car turns only as much as it rolls.
        float yaw = (turn.speed + cc.actions.turnAuto) * (fore.speed / fore.limit.y) * dt;
        cc.transform.Rotate(0.0f, yaw, 0.0f);
        cc.transform.position += cc.transform.forward * fore.speed * dt;
        cc.tank.updateFrame();
        cc.health.updateFrame();
      }
      CameraControl.o.goal.updateSpeed();
    }

    private void applyMover(CarControl cc) {
      mover.read();
      cc.devs.engine.pedal = mover.pedal;
      cc.motion.turn.speed = mover.steer * cc.motion.turn.limit.y;
      cc.actions.camera = mover.camera;
      CameraControl.o.applyInputs(cc.actions.camera);
    }
  } // end class CarsControl
} // end namespace TCar
