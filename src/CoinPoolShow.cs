using UnityEngine;

namespace TCar {
  [System.Serializable]
  public class CoinPoolShow {
    public int freeCoinCount;
    public int usedCoinCount;
    /// <summary>
    /// -1 on frames where no coin was processed.
    /// </summary>
    public int cleanCoinIndex = -1;
  } //end class CoinPoolShow
} // end namespace TCar
