/*
 * Scene component that exposes itself as CoinMaster.cm in Awake, sets up its coin lab, pool and
 * router on init, and steps the pool against the player's car object each frame.
 */
using UnityEngine;

namespace TCar {
  public class CoinMaster : MonoBehaviour {
    public static CoinMaster cm;
    public RoadMapper mapper;
    public RoadRouter router;
    public CoinLab lab;
    public CoinPool pool;

    public Sound[] pings;

    void Awake() {
      cm = this;
    }

    public void init() {
      // The lab must be set up before the pool, because CoinPool.init clones lab.coin05.
      lab.init(transform);
      pool.init(transform);
      router.init(transform);

      pings = new Sound[] {
        Sound.CoinPing02,
        Sound.CoinPing03,
        Sound.CoinPing06,
        Sound.CoinPing07
      };
    }

    public void updateFrame() {
      pool.updateFrame(CarMaster.getMyCar().cc.gob);
    }
  } // end class CoinMaster

} // end namespace TCar
