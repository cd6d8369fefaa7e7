/*
 * Static simulation state machine: warming leads to running, and cooling1 leads through cooling2
 * to paused. The GUI canvas, time scale and camera are switched at each step. toggleState and the
 * trigger methods only set the first state of a transition. onStateStarting and onStateStopping
 * advance it, and onStateStopping needs repeated calls to reach paused.
 */
using UnityEngine;

namespace TCar {
  public static class Sim {

    public static SimState state;
    public static bool stateChanges;
    public static bool pausing;
    public static bool resuming;

    private static GuiCanvas canvas;

    /// <summary>
    /// Always starts in warming and caches the canvas from GuiControl.o.
    /// </summary>
    public static void init(SimState ss){
      setState(SimState.isWarming);
      canvas = GuiControl.o.canvas;
    }

    // ---------------------------------------------
    //  Event Update
    // ---------------------------------------------

    public static void onStateStarting(){
      if(state == SimState.isWarming){
        enterStateRunning();
      }
    }
    public static void enterStateRunning(){
      canvas.setCameras(1);
      canvas.showPlanes(0, 0);
      canvas.fadeSet(1);
      Timing.setTimeScale(1);
      setState(SimState.isRunning);
      CameraControl.o.setCanCamera(false);
    }

    public static void onStateStopping(){
      // Copying the state first keeps one call from taking both steps, so entering cooling2 starts
      // the fade only on the next call.
      SimState st = state;
      if(st == (SimState.isCooling1)){
        canvas.setCameras(0);
        canvas.loadScreenShot();
        canvas.showPlanes(1, 1);
        canvas.fadeSet(1);
        // A time scale of 0 stops scaled time while paused.
        Timing.setTimeScale(0);
        setState(SimState.isCooling2);
        CameraControl.o.setCanCamera(true);
      }
      if(st == (SimState.isCooling2)){
        // Repeats on each call until the fade completes, then shows the planes and settles in
        // isPaused.
        canvas.fadeOut();
        if(canvas.fadedOut()){
          canvas.showPlanes(0, 1);
          setState(SimState.isPaused);
        }
      }
    }

    // ---------------------------------------------
    //  Event Utils
    // ---------------------------------------------

    public static void toggleState(){
      GuiControl gCon = GameControl.o.guiCon;
      // isPausing and isResuming split the five states between them, so every state goes one way
      // or the other.
      if(isPausing()){
        setState(SimState.isWarming);
        gCon.changeMask(-1, 0, 0);
      }else{
        setState(SimState.isCooling1);
        gCon.changeMask(+1, 0, 0);
      }
    }

    public static void triggerStatePause(){ // pausing == DurationBased w/ Time.scale
      // A no-op if already pausing, so a running cooldown is not restarted.
      if(!isPausing()){
        setState(SimState.isCooling1);
      }
    }
    public static void triggerStateResume(){ // Resuming == DurationBased w/ Time.scale
      if(!isResuming()){
        setState(SimState.isWarming);
      }
    }

    public static bool isPausing(){
      return(
        state == SimState.isPaused |
        state == SimState.isCooling1 |
        state == SimState.isCooling2
      );
    }
    public static bool isResuming(){
      return(
        state == SimState.isWarming |
        state == SimState.isRunning
      );
    }

    /// <summary>
    /// stateChanges is true for warming and both cooling states, and false for the settled running
    /// and paused states.
    /// </summary>
    public static void setState(SimState s){
      state = s;

      if(s == (SimState.isWarming)){
        stateChanges = true;
      }
      if(s == (SimState.isRunning)){
        stateChanges = false;
        GuiTexter.pop(GTexPos.Head, 1.4f, "Game Running >>");
      }
      if(s == (SimState.isCooling1)){
        stateChanges = true;
      }
      if(s == (SimState.isCooling2)){
        stateChanges = true;
        GuiTexter.pop(GTexPos.Head, 1.4f, "Game Paused ::");
      }
      if(s == (SimState.isPaused)){
        stateChanges = false;
      }
    }
  }// end class Sim
}// end namespace TCar
