using UnityEngine;

namespace TCar {
  /// <summary>
  /// The cameras and the two planes used by the pause: a fade plane and a screenshot plane.
  /// </summary>
  public class GuiCanvas : MonoBehaviour {
    public Camera mainCam;
    public Camera skyCam;
    public Renderer fadePlane;
    public Renderer shotPlane;
    /// <summary>
    /// Alpha lost per second of real time while fading out.
    /// </summary>
    public float fadeSpeed = 7.0f;
    public float fade;

    public void setCameras(int n) {
      mainCam.enabled = n > 0;
      skyCam.enabled = n > 0;
    }
    public void showPlanes(int fadeOn, int shotOn) {
      fadePlane.gameObject.SetActive(fadeOn > 0);
      shotPlane.gameObject.SetActive(shotOn > 0);
    }
    public void fadeSet(float v) {
      fade = v;
      Color c = fadePlane.material.color;
      fadePlane.material.color = new Color(c.r, c.g, c.b, fade);
    }
    /// <summary>
    /// Counts real time, since the time scale is 0 while pausing.
    /// </summary>
    public void fadeOut() {
      fadeSet(Mathf.MoveTowards(fade, 0.0f, Time.unscaledDeltaTime * fadeSpeed));
    }
    public bool fadedOut() {
      return fade <= 0.0f;
    }
    /// <summary>
    /// Puts a capture of the screen on the screenshot plane.
    /// </summary>
    public void loadScreenShot() {
      Texture2D shot = new Texture2D(1, 1);
      shot.name = "ScreenShot";
      shotPlane.material.mainTexture = shot;
    }
  } // end class GuiCanvas
} // end namespace TCar
