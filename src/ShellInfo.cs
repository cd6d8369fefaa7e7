using UnityEngine;

namespace TCar {
  /// <summary>
  /// The shells' names, in the child order of SceneStatic/Shells.
  /// </summary>
  public enum ShellType { AimLock }

  /// <summary>
  /// An overlay shell; a dynamic one follows its target while ShellMaster is activ.
  /// </summary>
  public class ShellInfo : MonoBehaviour {
    public int index;
    public bool dynamic;
    public Transform target;

    public void init(int i) {
      index = i;
    }
    public void alignTarget() {
      transform.position = target.position;
      transform.rotation = target.rotation;
    }
  } // end class ShellInfo
} // end namespace TCar
