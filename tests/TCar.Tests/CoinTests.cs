/*
 * Checks the coin pool and scoring. Coins are put in play through the pool's import, the same
 * route a loaded save takes. The tests then run frames and read each coin's state, the pool's used
 * and free lists, the active sparks, the played sounds and the score, which starts at 1000.
 */
using System.Linq;
using TCar.Save;
using UnityEngine;
using Xunit;

namespace TCar.Tests {
  public class CoinTests {
    static Bons<CoinControl> coins => CoinPool.o.coins;

    /// <summary>
    /// A used coin of the given type placed on the x = 0 line at depth z, in front of the car.
    /// </summary>
    static SaveCoin coin(int index, CoinType type, float z) =>
      new SaveCoin { index = index, state = CoinState.Used, type = type, position = new Vector3(0, 0, z) };

    // Coins put in play as Storage does; the others stay free.
    static void put(params SaveCoin[] used) {
      // Enumerable.Range(10, 20) yields indexes 10 to 29, so 20 free coins that never clash with
      // the used indexes below 10.
      SaveCoin[] free = Enumerable.Range(10, 20).Select(i => new SaveCoin { index = i }).ToArray();
      CoinPool.o.import(new SaveCoinPool {
        freeCoins = new SaveCoins { coins = free }, usedCoins = new SaveCoins { coins = used } });
    }

    /// <summary>
    /// Counts only the active spark objects, so sparks that are back in their cloud are not
    /// counted.
    /// </summary>
    static int sparks => SparkMaster.sm.cloud.sparks.Count(s => s.go.activeSelf);

    [Fact]
    public void coinsAreCollectedWithScorePingAndSparks() {
      Play p = new Play().playing();
      // Copper sits under the car, golden 5 ahead and silver 100 away, out of range.
      put(coin(0, CoinType.Copper, 0), coin(1, CoinType.Golden, 5), coin(2, CoinType.Silver, 100));
      CoinControl copper = coins.items[0], golden = coins.items[1];
      for (int i = 0; i < 10 && copper.state == CoinState.Used; i++) p.frame();
      Assert.Equal(CoinState.Free, copper.state);
      Assert.Equal(8, sparks);
      Assert.Single(Play.played, s => s.StartsWith("CoinPing"));
      // Copper raises the score from 1000 to 1002; after the drive, golden brings it to 1007.
      Assert.Equal("1002", Play.text("Score"));
      p.run("frames 76");
      Assert.Equal(0, sparks);

      p.run("axis Vertical 1");
      for (int i = 0; i < 200 && golden.state == CoinState.Used; i++) p.frame();
      Assert.Equal(1007, Scoring.score);
      Assert.Contains("[Score] 1007", p.output.ToString());
    }

    [Fact]
    public void aCoinBeyondRangeGoesBackToThePool() {
      Play p = new Play().playing();
      // Out of range, the silver coin is freed within 5 frames without scoring, so the score stays
      // at 1000.
      put(coin(2, CoinType.Silver, 100));
      p.run("frames 5");
      Assert.Empty(coins.used);
      Assert.Contains(coins.items[2], coins.free);
      Assert.False(coins.items[2].gob.activeSelf);
      Assert.Equal(1000, Scoring.score);
    }

    [Fact]
    public void coinsFreedTogetherLeaveTheOthersUpdated() {
      Play p = new Play().playing();
      put(coin(0, CoinType.Silver, 20), coin(1, CoinType.Silver, 20), coin(2, CoinType.Silver, 20), coin(3, CoinType.Silver, 20));
      // Two neighbouring coins freed before one frame: the frame must drop both from the used list
      // and still update coin 3, so its rotation changes.
      coins.items[0].state = coins.items[1].state = CoinState.Free;
      Quaternion r3 = coins.items[3].transform.rotation;
      p.frame();
      Assert.Equal(new[] { coins.items[2], coins.items[3] }, coins.used);
      Assert.NotEqual(r3, coins.items[3].transform.rotation);
    }
  }
}
