using UnityEngine;
using TCar.Save;

namespace TCar {
  public enum CoinType { None, Copper, Silver, Golden }
  public enum CoinState { Free, Used }

  /// <summary>
  /// A coin of the pool: spins while in play, and is collected by the car that comes within reach.
  /// </summary>
  public class CoinControl : MonoBehaviour {
    public int index;
    public CoinState state;
    public CoinType type;
    public float reach = 1.5f;
    public float spin = 180.0f;
    [HideInInspector] public GameObject gob;

    public void init(int i) {
      index = i;
      gob = gameObject;
    }

    /// <summary>
    /// Takes the saved coin, with the look of the lab coin of its type.
    /// </summary>
    public void import(SaveCoin o) {
      index = o.index;
      state = o.state;
      type = o.type;
      transform.position = o.position;
      CoinControl lab = CoinMaster.cm.lab.getCoin(type);
      if (lab != null) {
        GetComponent<Renderer>().material = lab.GetComponent<Renderer>().material;
      }
      gob.SetActive(state != CoinState.Free);
    }

    public void update(float dt) {
      transform.Rotate(0.0f, spin * dt, 0.0f);
    }

    /// <summary>
    /// Within reach of the source the coin is collected; beyond the pool's survival range it is
    /// given up. Either way it is Free.
    /// </summary>
    public void process(GameObject source) {
      float dist = Vector3.Distance(source.transform.position, transform.position);
      if (dist < reach) {
        Sound[] pings = CoinMaster.cm.pings;
        Sounds.play(pings[Random.Range(0, pings.Length)]);
        Scoring.add(value());
        SparkMaster.spawnSparks(transform.position);
        free();
      } else if (dist > CoinPool.o.rangeSurvive) {
        free();
      }
    }

    /// <summary>
    /// As the lab names say: Coin02, Coin03, Coin05.
    /// </summary>
    private int value() {
      if (type == CoinType.Copper) {
        return 2;
      }
      if (type == CoinType.Silver) {
        return 3;
      }
      if (type == CoinType.Golden) {
        return 5;
      }
      return 0;
    }

    private void free() {
      state = CoinState.Free;
      gob.SetActive(false);
    }
  } // end class CoinControl
} // end namespace TCar
