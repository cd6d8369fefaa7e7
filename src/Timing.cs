using UnityEngine;

namespace TCar {
  /// <summary>
  /// Frame times, read once per frame from the engine's clock.
  /// </summary>
  public static class Timing {
    public static float dtime;
    public static float ctime;

    public static void init(){
      dtime = 0.0f;
      ctime = Time.time;
    }
    public static void updateFrame(){
      dtime = Time.deltaTime;
      ctime = Time.time;
    }
    public static void setTimeScale(float s){
      Time.timeScale = s;
    }
  } // end class Timing

  public enum GameMode { InMenu, InGame }
  public enum SimState { isWarming, isRunning, isCooling1, isCooling2, isPaused }
} // end namespace TCar
