using UnityEngine;

namespace TCar {
  public enum ObjectClass { None, Cars, Houses }
  public enum ObjectType { None, CarMe, Car, Home, LeafTree, BusStop, GasStation, School }

  /// <summary>
  /// What an object of the town is; ocon is its controller, where it has one.
  /// </summary>
  public class ObjectInfo : MonoBehaviour {
    public ObjectClass oclass;
    public ObjectType otype;
    public int index;
    public string label;
    public float radius;
    public Vector3 heights;
    [HideInInspector] public GameObject gob;
    [HideInInspector] public MonoBehaviour ocon;

    void Awake() {
      gob = gameObject;
    }
  } // end class ObjectInfo

  public static class ObjectLoader {
    /// <summary>
    /// The transform at a scene path, null when missing.
    /// </summary>
    public static Transform findTransform(string path) {
      GameObject go = GameObject.Find(path);
      return (go != null) ? go.transform : null;
    }
  } // end class ObjectLoader
} // end namespace TCar
