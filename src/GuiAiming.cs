using System.Collections.Generic;
using UnityEngine;

namespace TCar {
  /// <summary>
  /// The aim: the gismos that can be chosen, the lock mark and the aim shell.
  /// </summary>
  public class GuiAiming : MonoBehaviour {
    public GuiChooser chooser = new GuiChooser();
    public GameObject lockMark;
    public ShellType aimShell;

    public static GuiAiming o;

    void Awake() {
      o = this;
      chooser.init(transform);
    }

    public void lockOnAim() {
      lockMark.SetActive(true);
      ShellMaster.getShell(aimShell).target = ObjectMaster.getMyAimInfo().gob.transform;
      ShellMaster.activ = true;
    }
    public void lockOff() {
      lockMark.SetActive(false);
      ShellMaster.getShell(aimShell).target = null;
      ShellMaster.activ = false;
    }
  } // end class GuiAiming

  [System.Serializable]
  public class GuiChooser {
    public GuiGismo[] gismos;

    /// <summary>
    /// Takes every child with a GismoInfo, in child order.
    /// </summary>
    public void init(Transform root) {
      List<GuiGismo> list = new List<GuiGismo>();
      foreach (Transform t in root) {
        GismoInfo gi = t.GetComponent<GismoInfo>();
        if (gi != null) {
          list.Add(new GuiGismo { info = gi });
        }
      }
      gismos = list.ToArray();
    }
  }

  [System.Serializable]
  public class GuiGismo {
    public GismoInfo info;
  }

  /// <summary>
  /// A marker on one of the town's objects.
  /// </summary>
  public class GismoInfo : MonoBehaviour {
    public ObjectInfo oi;
  } // end class GismoInfo
} // end namespace TCar
