using UnityEngine;
using MadCommons;

namespace TCar {
  public enum Sound {
    CoinPing02, CoinPing03, CoinPing06, CoinPing07, BfxGongAShort01, FuelFillUp10, FuelFillUp11
  }

  public static class Sounds {
    public static void play(Sound sound) {
      play(sound, 1.0f);
    }
    public static void play(Sound sound, float volume) {
      if (!GameSetup.Audio.disabled) {
        SoundControl sc = GameControl.o.audioCon;
        sc.source.PlayOneShot(sc.clips[(int)sound], volume);
      }
    }
  } // end class Sounds

  /// <summary>
  /// One clip per Sound, found by name among the scene's clips.
  /// </summary>
  public class SoundControl : MonoBehaviour {
    public AudioSource source;
    public AudioClip[] library;
    [HideInInspector] public AudioClip[] clips;

    public void init() {
      string[] names = System.Enum.GetNames(typeof(Sound));
      clips = new AudioClip[names.Length];
      for (int i = 0; i < names.Length; i++) {
        clips[i] = System.Array.Find(library, c => c.name == names[i]);
      }
    }
  } // end class SoundControl
} // end namespace TCar
