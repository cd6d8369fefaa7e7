using System.Collections.Generic;
using UnityEngine;
using TCar.Save;

namespace TCar {
  /// <summary>
  /// A home of the town with its protection and maintenance levels.
  /// </summary>
  public class HomeControl : MonoBehaviour {
    public int index;
    public int protect;
    public int maintain;

    public void init(int i) {
      index = i;
      GetComponent<ObjectInfo>().ocon = this;
    }
    public void import(SaveHome o) {
      protect = o.protect;
      maintain = o.maintain;
    }
  } // end class HomeControl

  public class HomesPage {
    public string titleText;
  }

  /// <summary>
  /// The panel lines of one upgrade level.
  /// </summary>
  public class HomesLevel {
    public HomesLines protect = new HomesLines();
    public HomesLines maintain = new HomesLines();
  }

  public class HomesLines {
    public List<string> get = new List<string>();
    public List<string> got = new List<string>();
  }
} // end namespace TCar
