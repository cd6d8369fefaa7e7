using UnityEngine;

namespace TCar {
  /// <summary>
  /// The score, written on its TextMesh when it changed.
  /// </summary>
  public static class Scoring {
    public static int score;
    private static int shown;
    private static TextMesh text;

    public static void init(TextMesh tm, int start) {
      text = tm;
      score = start;
      shown = start - 1;
    }
    public static void add(int points) {
      score += points;
    }
    public static void updateFrame() {
      if (score != shown) {
        shown = score;
        text.text = score.ToString();
      }
    }
  } // end class Scoring

  public class ScoringControl : MonoBehaviour {
    public TextMesh text;

    public void init() {
      Scoring.init(text, GameControl.o.startScore);
    }
  } // end class ScoringControl
} // end namespace TCar
