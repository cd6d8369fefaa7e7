/*
 * Static hub for the player's car. CarMaster forwards car queries to a CarSelector, which holds
 * the chosen car, and updates a CarAim, which classifies the aimed object relative to that car.
 * Each frame it also turns dumped store items into a spawner wave and rotates the steering dial
 * icon. init must run before updateFrame, because init sets the GUI references and the aim state.
 * Almost every method reads selector.getMyCar(), so CarSelector.take must already have picked a
 * car.
 */
using UnityEngine;
using TCar.Save;
using System.Collections.Generic;

namespace TCar {
  public class CarMaster {
    private static GuiControl gc;
    private static GuiAiming gaim;

    public CarMaster() {

    }

    public static CarAim caim = new CarAim();
    public static CarSelector selector = new CarSelector();

    public static void init() {
      gc = GuiControl.o;
      gaim =  GuiAiming.o;
      caim.init();
    }

    public static void updateFrame() {
      caim.updateStates();
      animateIconDialog();
      checkInventory();
    }

    public static void import(SaveSelects o) {
      selector.import(o.saveSeltor);
    }

    /// <summary>
    /// Runs every frame, but only rebuilds the spawner list and starts a wave when the store's
    /// useChange() reports true. The wave size is the number of entries just written.
    /// </summary>
    private static void checkInventory() {
      StoreControl store = getMyCar().cc.store;
      if (store.useChange()) {
        writeSpawnerList(store);
        startBonWave(BonPopper.o.list.items.Count);
      }
    }

    /// <summary>
    /// Adds one list entry per dumped unit of each of the first ibrowse.count store items. For
    /// example, item 0 dumped 2 and item 1 dumped 1 gives [type0, type0, type1] and a wave of 3.
    /// </summary>
    private static void writeSpawnerList(StoreControl store) {
      // Reset first so that entries from an earlier wave are not counted again.
      BonPopper.o.list.reset();
      for (int i = 0; i < store.ibrowse.count; i++) {
        for (int j = 0; j < store.items[i].dumped; j++) {
          ItemType it = store.items[i].icon.type;
          BonPopper.o.list.add(it);
        }
      }
    }

    private static void startBonWave(int count) {
      GameCar gcar = getMyCar();
      Transform target = gcar.cc.transform;
      // The spawn height sits 0.3 above the car's heights.y.
      float height = gcar.oi.heights.y + 0.3f;
      BonPopper.o.newWave(PopType.CarGoods, PopKind.List, PopRun.Atomic, target, count, 4, height);
    }

    /// <summary>
    /// Cycles the aim through the chooser's gismos. With 3 gismos and gismoID 2, gismos[2] is aimed
    /// and gismoID becomes 0, so the next call starts over; take() also resets gismoID to 0.
    /// </summary>
    public static void selectNext() {
      CarControl cc = selector.getMyCar().cc;
      // The modulo keeps a stored gismoID in range even when it is not below the gismo count.
      int newgi = cc.gismoID % gaim.chooser.gismos.Length;

      ObjectMaster.selectAimGi(gaim.chooser.gismos[newgi].info);
      ObjectMaster.lockOn(2);

      cc.gismoID = (newgi + 1) % gaim.chooser.gismos.Length;
    }

    /// <summary>
    /// Returns null, with a warning, when the aimed object is not of class Cars, so callers must
    /// check the result.
    /// </summary>
    public static CarControl getAimCar() {
      ObjectInfo oi = ObjectMaster.getMyAimInfo();
      CarControl cc = oi.oclass == (ObjectClass.Cars) ? (CarControl)oi.ocon : null;
      if (cc == null) {
        Debug.LogWarning("CarMaster.getAimCar() Aimed Object has no CarController !");
      }
      return cc;
    }

    public static GameCar getMyCar () {
      return selector.getMyCar();
    }

    public static ObjectInfo getMyCarInfo() {
      return selector.getMyCar().oi;
    }

    public static bool isMyCar(ObjectInfo oi) {
      return selector.isMyCar(oi);
    }

    public static GameCar getGameCar(int cid) {
      return (CarsControl.o.cars[cid]);
    }

    public static CarControl getCarCon(int cid) {
      return (CarsControl.o.cars[cid].cc);
    }

    public static bool unloadItem(ItemType type) {
      return selector.getMyCar().cc.store.unloadItem(type);
    }

    /// <summary>
    /// The parameter hides the static gc field. Items succeed only if the store accepts them, and a
    /// text pops either way. Gems always succeed. Any other group returns false with no text.
    /// </summary>
    public static bool collectGood(GoodControl gc) {
      bool success = false;

      if (gc.group == GoodGroup.Items) {
        success = selector.getMyCar().cc.store.loadGood(gc);
        if (success) {
          GuiTexter.pop(GTex.ItemLoaded, gc.label);
        }
        if (!success) {
          GuiTexter.pop(GTex.ItemBlocked, gc.label);
        }
      }

      if (gc.group == GoodGroup.Gems) {
        success = true;
        GuiTexter.pop(GTex.GoodCollected, gc.label);
      }

      return success;
    }

    //
    // GUI
    //
    private static void animateIconDialog() {
      // Maps steering to a dial angle: turn speed plus auto turn, as a share of turn.limit.y,
      // times 90. For example, 0.5 plus 0 over a limit of 1 gives 45, which becomes a z rotation
      // of -45 degrees.
      if (ObjectMaster.selector.isMyCar) {
        CarControl cc = selector.getMyCar().cc;
        float angle = (cc.motion.turn.speed + cc.actions.turnAuto) / cc.motion.turn.limit.y;
        angle = angle * 90;
        gc.icons.dial.symG1.transform.eulerAngles = new Vector3(0, 0, -angle);
      }
    }
  } // end class CarMaster

  /// <summary>
  /// Tracks where the aimed object lies relative to the player's car (isMe, isNear or isFar) and
  /// keeps the previous frame's value in pos0 to detect changes.
  /// </summary>
  public class CarAim {
    public CarAim() {

    }
    public CarAimPos pos;
    public CarAimPos pos0;
    public bool change;
    public bool enters;
    public bool leaves;

    public void init() {
      pos = CarAimPos.None;
      pos0 = CarAimPos.None;
      change = false;
      enters = false;
      leaves = false;
    }

    public void import(SaveAim o) {
      pos = o.pos;
      pos0 = o.pos0;
      change = o.change;
      enters = o.enters;
      leaves = o.leaves;
    }

    public void updateStates() {
      ObjectInfo aim = ObjectMaster.getMyAimInfo();
      ObjectInfo car = CarMaster.getMyCarInfo();
      // Returns early and leaves every field untouched if either info is null.
      if (!assumption(aim, car)) {return;}

      // The same class and index means the player is aiming at its own car.
      bool equal = (aim.oclass == car.oclass) & (aim.index == car.index);
      int jd = 0;

      if (equal) {
        pos = CarAimPos.isMe;
        jd = 2;
      } else {
        float distc = Vector3.Distance(car.gob.transform.position, aim.gob.transform.position);
        // Measures the gap between surfaces. Centres 5 apart with radii 1.5 and 1 give 2.5, which
        // is not below 2, so the result is isFar.
        float distr = distc - car.radius - aim.radius;
        bool near = distr < 2;
        if (near) {
          pos = CarAimPos.isNear;
          jd = 2;
        } else {
          pos = CarAimPos.isFar;
          jd = 1;
        }
      }

      // The flags are only set here and never cleared, so they stay true until init or import
      // resets them. isMe and isNear set enters; isFar sets leaves.
      if (pos != pos0) {
        change = true;
        if (jd == 1) {leaves = true;}
        if (jd == 2) {enters = true;}
      }

      pos0 = pos;
    }

    private bool assumption(ObjectInfo oi1, ObjectInfo oi2) {
      // The non-short-circuit | evaluates both operands; if either info is null the method logs an
      // error and returns false.
      if (!(oi1 == null | oi2 == null)) {
        return true;
      }
      Debug.LogError("CarMaster.MyCar() Some ObjectInfo is null !");
      return false;
    }

  } // end class CarAim

  /// <summary>
  /// Holds the player's car index into CarsControl.o.cars, the previous index, and a change flag
  /// that useChange consumes.
  /// </summary>
  public class CarSelector {
    public int index;
    public int index0;
    public bool change;

    public GameCar myCar;

    private List<GameCar> cars;

    public CarSelector() {

    }

    /// <summary>
    /// Must run before take, which reads the cars list cached here.
    /// </summary>
    public void init(int indexStart) {
      index = indexStart;
      index0 = indexStart;
      change = true;

      cars = CarsControl.o.cars;
    }

    public void import(SaveSeltor o) {
      index = o.index;
      index0 = o.index0;
      change = o.change;
      myCar = CarMaster.getGameCar(o.index);
    }

    /// <summary>
    /// Wraps the index by delta, makes that car the player's car and aims at it with the lock off.
    /// It then marks only that car as taken, resets every car's four window colours to the normal
    /// colour, and points the camera at it.
    /// </summary>
    public void take(int delta) {
      updateIndex(delta);

      myCar = cars[index];
      ObjectMaster.updateCurNames(1, myCar.cc.screenName);
      ObjectMaster.selectAimOi(myCar.oi);
      ObjectMaster.lockOff();

      for (var i = 0; i < cars.Count; i++) {
        CarControl cc = cars[i].cc;
        cc.taken = (cc.index == index);
        cc.window.left.material.color = cc.window.normal.material.color;
        cc.window.right.material.color = cc.window.normal.material.color;
        cc.window.front.material.color = cc.window.normal.material.color;
        cc.window.back.material.color = cc.window.normal.material.color;
      }

      CameraControl.o.setGoal(myCar, myCar.oi.radius);
      // Restarts selectNext at the first gismo for the new car.
      myCar.cc.gismoID = 0;
    }

    public GameCar getMyCar() {
      return myCar;
    }

    /// <summary>
    /// Returns true for an info of type CarMe or of class Cars at the selected index; a null info
    /// gives false.
    /// </summary>
    public bool isMyCar(ObjectInfo oi) {
      if (oi != null) {
        if (oi.otype == (ObjectType.CarMe)) {
          return true;
        }
        if (oi.oclass == (ObjectClass.Cars) & oi.index == index) {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Read-and-clear: returns true once per change.
    /// </summary>
    public bool useChange() {
      bool res = change;
      change = false;
      return res;
    }

    private void updateIndex(int delta) {
      index0 = index;
      // Wraps forward. For example, with 3 cars, index 2 and delta 1, the new index is 0 and
      // change is true; a delta of 0 leaves change false.
      index = ((index + delta)%cars.Count);
      change = (index != index0);
    }

  } // end class CarSelector
} // end namespace TCar
