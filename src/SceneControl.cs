using UnityEngine;

namespace TCar {
  /// <summary>
  /// Starts the scene's registries and shows the aim's name when it changed.
  /// </summary>
  public class SceneControl : MonoBehaviour {
    /// <summary>
    /// Needs GuiControl.o and GuiAiming.o, which are set in Awake.
    /// </summary>
    public void init() {
      ObjectMaster.init();
      CarMaster.init();
      HomeMaster.init();
      IconMaster.init();
      ItemMaster.init();
      MissionMaster.init();
      TreeMaster.init();
      ShellMaster.init();
    }
    public void updateFrame() {
      if (ObjectMaster.reaimed) {
        ObjectMaster.reaimed = false;
        ObjectMaster.updateCurNames(2, ObjectMaster.getMyAimInfo().label);
      }
    }
  } // end class SceneControl

  public class CrowdControl : MonoBehaviour {
    public void init() {
      PersonMaster.init();
    }
    public void updateFrame() {
    }
  } // end class CrowdControl

  // z3 class blank
  public class SmokesControl : MonoBehaviour {
    public void init() {
    }
  } // end class SmokesControl

  // z3 class blank
  public static class Smokes {
    public static void updateFrame() {
    }
  } // end class Smokes
} // end namespace TCar
