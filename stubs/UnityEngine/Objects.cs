// A plain stand-in for the Unity engine, written for this project (no rendering, no physics): scene objects and components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
  public class Object {
    string _name = "";
    public virtual string name { get => _name; set => _name = value; }
    protected internal Object CloneShallow() => (Object)MemberwiseClone();

    /// <summary>
    /// The copy keeps the source name unchanged, while Unity names a clone after the original with
    /// "(Clone)" appended.
    /// </summary>
    public static GameObject Instantiate(GameObject original) => GameObject.Copy(original, null);
  }

  public class GameObject : Object {
    public static List<GameObject> roots = new List<GameObject>();
    public List<Component> components = new List<Component>();
    public Transform transform { get; private set; }
    public int layer { get; set; }
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name) {
      this.name = name;
      transform = new Transform { gameObject = this };
      components.Add(transform);
      roots.Add(this);
    }
    GameObject() { }

    /// <summary>
    /// Only the flag changes: no OnEnable or OnDisable runs on the components, as it does in Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() {
      foreach (Component c in components) if (c is T t) return t;
      return default;
    }
    public T GetComponentInParent<T>() {
      for (Transform t = transform; t != null; t = t.parent) {
        T c = t.gameObject.GetComponent<T>();
        if (c != null) return c;
      }
      return default;
    }
    public T AddComponent<T>() where T : Component, new() {
      T c = new T { gameObject = this };
      components.Add(c);
      return c;
    }

    // Path "A/B/C": A is a scene root, then children by name.
    public static GameObject Find(string path) {
      // Unlike Unity's Find, inactive objects are found too, and a name without '/' matches only a
      // scene root here, while Unity searches every level.
      string[] parts = path.Split('/');
      foreach (GameObject r in roots) {
        if (r.name != parts[0]) continue;
        Transform t = r.transform;
        for (int i = 1; i < parts.Length && t != null; ++i) t = t.Find(parts[i]);
        if (t != null) return t.gameObject;
      }
      return null;
    }

    // Deep copy: children and components; each component is a memberwise copy (fields not deep-copied).
    internal static GameObject Copy(GameObject src, Transform parent) {
      GameObject go = new GameObject { name = src.name, layer = src.layer, activeSelf = src.activeSelf };
      foreach (Component c in src.components) {
        Component k = (Component)c.CloneShallow();
        k.gameObject = go;
        if (k is Transform t) { t.children = new List<Transform>(); t._parent = null; go.transform = t; }
        go.components.Add(k);
      }
      if (parent == null) roots.Add(go); else go.transform.parent = parent;
      foreach (Transform child in src.transform.children) Copy(child.gameObject, go.transform);
      return go;
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
  }
  public class Behaviour : Component { public bool enabled { get; set; } = true; }
  public class MonoBehaviour : Behaviour { }

  // World position and rotation only: in this stand-in a parent does NOT move its children.
  public class Transform : Component, IEnumerable {
    internal List<Transform> children = new List<Transform>();
    internal Transform _parent;
    public Vector3 position { get; set; }
    public Quaternion rotation { get; set; } = Quaternion.identity;
    public Quaternion localRotation { get => rotation; set => rotation = value; }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;
    public int childCount => children.Count;
    public Transform GetChild(int i) => children[i];
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    public Transform parent {
      get => _parent;
      set {
        if (value == _parent) return;
        if (_parent != null) _parent.children.Remove(this); else GameObject.roots.Remove(gameObject);
        _parent = value;
        if (value != null) value.children.Add(this); else GameObject.roots.Add(gameObject);
      }
    }

    public Transform Find(string path) {
      Transform t = this;
      foreach (string part in path.Split('/')) {
        Transform next = null;
        foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
        if ((t = next) == null) return null;
      }
      return t;
    }

    public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
    public void LookAt(Vector3 worldPoint) => rotation = Quaternion.LookRotation(worldPoint - position, Vector3.up);
  }

  public class Collider : Component { }
  public class Camera : Behaviour { public int cullingMask { get; set; } = ~0; }
  public class Texture : Object { }
  public class Texture2D : Texture {
    /// <summary>
    /// Width and height are ignored and the texture keeps no size, unlike Unity's Texture2D, which
    /// reports them.
    /// </summary>
    public Texture2D(int width, int height) { }
  }
  public class Material : Object { public Color color { get; set; } = Color.white; public Texture mainTexture { get; set; } }
  public class Renderer : Component {
    Material _material;
    public Material material { get => _material ??= new Material(); set => _material = value; }
  }
  public class Sprite : Object { }
  public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; }
  public class TextMesh : Component { public string text { get; set; } = ""; }
  public class AudioClip : Object { }
  // Nothing sounds: it keeps the names of the clips it was asked to play.
  public class AudioSource : Behaviour {
    public List<string> played = new List<string>();
    public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip?.name);
  }

  [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
  [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
