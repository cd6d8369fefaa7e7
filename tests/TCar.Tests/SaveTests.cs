/*
 * Builds a save by hand, writes it as save.json into a fresh temp directory and starts the game on
 * that directory, then checks that each saved value turns up in the live cars, pools, homes and
 * camera. The same game is then driven and restarted to show that a change made after the import
 * survives the restart. A second test starts on an empty directory and checks that the scene's own
 * values are used and nothing is logged.
 */
using System.IO;
using System.Linq;
using TCar.Save;
using UnityEngine;
using Xunit;

namespace TCar.Tests {
  public class SaveTests {
    /// <summary>
    /// Each coin takes its index from the argument and sits at (i, 0, 20), so coins(3, 7) yields
    /// two used silver coins at x 3 and x 7.
    /// </summary>
    static SaveCoin[] coins(params int[] ix) => ix.Select(i => new SaveCoin {
      index = i, state = CoinState.Used, type = CoinType.Silver, position = new Vector3(i, 0, 20) }).ToArray();

    static SaveHeart heart(float value) => new SaveHeart { no = 1, value = value, fcount = 12, fival = 0.2f };

    // A save as the game would write it: car 1 selected, a few coins, a never-used good, a landed good, two homes.
    static string saveDir() {
      // Car 1 differs from car 0 in fuelNow, fuel level, hearts and tank state, so the asserts can
      // tell which car took the saved values.
      SaveGame save = new SaveGame {
        cam = new SaveCam { tm = new SaveTm { position = new Vector3(1, 7, -3), rotation = Quaternion.Euler(20, 40, 0) } },
        selects = new SaveSelects { saveSeltor = new SaveSeltor { index = 1, index0 = 0, change = true } },
        aim = new SaveAim { pos = CarAimPos.isFar, pos0 = CarAimPos.isFar, leaves = true },
        coinPool = new SaveCoinPool { freeCoins = new SaveCoins { coins = coins(0, 1, 2, 4) }, usedCoins = new SaveCoins { coins = coins(3, 7) } },
        goodPool = new SaveGoodPool { freeGoods = new SaveGoods { goods = new[] { new SaveGood { index = 0 } } }, usedGoods = new SaveGoods { goods = new[] {
          new SaveGood { index = 5, state = GoodState.Landed, type = GoodType.GemStar5, position = new Vector3(9, 0, 9) } } } },
        homes = new SaveHomes { homes = new[] { new SaveHome { protect = 2, maintain = 1 }, new SaveHome { protect = 3, maintain = 3 } } },
        cars = new[] {
          new SaveCar { stats = new SaveStats { fuelNow = 30, fuelCapacity = 60 }, health = new SaveHealth { gear = heart(1), body = heart(1) },
            tank = new SaveTank { fuel = new SaveFuel { capacity = 60, consumption = 0.04f, level = 0.5f }, pump = new SavePump() } },
          new SaveCar { stats = new SaveStats { fuelNow = 15, fuelCapacity = 60 }, health = new SaveHealth { gear = heart(0.7f), body = heart(0.4f) },
            tank = new SaveTank { state = CarTankState.Filling, stateC = CarTankState.Filling, filledAt = 0.995f,
              fuel = new SaveFuel { capacity = 60, consumption = 0.04f, level = 0.25f }, pump = new SavePump { pos = 0.5f } } } }
      };
      string dir = Play.emptyDir();
      // The file goes into the directory that Play hands to game.start, and the first test reads
      // the saved values back from the game once it is running.
      File.WriteAllText(Path.Combine(dir, "save.json"), JsonUtility.ToJson(save));
      return dir;
    }

    [Fact]
    public void aSaveIsLoadedAndImportedOnce() {
      // Ten frames pass before the menu is left, and the asserts read the state right after the
      // click.
      Play p = new Play(saveDir()).run("frames 10", "click play");
      Assert.Same(p.car(1), CarMaster.getMyCar().cc);
      Assert.Equal(1, CarMaster.selector.index);
      // Position is compared within a distance of 0.01, and rotation by the angle between the two
      // quaternions in degrees.
      Play.near(new Vector3(1, 7, -3), Play.cam.position);
      Assert.True(Quaternion.Angle(Quaternion.Euler(20, 40, 0), Play.cam.rotation) < 0.01f);
      Assert.Equal(CarAimPos.isFar, CarMaster.caim.pos);
      Assert.Equal(new[] { 0, 1, 2, 4 }, CoinPool.o.coins.free.Select(c => c.index));
      Assert.Equal(new[] { 3, 7 }, CoinPool.o.coins.used.Select(c => c.index));
      Assert.Equal(0, GoodPool.o.goods.free.Single().index);
      GoodControl good = GoodPool.o.goods.used.Single();
      // The group is not in the save, so Gems must come from the game for the type GemStar5.
      Assert.Equal((5, GoodType.GemStar5, GoodGroup.Gems), (good.index, good.type, good.group));
      // The homes are matched by their order in HomeMaster.hcons, which Play cleared before the
      // start.
      Assert.Equal(new[] { (2, 1), (3, 3) }, HomeMaster.hcons.Select(h => (h.protect, h.maintain)));
      CarControl cc = p.car(1);
      Assert.Equal(0.25f, cc.tank.fuel.level);
      Assert.Equal((0.7f, 0.4f), (cc.health.gear.value, cc.health.body.value));
      Assert.Equal(CarTankState.Filling, cc.tank.sm.state);
      Assert.Equal(15, cc.stats.fuelNow);

      // the imported car is the one driven, and the camera follows it
      Vector3 car0 = p.car(0).transform.position;
      // Fifty frames with the vertical axis at 1 must carry car 1 past z 12 while car 0 stays
      // exactly where it was.
      p.run("axis Vertical 1", "frames 50");
      Assert.True(cc.transform.position.z > 12.0f, cc.transform.position.ToString());
      Assert.Equal(car0, p.car(0).transform.position);
      Assert.Same(cc, CameraControl.o.goal.cc);
      Assert.Equal("~ Blue Van ~", Play.text("Dialogs/Texter/Foot2"));

      // If the restart imported the save again, the level would be 0.25 again, so reading 0.1
      // afterwards shows the save was applied only once.
      cc.tank.fuel.level = 0.1f;
      p.run("frames 10", "click restart", "frames 5", "click play", "frames 5");
      Assert.Equal(GameMode.InGame, GameCon.mode);
      Assert.Equal(0.1f, cc.tank.fuel.level);
    }

    [Fact]
    public void withoutASaveTheSceneValuesPlay() {
      Play p = new Play().playing();
      // With no save.json in the data directory, Storage.data stays null.
      Assert.Null(Storage.data);
      Assert.Empty(p.log);
      Assert.Same(p.car(0), CarMaster.getMyCar().cc);
      Assert.Equal(0.5f, p.car(0).tank.fuel.level);
      // The scene's pool has 100 free coins, against the four free coins the save would give.
      Assert.Equal(100, CoinPool.o.coins.free.Count);
    }
  }
}
