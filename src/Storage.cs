/*
 * Reads save.json from the persistent data folder into data, or leaves data null when there is no
 * file. import runs once per init and hands each part its section in a fixed order: camera, car
 * selection, a reselect of the imported car, aim, coin and good pools, homes, then each car by
 * index.
 */
using System.IO;
using UnityEngine;

namespace TCar.Save {
  /// <summary>
  /// The saved game: read at start, handed to the parts once when the player leaves the menu.
  /// </summary>
  public static class Storage {
    public static SaveGame data;
    private static bool imported;

    public static void init() {
      data = null;
      // Clearing imported lets a fresh init load and import again.
      imported = false;
      string path = Path.Combine(Application.persistentDataPath, "save.json");
      if (File.Exists(path)) {
        // JsonUtility fills public fields only. Fields that are missing from the file keep their
        // defaults.
        data = JsonUtility.FromJson<SaveGame>(File.ReadAllText(path));
      }
    }

    public static void import() {
      // With no save, or after one import, the call does nothing, so leaving the menu again does
      // not reapply old state.
      if (data == null || imported) {
        return;
      }
      // The flag is set before the parts are called, so if a part throws midway, a second attempt
      // is still blocked.
      imported = true;
      CameraControl.o.import(data.cam);
      CarMaster.import(data.selects);
      // take(0) reselects the imported car: taken flags, names and camera goal.
      CarMaster.selector.take(0);
      CarMaster.caim.import(data.aim);
      CoinPool.o.import(data.coinPool);
      GoodPool.o.import(data.goodPool);
      HomeMaster.import(data.homes);
      // Cars are matched by position. data.cars[i] goes to car i, and the loop length comes from
      // the save, so the save must hold no more cars than CarMaster has.
      for (int i = 0; i < data.cars.Length; i++) {
        CarMaster.getCarCon(i).import(data.cars[i]);
      }
    }
  } // end class Storage

  /// <summary>
  /// Every saved class is marked Serializable, and nested ones need the mark too, or JsonUtility
  /// skips them.
  /// </summary>
  [System.Serializable]
  public class SaveGame {
    public SaveCam cam;
    public SaveSelects selects;
    public SaveAim aim;
    public SaveCoinPool coinPool;
    public SaveGoodPool goodPool;
    public SaveHomes homes;
    public SaveCar[] cars;
  }

  [System.Serializable]
  public class SaveCam {
    public SaveTm tm;
  }
  [System.Serializable]
  public class SaveTm {
    public Vector3 position;
    public Quaternion rotation;
  }

  [System.Serializable]
  public class SaveSelects {
    public SaveSeltor saveSeltor;
  }
  [System.Serializable]
  public class SaveSeltor {
    public int index, index0;
    public bool change;
  }
  [System.Serializable]
  public class SaveAim {
    public CarAimPos pos, pos0;
    public bool change, enters, leaves;
  }

  [System.Serializable]
  public class SaveCoinPool {
    /// <summary>
    /// Free and used coins are kept as separate arrays, so each coin's list membership is restored
    /// along with its state.
    /// </summary>
    public SaveCoins freeCoins, usedCoins;
  }
  [System.Serializable]
  public class SaveCoins {
    public SaveCoin[] coins;
  }
  [System.Serializable]
  public class SaveCoin {
    public int index;
    public CoinState state;
    public CoinType type;
    public Vector3 position;
  }

  [System.Serializable]
  public class SaveGoodPool {
    public SaveGoods freeGoods, usedGoods;
  }
  [System.Serializable]
  public class SaveGoods {
    public SaveGood[] goods;
  }
  [System.Serializable]
  public class SaveGood {
    public int index;
    /// <summary>
    /// States and types are written as enum numbers, so inserting or reordering members of
    /// GoodState or GoodType changes what older save files mean.
    /// </summary>
    public GoodState state;
    public GoodType type;
    public Vector3 position, velocity;
  }

  [System.Serializable]
  public class SaveHomes {
    public SaveHome[] homes;
  }
  [System.Serializable]
  public class SaveHome {
    public int protect, maintain;
  }

  [System.Serializable]
  public class SaveCar {
    public SaveStats stats;
    public SaveHealth health;
    public SaveTank tank;
  }
  [System.Serializable]
  public class SaveStats {
    public float fuelNow, fuelCapacity, fuelConsumption;
    public float cargoLoaded, cargoCapacity;
    public float healthGear, healthBody, healthPower;
  }
  [System.Serializable]
  public class SaveHealth {
    public SaveHeart gear, body;
  }
  [System.Serializable]
  public class SaveHeart {
    public int no;
    public float value;
    public int fi, fcount;
    public float fy, ftime, fival;
    public CarHeartState state;
  }
  [System.Serializable]
  public class SaveTank {
    public CarTankState state, stateC;
    public bool connected, filling, filled;
    public float filledAt;
    public SaveFuel fuel;
    public SavePump pump;
  }
  [System.Serializable]
  public class SaveFuel {
    public float capacity, consumption, level;
  }
  [System.Serializable]
  public class SavePump {
    public float pos, vel;
  }
} // end namespace TCar.Save
