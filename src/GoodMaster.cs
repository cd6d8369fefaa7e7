/*
 * Scene component that exposes itself as GoodMaster.gm and sets up lab, pool and router in that
 * order, since the pool clones lab.template. Each frame it forwards to the pool.
 */
using UnityEngine;

namespace TCar {
  public class GoodMaster : MonoBehaviour {

    public static GoodMaster gm;

    public Camera mainCamera;
    public RoadMapper mapper;
    public RoadRouter router;
    public GoodLab lab;
    public GoodPool pool;

    void Awake() {
      gm = this;
    }

    public void init() {
      lab.init(transform);
      pool.init(transform);
      router.init(transform);
    }

    public void updateFrame() {
      pool.updateFrame();
    }
  } // end class GoodMaster

} // end namespace TCar
