/*
 * Holds a car's parts as serializable members, which init links to the car's ObjectInfo and seeds
 * from the stats before the store is set up. StateMaker counts time spent in a state against an
 * optional limit, and ColorGrade blends a colour list by a value in 0..1.
 */
using System.Collections.Generic;
using UnityEngine;
using TCar.Save;

namespace TCar {
  public enum CarAimPos { None, isMe, isNear, isFar }
  public enum CarHeartState { Sleep, Normal, Flashy }
  public enum CarTankState { Consuming, Filling }

  public class CarControl : MonoBehaviour {
    public int index;
    public bool taken;
    public string screenName;
    public int gismoID;
    /// <summary>
    /// Set by init to the car's own object.
    /// </summary>
    [HideInInspector] public GameObject gob;

    public StoreControl store = new StoreControl();
    public CarMotion motion = new CarMotion();
    public CarActions actions = new CarActions();
    public CarDevs devs = new CarDevs();
    public CarWindow window = new CarWindow();
    public CarStats stats = new CarStats();
    public CarHealth health = new CarHealth();
    public CarTank tank = new CarTank();

    /// <summary>
    /// The stats seed health and tank.
    /// </summary>
    public void init(int i) {
      index = i;
      gob = gameObject;
      ObjectInfo oi = GetComponent<ObjectInfo>();
      oi.index = i;
      oi.ocon = this;
      // Runs first, since health and tank are seeded from the values it holds.
      stats.init();
      health.init(this, stats.healthGear, stats.healthBody);
      tank.init(this, stats.fuelNow, stats.fuelCapacity, stats.fuelConsumption);
      store.init();
    }

    public void import(SaveCar o) {
      stats.import(o.stats);
      health.import(o.health);
      tank.import(o.tank);
    }
  } // end class CarControl

  [System.Serializable]
  public class CarMotion {
    public CarAxis fore = new CarAxis();
    public CarAxis turn = new CarAxis();
  }
  [System.Serializable]
  public class CarAxis {
    public float speed;
    public Vector2 limit;
  }
  [System.Serializable]
  public class CarActions {
    public float turnAuto;
    public CarActionItem1 camera = new CarActionItem1();
  }
  [System.Serializable]
  public class CarActionItem1 {
    public bool down;
    public bool hold;
    public bool up;
  }
  [System.Serializable]
  public class CarDevs {
    public CarEngine engine = new CarEngine();
  }
  [System.Serializable]
  public class CarEngine {
    public float pedal;
  }
  [System.Serializable]
  public class CarWindow {
    public Renderer left, right, front, back, normal;
  }

  /// <summary>
  /// A state with the time spent in it; stateC is the state taken at the last updateValues.
  /// </summary>
  [System.Serializable]
  public class StateMaker<T> {
    public T state;
    public T stateC;
    public float time;
    /// <summary>
    /// Negative by default, so a fresh StateMaker never times out.
    /// </summary>
    public float seconds = -1.0f;
    public bool timeout;

    public void setState(T s) {
      setState(s, -1.0f);
    }
    /// <summary>
    /// timeout comes once the state has lasted the seconds; a negative time never ends.
    /// </summary>
    public void setState(T s, float seconds) {
      state = s;
      this.seconds = seconds;
      // Resets time and timeout, so setting the same state again restarts the count.
      time = 0.0f;
      timeout = false;
    }
    public void updateValues() {
      stateC = state;
      // With seconds 2 and a dtime of 0.02, timeout turns true after about 100 calls.
      time += Timing.dtime;
      timeout = seconds >= 0.0f && time >= seconds;
    }
  }

  /// <summary>
  /// Colours spread evenly over 0..1.
  /// </summary>
  [System.Serializable]
  public class ColorGrade {
    public List<Color> cols = new List<Color>();

    public void add(Color c) {
      cols.Add(c);
    }
    public Color color(float t) {
      // A single colour is returned for any t.
      if (cols.Count == 1) {
        return cols[0];
      }
      // With three colours and t = 0.75, f = 1.5 and i = 1, giving halfway between the second and
      // third; t = 1 gives f = 2, i is held at 1, and the lerp returns the last colour.
      float f = Mathf.Clamp01(t) * (cols.Count - 1);
      int i = Mathf.Min((int)f, cols.Count - 2);
      return Color.Lerp(cols[i], cols[i + 1], f - i);
    }
  }
} // end namespace TCar
