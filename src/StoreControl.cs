using UnityEngine;

namespace TCar {
  /// <summary>
  /// The car's store: slots of items, each with its count and the units just dumped.
  /// </summary>
  [System.Serializable]
  public class StoreControl {
    public StoreItem[] items;
    public StoreBrowse ibrowse = new StoreBrowse();
    private bool change;

    /// <summary>
    /// Slots that hold an item are in use.
    /// </summary>
    public void init() {
      ibrowse.count = 0;
      while (ibrowse.count < items.Length && items[ibrowse.count].icon != null) {
        ibrowse.count++;
      }
      change = false;
    }
    /// <summary>
    /// Read and clear.
    /// </summary>
    public bool useChange() {
      bool res = change;
      change = false;
      return res;
    }
    /// <summary>
    /// One more of the good's item in its slot, or in a free or emptied slot; false when the
    /// store is full.
    /// </summary>
    public bool loadGood(GoodControl gc) {
      StoreItem si = find(gc.item);
      if (si == null) {
        for (int i = 0; si == null && i < ibrowse.count; i++) {
          if (items[i].count == 0) {
            si = items[i];
          }
        }
        if (si == null && ibrowse.count >= items.Length) {
          return false;
        }
        si ??= items[ibrowse.count++];
        si.icon = ItemMaster.itemControl(gc.item);
        si.count = 0;
        si.dumped = 0;
      }
      si.count++;
      return true;
    }
    /// <summary>
    /// Moves one unit to dumped. Dumped counts start from zero again after a change was used.
    /// </summary>
    public bool unloadItem(ItemType type) {
      StoreItem si = find(type);
      if (si == null || si.count <= 0) {
        return false;
      }
      if (!change) {
        for (int i = 0; i < items.Length; i++) {
          items[i].dumped = 0;
        }
      }
      si.count--;
      si.dumped++;
      change = true;
      return true;
    }

    private StoreItem find(ItemType type) {
      for (int i = 0; i < ibrowse.count; i++) {
        if (items[i].icon.type == type) {
          return items[i];
        }
      }
      return null;
    }
  } // end class StoreControl

  [System.Serializable]
  public class StoreItem {
    public ItemControl icon;
    public int count;
    public int dumped;
  }

  [System.Serializable]
  public class StoreBrowse {
    public int count;
  }
} // end namespace TCar
