/*
 * A pooled good is in one of three states: Free (hidden), Flying under gravity after launch, or
 * Landed until the player's car comes within reach and CarMaster.collectGood accepts it, which
 * makes it Free and hidden again. import restores a saved good and copies its look from the lab
 * good of the saved type. init must run before import or launch, because both use gob. update is
 * driven from outside with its own time step.
 */
using UnityEngine;
using TCar.Save;

namespace TCar {
  public enum GoodType {
    None, ItemArmor, ItemSword, ItemWand, ItemAxe, ItemGold, ItemHelmet, ItemScroll, ItemHeart,
    ItemLamp, ItemHat, ItemShield, GemDiamond, GemStar5
  }
  public enum GoodGroup { Items, Gems }
  public enum GoodState { Free, Flying, Landed }

  /// <summary>
  /// A good of the pool: it flies, lands on the ground and is collected by the taken car.
  /// </summary>
  public class GoodControl : MonoBehaviour {
    public int index;
    public GoodState state;
    public GoodType type;
    public GoodGroup group;
    public ItemType item;
    public string label;
    public float reach = 1.5f;
    public float ground = 0.0f;
    public Vector3 velocity;
    [HideInInspector] public GameObject gob;

    /// <summary>
    /// In units per second squared. It is applied as one velocity step per update, so landing
    /// points shift slightly with dt.
    /// </summary>
    public const float gravity = 9.81f;

    public void init(int i) {
      index = i;
      gob = gameObject;
    }

    public void import(SaveGood o) {
      index = o.index;
      state = o.state;
      // If the lab gives no good for the saved type, the previous type, item, label and material
      // stay as they were.
      GoodControl lab = GoodMaster.gm.lab.getGood(o.type);
      if (lab != null) {
        setLook(lab);
      }
      transform.position = o.position;
      velocity = o.velocity;
      // Only Free goods are hidden, so a saved Flying or Landed good reappears where it was.
      gob.SetActive(state != GoodState.Free);
    }

    /// <summary>
    /// Takes type, group, item, label and material of a lab good.
    /// </summary>
    public void setLook(GoodControl lab) {
      type = lab.type;
      group = lab.group;
      item = lab.item;
      label = lab.label;
      GetComponent<Renderer>().material = lab.GetComponent<Renderer>().material;
    }

    public void launch(Vector3 from, Vector3 vel) {
      transform.position = from;
      velocity = vel;
      state = GoodState.Flying;
      gob.SetActive(true);
    }

    public void update(float dt) {
      if (state == GoodState.Flying) {
        // Velocity changes before position, so the first step from rest with dt 0.1 already falls
        // 0.981 * 0.1 = 0.0981.
        velocity += Vector3.down * gravity * dt;
        Vector3 p = transform.position + velocity * dt;
        // A step that would pass below ground is clamped onto it and lands in that same update, so
        // a good never rests below ground.
        if (p.y <= ground) {
          p.y = ground;
          velocity = Vector3.zero;
          state = GoodState.Landed;
        }
        transform.position = p;
      } else if (state == GoodState.Landed) {
        Vector3 car = CarMaster.getMyCar().cc.transform.position;
        // The && means collectGood is only asked when the car is in reach. If it refuses, the good
        // stays Landed and is offered again on each update.
        if (Vector3.Distance(car, transform.position) < reach && CarMaster.collectGood(this)) {
          state = GoodState.Free;
          gob.SetActive(false);
        }
      }
    }
  } // end class GoodControl
} // end namespace TCar
