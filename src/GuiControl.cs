using UnityEngine;

namespace TCar {
  public class GuiControl : MonoBehaviour {
    public GuiCanvas canvas;
    public Camera guiCam;
    public GuiIcons icons = new GuiIcons();
    public GuiSprites sprites = new GuiSprites();
    public GuiFrames frames = new GuiFrames();
    public GuiMover mover = new GuiMover();

    public static GuiControl o;

    void Awake() {
      // Set in Awake because Sim.init reads the canvas from it.
      o = this;
    }

    public void init() {
      frames.init();
    }

    /// <summary>
    /// Each argument adds (+1) or removes (-1) its layers on the GUI camera; 0 keeps them.
    /// </summary>
    public void changeMask(int menu, int gui, int gismo) {
      int mask = guiCam.cullingMask;
      mask = changeBits(mask, LayerMasks.onlyMenu, menu);
      mask = changeBits(mask, LayerMasks.onlyGui, gui);
      mask = changeBits(mask, LayerMasks.onlyGismo, gismo);
      guiCam.cullingMask = mask;
    }

    /// <summary>
    /// The cars control reads the mover for the taken car.
    /// </summary>
    public void initMover(CarsControl carsCon) {
      carsCon.mover = mover;
    }

    private static int changeBits(int mask, int bits, int dir) {
      if (dir > 0) {
        return mask | bits;
      }
      if (dir < 0) {
        return mask & ~bits;
      }
      return mask;
    }
  } // end class GuiControl

  [System.Serializable]
  public class GuiIcons {
    public GuiDial dial = new GuiDial();
  }

  [System.Serializable]
  public class GuiDial {
    public SpriteRenderer sym1;
    public SpriteRenderer sym2;
    public GameObject symG1;
    public GameObject symG2;
  }

  [System.Serializable]
  public class GuiSprites {
    public Sprite spriteWheel;
    public Sprite spriteCar, spriteCarGlow;
    public Sprite spriteHome, spriteHomeGlow;
    public Sprite spriteTree, spriteTreeGlow;
    public Sprite spriteBustop, spriteGastat, spriteSchool;
    public Sprite spriteNone;
  }

  /// <summary>
  /// Frames per second over real time, written twice a second.
  /// </summary>
  [System.Serializable]
  public class GuiFrames {
    public TextMesh text;
    private int count;
    private float time;

    public void init() {
      count = 0;
      time = 0.0f;
      text.text = string.Empty;
    }
    public void updateText() {
      count++;
      time += Time.unscaledDeltaTime;
      if (time >= 0.5f) {
        text.text = (count / time).ToString("0") + " fps";
        count = 0;
        time = 0.0f;
      }
    }
  }

  /// <summary>
  /// Pedal, steering and camera key of the player, read from the engine's input.
  /// </summary>
  [System.Serializable]
  public class GuiMover {
    public float pedal;
    public float steer;
    public CarActionItem1 camera = new CarActionItem1();

    public void read() {
      pedal = Input.GetAxis("Vertical");
      steer = Input.GetAxis("Horizontal");
      camera.down = Input.GetKeyDown(KeyCode.C);
      camera.hold = Input.GetKey(KeyCode.C);
      camera.up = Input.GetKeyUp(KeyCode.C);
    }
  }
} // end namespace TCar
