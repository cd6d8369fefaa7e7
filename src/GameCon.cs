/*
 * Static game flags. The toggles only raise request flags; updateFrame, called each frame, applies
 * them in processEvent, so a request waits until the simulation is in a state that allows it. Init
 * wraps a setup callback with optional logging by name.
 */
using UnityEngine;
using TCar;
using TCar.Menu;


namespace TCar{

  // the basic game controller at root class level
  public class GameCon {
    public delegate void InitCallback();

    public static bool started = false;
    public static bool swapMode;
    public static bool swapPause;
    public static bool restartAll;
    public static GameMode mode;
    public static int logLevel;

    public static void Init(InitCallback init, string name){
      // Logs only when logLevel is above 0, then runs the callback.
      if (logLevel > 0) {
        Debug.Log("GameCon.Init() " + name + "...");
      }
      init.Invoke();
    }

    public static void init(){
      started = false;
      mode = GameMode.InMenu;
    }

    // ---------------------------------------------
    //  Control Utils
    // ---------------------------------------------

    public static void togglePause(){
      swapPause = true;
    }
    public static void toggleMode(){
      swapMode = true;
    }
    public static void toggleRestartAll(){
      restartAll = true;
    }

    // ---------------------------------------------
    //  Control Update
    // ---------------------------------------------

    public static void updateFrame(){
      if(swapMode | swapPause | restartAll){
        processEvent();
      }
    }
    private static void processEvent(){
      // A pause toggle waits while Sim is warming or cooling, and is applied only once Sim is
      // paused or running.
      if(swapPause && (Sim.state == SimState.isPaused|Sim.state == SimState.isRunning)){
        swapPause = false;
        Sim.toggleState();
      }
      if(swapMode){
        swapMode = false;
        // The mode flips at once whenever it is requested.
        mode =  ( (mode == GameMode.InGame) ? GameMode.InMenu : GameMode.InGame);
      }
      // A restart stays pending until the game is in game mode and running. enterMenu then
      // requests the switch to menu mode, which is applied on a later frame.
      if(restartAll && mode == GameMode.InGame & Sim.state == SimState.isRunning){
        restartAll = false;
        setCameraToMenu();
        enterMenu(PageID.iStart);
      }
    }

    // ---------------------------------------------
    //  Control Directives >>
    // ---------------------------------------------

    private static void setCameraToMenu(){
      CameraControl.o.gotoMenu();
    }

    public static void enterMenu(PageID pid){
      changeMenuMode(1);
      CameraControl.o.freeze = 1;
      TCar.Menu.MenuCon.enterAtPage(pid);
    }
    /// <summary>
    /// A positive dir requests menu mode only from game mode; a negative dir requests game mode
    /// only from menu mode; 0 does nothing.
    /// </summary>
    public static void changeMenuMode(int dir){
      if(dir < 0 && mode == GameMode.InMenu){
        toggleMode();
      }
      if(dir > 0 && mode == GameMode.InGame){
        toggleMode();
      }
    }
    /// <summary>
    /// A negative dir asks to resume only while pausing; a positive dir asks to pause only while
    /// warming or running.
    /// </summary>
    public static void changePauseMode(int dir){
      if(dir < 0 && Sim.isPausing()){
        togglePause();
      }
      if(dir > 0 && Sim.isResuming()){
        togglePause();
      }
    }
    // <<
  } // end class GameCon
}// end namespace TCar
