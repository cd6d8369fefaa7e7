/*
 * Top-level scene component that exposes itself as GameControl.o, wires all subsystems in a fixed
 * order on Start, and drives them each frame. Start sets device options, then static helpers, then
 * component inits, then picks car 0 so that later steps needing the player's car have one. It ends
 * by queuing a pause and opening the start menu. Update always runs timing, game and menu control,
 * cars, scoring and GUI text, but runs the world systems only while the simulation is not pausing.
 */
using UnityEngine;
using TCar;
using MadCommons;
using TCar.Menu;
using TCar.Save;

namespace TCar {
  public class GameControl : MonoBehaviour {

    public readonly string version = "1.1.4";
    public readonly int startScore = 1000;
    public readonly int reviveCosts = 100;

    // z1 define all components
    public Menu1 menuCon;
    public CarsControl carsCon;
    public SoundControl audioCon;
    public GuiControl guiCon;
    public GuiDialogs guiDial;
    public CrowdControl crowdCon;
    public SceneDecorator decoCon;
    public CameraControl camCon;
    public SceneControl sceneCon;
    public ScoringControl scoreCon;
    public SmokesControl smokeCon;
    public CoinMaster coinMaster;
    public GoodMaster goodMaster;
    public SparkMaster sparkMaster;
    public BonPopper spawner;

    // z1 set static reference for other classes
    public static GameControl o;
    void Awake() {
      o = this;
    }

    // ----------------------------------------------------------------------
    //  Control (Start/Update)
    // ----------------------------------------------------------------------

    // z2 for initialization
    void Start() {
      detectPlatform();
      setGameGraphics();
      setGameControls();
      setGameAudio();

      GameCon.init();
      // Sim.init reads GuiControl.o.canvas, so it needs that reference to be set at this point.
      Sim.init(SimState.isWarming);
      LayerMasks.init();
      LayerVals.init();
      GuiTexter.init(GameObject.Find("GamePage/Dialogs/Texter"));
      GuiLogger.init(GameObject.Find("GamePage/Dialogs/Logger"));
      Timing.init();

      // Set to 0 before the Init calls, so none of them log.
      GameCon.logLevel = 0;
      GameCon.Init(audioCon.init, "AudioControl");
      GameCon.Init(carsCon.init, "CarsControl");
      GameCon.Init(guiCon.init, "GuiControl");
      GameCon.Init(guiDial.init, "GuiDialogs");
      GameCon.Init(crowdCon.init, "CrowdControl");
      GameCon.Init(decoCon.init, "DecoControl");
      GameCon.Init(sceneCon.init, "SceneControl");
      GameCon.Init(scoreCon.init, "ScoringControl");
      GameCon.Init(smokeCon.init, "SmokesControl");
      Storage.init();

      MenuCon.init();

      camCon.init();

      // camCon.start and CoinMaster.updateFrame read the player's car, so car 0 is picked here,
      // before either of them runs.
      CarMaster.selector.init(0);
      CarMaster.selector.take(0);

      guiCon.initMover(carsCon);

      camCon.start(CarMaster.getMyCar());

      coinMaster.init();
      goodMaster.init();

      sparkMaster.init();

      spawner.init();



      GameCon.started = true;
      // Queues a pause; GameCon applies it only once Sim is paused or running.
      GameCon.togglePause();

      guiCon.changeMask(-1, -1, 1);
      // mode is still InMenu from GameCon.init, so this raises no mode request; it only freezes
      // the camera and opens the start page.
      GameCon.enterMenu(PageID.iStart);

    }

    // z1 for all the frame updates
    void Update() {

      // Cached once at the start of the frame so that every gate below sees the same value.
      Sim.pausing = Sim.isPausing();
      Timing.updateFrame();
      GameCon.updateFrame();
      MenuCon.updateFrame();
      carsCon.updateFrame();

      if (!Sim.pausing) {
        crowdCon.updateFrame();
        sceneCon.updateFrame();
        Smokes.updateFrame();
        ShellMaster.updateFrame();
        CarMaster.updateFrame();
        coinMaster.updateFrame();
        goodMaster.updateFrame();
        SparkMaster.updateFrame();
        spawner.updateFrame();
      }

      Scoring.updateFrame();
      GuiTexter.updateFrame();
      GuiLogger.updateFrame();
      guiCon.frames.updateText();
    }

    // z3 physics update called between real world iterations
    void FixedUpdate() {
    }

    void LateUpdate() {
      // The camera halts in menus as well as while the simulation is pausing.
      bool isPausing =
        (GameCon.mode == GameMode.InMenu) |
        (Sim.pausing);

      if (!isPausing) {
        camCon.updateFrame();
      }
    }

    // ----------------------------------------------------------------------
    //  Device Configuration
    // ----------------------------------------------------------------------

    private void setGameGraphics() {
      GameSetup.Grafix.shaderLevel = SystemInfo.graphicsShaderLevel;
      // Shadow sprites are used on mobile, on the web player or in the editor.
      GameSetup.Grafix.useShadowSprites = (
        Application.isMobilePlatform |
        Application.isWebPlayer |
        Application.isEditor
      );
      GameSetup.Grafix.useGroundDecoration = true;
    }

    private void setGameControls() {
      GameSetup.Controls.touchSupport = Input.touchSupported;
      GameSetup.Controls.fingersUsed = 1;
    }

    private void setGameAudio() {
      GameSetup.Audio.disabled = false;
    }

    private void detectPlatform() {
      // Set to iANDROID without querying the device.
      GameSetup.Basics.platform = Platform.iANDROID;
    }
  } //end class GameControl
} //end namespace TCar
