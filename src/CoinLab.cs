/*
 * Looks up three coin templates under the Lab child of the given transform and returns one by coin
 * type, or a random one with equal odds.
 */
using UnityEngine;

namespace TCar {
  [System.Serializable]
  public class CoinLab {

    public CoinControl coin02;
    public CoinControl coin03;
    public CoinControl coin05;

    private Transform lab;

    public void init(Transform tm){
      lab = tm.Find("Lab");
      load(ref coin02, "Coin021");
      load(ref coin03, "Coin031");
      load(ref coin05, "Coin051");
    }

    /// <summary>
    /// Each template gets init(-1), an index outside the pool's 0-based range.
    /// </summary>
    private void load(ref CoinControl cc, string nameGo){
      cc = lab.Find(nameGo).gameObject.GetComponent<CoinControl>();
      cc.init(-1);
    }

    /// <summary>
    /// Copper, Silver and Golden map to coin02, coin03 and coin05; any other type gives null.
    /// </summary>
    public CoinControl getCoin(CoinType type){
      CoinControl cc = null;

      if(type == CoinType.Copper){
        cc = coin02;
      }
      if(type == CoinType.Silver){
        cc = coin03;
      }
      if(type == CoinType.Golden){
        cc = coin05;
      }

      return cc;
    }

    public CoinControl getAnyCoin(){
      return getCoin(anyType());
    }

    private CoinType anyType(){
      // The integer Range excludes its upper bound, so rndm is 1, 2 or 3, each with a one-third
      // chance.
      int rndm = Random.Range(1, 4);
      if(rndm == 1){
        return CoinType.Golden;
      }
      if(rndm == 2){
        return CoinType.Silver;
      }
      if(rndm == 3){
        return CoinType.Copper;
      }
      return CoinType.None;
    }


  } //end class CoinLab
} // end namespace TCar
