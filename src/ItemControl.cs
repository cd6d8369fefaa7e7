using UnityEngine;

namespace TCar {
  public enum ItemType {
    None, LightArmour, ShortSword, MagicWand, SmallAxe, GoldStone, VikingHelmet, MagicScroll,
    HeartStone, MagicLamp, WesternHat, KnightShield
  }
  public enum IconType { None }
  public enum MissionType { None }
  public enum BloomType { None }

  /// <summary>
  /// An item of Game/Items; its type is its position there.
  /// </summary>
  public class ItemControl : MonoBehaviour {
    public int index;
    public ItemType type;

    public void init(int i) {
      index = i;
      type = (ItemType)i;
    }
  } // end class ItemControl

  public class IconControl : MonoBehaviour {
    public int index;
    public Sprite sprite;

    public void init(int i) {
      index = i;
    }
  } // end class IconControl

  public class MissionControl : MonoBehaviour {
    public int index;

    public void init(int i) {
      index = i;
    }
  } // end class MissionControl

  public class PersonControl : MonoBehaviour {
    public int index;

    public void init(int i) {
      index = i;
    }
  } // end class PersonControl

  public class TreeControl : MonoBehaviour {
    public int index;

    public void init(int i) {
      index = i;
    }
  } // end class TreeControl
} // end namespace TCar
