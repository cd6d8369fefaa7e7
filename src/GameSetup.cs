namespace MadCommons {
  /// <summary>
  /// Device settings, written by GameControl before any subsystem starts.
  /// </summary>
  public class GameSetup {
    public static class Grafix {
      public static int shaderLevel;
      public static bool useShadowSprites;
      public static bool useGroundDecoration;
    }
    public static class Controls {
      public static bool touchSupport;
      public static int fingersUsed;
    }
    public static class Audio {
      public static bool disabled;
    }
    public static class Basics {
      public static Platform platform;
    }
  } // end class GameSetup

  public enum Platform { iANDROID }
} // end namespace MadCommons
