using UnityEngine;

namespace TCar {
  /// <summary>
  /// A camera view by index; index0 is the view it came from.
  /// </summary>
  [System.Serializable]
  public class CamView {
    public const int LookBack = 0;
    public const int Near = 1;
    public const int Far = 2;
    public const int High = 3;
    public const int InFront = 4;
    public const int InBack = 5;
    public const int InLeft = 6;
    public const int InRight = 7;

    public int index;
    public int index0;

    public void set(int index, int index0) {
      this.index = index;
      this.index0 = index0;
    }
  }

  /// <summary>
  /// The views of the follow camera: outside views, inside views and the look-back view.
  /// Offsets are in the goal's frame (right, up, forward): the look-back view sits in front of
  /// the car, the outside views behind it.
  /// </summary>
  [System.Serializable]
  public class CamWatch {
    public CamView view1 = new CamView();
    public Vector3 offset;
    public float distance;
    public float speed;

    private static readonly string[] names = {
      "Look Back", "Near", "Far", "High", "Inside Front", "Inside Back", "Inside Left", "Inside Right"
    };
    private static readonly Vector3[] offsets = {
      new Vector3(0.0f, 1.5f, 6.0f), new Vector3(0.0f, 1.2f, -3.0f),
      new Vector3(0.0f, 2.5f, -8.0f), new Vector3(0.0f, 6.0f, -5.0f),
      new Vector3(0.0f, 1.0f, 0.4f), new Vector3(0.0f, 1.0f, -0.4f),
      new Vector3(-0.3f, 1.0f, 0.0f), new Vector3(0.3f, 1.0f, 0.0f)
    };
    private static readonly float[] distances = { 1.0f, 1.0f, 1.0f, 1.0f, 0.0f, 0.0f, 0.0f, 0.0f };
    private static readonly float[] speeds = { 4.0f, 4.0f, 3.0f, 3.0f, 1.0f, 1.0f, 1.0f, 1.0f };

    private int outside = CamView.Near;
    private int inside = CamView.InFront;

    /// <summary>
    /// Starts in the near view, with the front view as the first inside view.
    /// </summary>
    public void init(CameraControl cam) {
      outside = CamView.Near;
      inside = CamView.InFront;
      view1.set(CamView.Near, CamView.Near);
    }
    /// <summary>
    /// Takes the view's values; f scales its speed, show pops its name.
    /// </summary>
    public void setView(CamView view, float f, bool show) {
      offset = offsets[view.index];
      distance = distances[view.index];
      speed = speeds[view.index] * f;
      if (show) {
        GuiTexter.pop(GTexPos.Head, 1.0f, "View: " + names[view.index]);
      }
    }
    public bool viewInside() {
      return view1.index >= CamView.InFront;
    }
    /// <summary>
    /// Outside views go to the last inside view, inside views to the last outside view.
    /// </summary>
    public void jumpView() {
      if (viewInside()) {
        inside = view1.index;
        view1.set(outside, view1.index);
      } else {
        outside = (view1.index == CamView.LookBack) ? outside : view1.index;
        view1.set(inside, view1.index);
      }
    }
    /// <summary>
    /// The next view of the same group; from the look-back view, the first outside view.
    /// </summary>
    public void rotateView() {
      int i = view1.index;
      if (viewInside()) {
        i = (i == CamView.InRight) ? CamView.InFront : i + 1;
      } else {
        i = (i == CamView.High || i == CamView.LookBack) ? CamView.Near : i + 1;
      }
      view1.set(i, view1.index);
    }
    public void lookBackView() {
      if (view1.index != CamView.LookBack) {
        view1.set(CamView.LookBack, view1.index);
        setView(view1, 1, true);
      }
    }
    public void restoreView() {
      if (view1.index == CamView.LookBack) {
        view1.set(view1.index0, CamView.LookBack);
        setView(view1, 1, true);
      }
    }
  } // end class CamWatch
} // end namespace TCar
