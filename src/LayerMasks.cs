/*
 * Caches layer bitmasks built from layer names, plus the index of the Ground layer, for later
 * queries. init must run before any of these are read, since they stay 0 until then.
 */
using UnityEngine;

namespace TCar {
  public static class LayerMasks {
    public static int onlyGui;
    public static int onlyMenu;
    public static int onlyGismo;
    public static int anyStructure;
    public static int anyStructureNotCar;
    public static int anySelectables;

    public static void init(){
      onlyGui = LayerMask.GetMask("Gui");
      onlyMenu = LayerMask.GetMask("Menu");
      onlyGismo = LayerMask.GetMask("Gismo");
      anyStructure = LayerMask.GetMask(
        "Structure",
        "Ground",
        "Street",
        "Car",
        "Woods",
        "Building",
        "Toy"
      );
      // The same as anyStructure, minus the Car layer.
      anyStructureNotCar = LayerMask.GetMask(
        "Structure",
        "Ground",
        "Street",
        "Woods",
        "Building",
        "Toy"
      );
      anySelectables = LayerMask.GetMask(
        "Structure",
        "Car",
        "Woods",
        "Building"
      );
    }
  } //end class LayerMasks

  public static class LayerVals {
    public static int isGround;
    public static void init(){
      // A layer number rather than a bitmask, for comparing against a GameObject's layer.
      isGround = LayerMask.NameToLayer("Ground");
    }
  } //end class LayerVals
} //end namespace TCar
