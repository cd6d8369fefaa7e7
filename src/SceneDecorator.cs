using UnityEngine;
using MadCommons;

namespace TCar {
  /// <summary>
  /// Ground decoration that travels under the camera.
  /// </summary>
  public class SceneDecorator : MonoBehaviour {
    public GameObject decoration;

    public void init() {
      decoration.SetActive(GameSetup.Grafix.useGroundDecoration);
    }
    public void updateFrame(Camera cam) {
      Vector3 c = cam.transform.position;
      decoration.transform.position = new Vector3(c.x, decoration.transform.position.y, c.z);
    }
  } // end class SceneDecorator
} // end namespace TCar
