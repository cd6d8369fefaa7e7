/*
 * Fixed pool of goods (32 by default), held in Bons with free and used lists; each good is cloned
 * from the lab template and starts inactive and Free. import rebuilds the lists from saved indices
 * onto those same objects. Each frame, every used good is updated and released once Free, and a
 * cursor steps along the used list.
 */
using UnityEngine;
using TCar.Save;
using System.Collections.Generic;

namespace TCar {

  [System.Serializable]
  public class GoodPool {

    /// <summary>
    /// Points to the most recently constructed pool.
    /// </summary>
    public static GoodPool o = null;

    public int size = 32;
    public Bons<GoodControl> goods;

    public GoodPool() {
      o = this;
    }

    public void init(Transform tm){
      goods = new Bons<GoodControl>();
      goods.init(tm.Find("Pool"), size);
      for (int i = 0; i < size; i++) {
        goods.fill(i, createGood(i, GoodMaster.gm.lab.template.gameObject));
      }
    }

    public void import(SaveGoodPool o){
      goods.free.Clear();
      goods.used.Clear();

      for (int i = 0; i < o.freeGoods.goods.Length; i++) {
        SaveGood ss = o.freeGoods.goods[i];
        // Saved indices must lie within 0 to size-1, since they select existing objects.
        GoodControl gc = goods.items[ss.index];
        gc.import(ss);
        goods.free.AddLast(gc);
      }
      for (int i = 0; i < o.usedGoods.goods.Length; i++) {
        SaveGood ss = o.usedGoods.goods[i];
        GoodControl gc = goods.items[ss.index];
        gc.import(ss);
        goods.used.AddLast(gc);
      }
    }

    // ---------------------------------------------
    // 		Update
    // ---------------------------------------------

    public void updateFrame(){
      processGoods();
      manageGoods();
    }

    private void processGoods(){
      for (LinkedListNode<GoodControl> n = goods.used.First, next; n != null ; n = next) {
        // next is read first so the walk can continue after freeOne releases this good.
        next = n.Next;
        n.Value.update(Timing.dtime);
        if(n.Value.state == GoodState.Free){
          goods.freeOne(n.Value);
        }
      }
    }
    /// <summary>
    /// Moves the cursor one node per frame and back to the head after the end, without processing
    /// the good it lands on.
    /// </summary>
    private void manageGoods(){
      if (goods.node != null) {
        goods.node = goods.node.Next;
      }else{
        goods.node = goods.used.First;
      }
    }


    // ---------------------------------------------
    // 		Element Control
    // ---------------------------------------------

    private GoodControl createGood(int index, GameObject prefab){
      GameObject gob = GameObject.Instantiate(prefab);
      // Index 0 becomes g001; index 31 becomes g032.
      gob.name = "g" + (index + 1).ToString("000");
      gob.transform.parent = goods.transform;
      GoodControl gc = gob.GetComponent<GoodControl>();

      gc.init(index);
      gc.gob.SetActive(false);
      gc.state = GoodState.Free;

      return gc;
    }

  } //end class GoodPool

} // end namespace TCar
