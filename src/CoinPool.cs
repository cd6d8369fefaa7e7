/*
 * Fixed pool of coin objects, held in a Bons container with free and used lists. init clones size
 * coins from the lab's coin05 template, all inactive and Free. import rebuilds both lists from
 * saved indices onto those same objects. Each frame, every used coin is updated and released once
 * its state turns Free; then one used coin at a time is processed against a source object. show
 * mirrors the counts for inspection.
 */
using UnityEngine;
using TCar.Save;
using System.Collections.Generic;

namespace TCar {

  [System.Serializable]
  public class CoinPool {
    /// <summary>
    /// Points to the most recently constructed pool.
    /// </summary>
    public static CoinPool o = null;

    public int size = 100;
    public float startCharge;
    public float rangeCharge;
    public float rangeSurvive;

    public CoinPoolShow show;
    public Bons<CoinControl> coins;

    public CoinPool() {
      o = this;
    }

    public void init(Transform tm){
      coins = new Bons<CoinControl>();
      coins.init(tm.Find("Pool"), size);
      for (int i = 0; i < size; i++) {
        // Needs CoinMaster.cm and its lab to be initialised already.
        coins.fill(i, createCoin(i, CoinMaster.cm.lab.coin05.gameObject));
      }
    }

    public void import(SaveCoinPool o){
      coins.free.Clear();
      coins.used.Clear();

      for (int i = 0; i < o.freeCoins.coins.Length; i++) {
        SaveCoin ss = o.freeCoins.coins[i];
        // Saved indices select existing pooled objects, so import creates no new coins.
        CoinControl cc = coins.items[ss.index];
        cc.import(ss);
        coins.free.AddLast(cc);
      }
      for (int i = 0; i < o.usedCoins.coins.Length; i++) {
        SaveCoin ss = o.usedCoins.coins[i];
        CoinControl cc = coins.items[ss.index];
        cc.import(ss);
        coins.used.AddLast(cc);
      }
    }


    // ---------------------------------------------
    // 		Update
    // ---------------------------------------------

    public void updateFrame(GameObject source){
      processCoins();
      manageCoins(source);
    }

    private void processCoins(){
      show.freeCoinCount = coins.free.Count;
      show.usedCoinCount = coins.used.Count;
      for (LinkedListNode<CoinControl> n = coins.used.First, next; n != null ; n = next) {
        // next is read before the update so the walk can continue after freeOne releases the
        // current coin.
        next = n.Next;
        n.Value.update(Timing.dtime);
        if(n.Value.state == CoinState.Free){
          coins.freeOne(n.Value);
        }
      }
    }
    /// <summary>
    /// Round-robin cursor that processes one used coin per frame. Past the end, it resets to the
    /// head that frame without processing anything, so 3 used coins take 4 frames per cycle.
    /// </summary>
    private void manageCoins(GameObject source){
      if (coins.node != null) {
        show.cleanCoinIndex = coins.node.Value.index;
        coins.node.Value.process(source);
        coins.node = coins.node.Next;
      }else{
        show.cleanCoinIndex = -1;
        coins.node = coins.used.First;
      }
    }

    // ---------------------------------------------
    // 		Element Control
    // ---------------------------------------------

    private CoinControl createCoin(int index, GameObject prefab){
      GameObject gob = GameObject.Instantiate(prefab);
      // Index 0 becomes c001; index 99 becomes c100.
      gob.name = "c" + (index + 1).ToString("000");
      gob.transform.parent = coins.transform;
      CoinControl cc = gob.GetComponent<CoinControl>();

      cc.init(index);
      cc.gob.SetActive(false);
      cc.state = CoinState.Free;

      return cc;
    }

  } //end class CoinPool

} // end namespace TCar
