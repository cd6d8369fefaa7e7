using System.Collections.Generic;
using UnityEngine;

namespace TCar {
  public enum PopType { CarGoods }
  public enum PopKind { List }
  public enum PopRun { Atomic }

  [System.Serializable]
  public class PopList {
    public List<ItemType> items = new List<ItemType>();

    public void reset() {
      items.Clear();
    }
    public void add(ItemType it) {
      items.Add(it);
    }
  }

  /// <summary>
  /// Pops goods out of a target in waves: each takes a free good from the pool and throws it.
  /// </summary>
  public class BonPopper : MonoBehaviour {
    public PopList list = new PopList();
    public float throwUp = 4.0f;

    private readonly Queue<PopWave> waves = new Queue<PopWave>();

    public static BonPopper o;

    void Awake() {
      o = this;
    }

    public void init() {
      list.reset();
      waves.Clear();
    }

    /// <summary>
    /// Queues a wave of the list's first count items.
    /// </summary>
    public void newWave(PopType type, PopKind kind, PopRun run, Transform target, int count, float spread, float height) {
      PopWave w = new PopWave();
      w.items = list.items.GetRange(0, count).ToArray();
      w.from = target.position + Vector3.up * height;
      w.spread = spread;
      waves.Enqueue(w);
    }

    public void updateFrame() {
      while (waves.Count > 0) {
        launch(waves.Dequeue());
      }
    }

    /// <summary>
    /// Goods fly out around the start, each landing about spread metres from it.
    /// </summary>
    private void launch(PopWave w) {
      float g = GoodControl.gravity;
      for (int i = 0; i < w.items.Length; i++) {
        GoodControl gc = GoodPool.o.goods.useOne();
        if (gc == null) {
          return;
        }
        gc.setLook(GoodMaster.gm.lab.getGood(w.items[i]));
        float h = w.from.y - gc.ground;
        float flight = (throwUp + Mathf.Sqrt(throwUp * throwUp + 2.0f * g * h)) / g;
        float a = (360.0f * i / w.items.Length + Random.Range(0.0f, 30.0f)) * Mathf.Deg2Rad;
        Vector3 dir = new Vector3(Mathf.Sin(a), 0.0f, Mathf.Cos(a));
        gc.launch(w.from, dir * (w.spread / flight) + Vector3.up * throwUp);
      }
    }

    private class PopWave {
      public ItemType[] items;
      public Vector3 from;
      public float spread;
    }
  } // end class BonPopper

  /// <summary>
  /// Only declared by the masters.
  /// </summary>
  [System.Serializable]
  public class RoadMapper {
  }

  /// <summary>
  /// The route points of a master: the children of its Route object, if it has one.
  /// </summary>
  [System.Serializable]
  public class RoadRouter {
    public List<Vector3> points = new List<Vector3>();

    public void init(Transform master) {
      points.Clear();
      Transform route = master.Find("Route");
      if (route != null) {
        foreach (Transform t in route) {
          points.Add(t.position);
        }
      }
    }
  }
} // end namespace TCar
