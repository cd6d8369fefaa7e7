/*
 * Tracks what the player has selected. ObjectSelector holds the chosen ObjectInfo and the car and
 * aim names, and ObjectSpool holds reference objects found by scene path. The static ObjectMaster
 * routes selection and lock requests to them. init must run after GuiControl.o and GuiAiming.o are
 * set, since it caches both and the selector reads GuiControl.o for its sprites and dial icons.
 * Selecting an aim sets reaimed and updates the dial symbols.
 */
using UnityEngine;

namespace TCar {
	public class ObjectMaster {
		public static bool reaimed;

		public static ObjectSpool spool = new ObjectSpool();
		public static ObjectSelector selector = new ObjectSelector();

		private static GuiControl gc;
		private static GuiAiming gaim;

		public static void init() {
			gc = GuiControl.o;
			gaim = GuiAiming.o;

			reaimed = false;

			spool.init();
			selector.init();
		}

		/// <summary>
		/// iCarAim picks which name is replaced: 1 updates the car name and shows it at the head
		/// for one second, and 2 updates the aim name. Any value still redraws both footer lines.
		/// </summary>
		public static void updateCurNames(int iCarAim, string name) {
			if (iCarAim == 1) {
				GuiTexter.pop(GTexPos.Head, 1.0f, "Selected Car: " + name);
				selector.curCarName = name;
			}
			if (iCarAim == 2) {
				selector.curAimName = name;
			}
			selector.showCurNames();
		}
		public static void selectAimGi(GismoInfo gi) {
			reaimed = true;
			selector.selectAim(gi.oi, true);
		}
		public static void selectAimOi(ObjectInfo oi) {
			reaimed = true;
			selector.selectAim(oi, true);
		}
		/// <summary>
		/// If the own car is not selected, the aim locks on. If it is selected, mode 1 only plays
		/// the gong, mode 2 plays it and releases the lock, and any other mode does nothing.
		/// </summary>
		public static void lockOn(int mode) {
			if (! selector.isMyCar) {
				gaim.lockOnAim();
			}
			else {
				if (mode == 1) {
					Sounds.play( Sound.BfxGongAShort01, 1.0f );
				}
				if (mode == 2) {
					Sounds.play( Sound.BfxGongAShort01, 1.0f );
					gaim.lockOff();
				}
			}
		}
		public static void lockOff() {
			gaim.lockOff();
		}						// it returns information about the selected object
		public static ObjectInfo getMyAimInfo() {			// may be the own car, or any object
			return selector.oi;
		}
	}

	public class ObjectSpool {
		public ObjectInfo oiCarMe;	// the players, or own, car
		public ObjectInfo oiHome00;	// reference homes
		public ObjectInfo oiTree00;	// reference trees
		public void init() {
			oiCarMe = GameObject.Find("SceneStatic/ObjectSpool/CarMe").GetComponent<ObjectInfo>();
			oiHome00 = GameObject.Find("SceneStatic/ObjectSpool/Home00").GetComponent<ObjectInfo>();
			oiTree00 = GameObject.Find("SceneStatic/ObjectSpool/Tree00").GetComponent<ObjectInfo>();
		}
	}

	public class ObjectSelector {
		public ObjectInfo oi;
		public bool isMyCar;

		public string curCarName = string.Empty;
		public string curAimName = string.Empty;

		private GuiControl gc;

		public void init() {
			gc = GuiControl.o;
			isMyCar = false;
		}	// player calls it only through methods of ObjectMaster
		public void selectAim(ObjectInfo oi, bool show) {
			// A null selection counts as the own car, so the else branch below swaps in the own
			// car's info and wheel sprites.
			this.isMyCar = oi == null | CarMaster.isMyCar(oi);

			if (oi == null) {
				Debug.LogWarning("ObjectMaster.selector.selectAim() oi = null");
			}

			Sprite sp1, sp2;
			if (! isMyCar) {
				this.oi = oi;
				findObjectSprites(oi, out sp1, out sp2);
			}
			else {
				this.oi = CarMaster.getMyCarInfo();
				sp1 = gc.sprites.spriteWheel;
				sp2 = gc.sprites.spriteWheel;
			}
			gc.icons.dial.sym1.sprite = sp1;
			gc.icons.dial.sym2.sprite = sp2;
			gc.icons.dial.symG1.transform.rotation = Quaternion.identity;
			gc.icons.dial.symG2.transform.rotation = Quaternion.identity;
			if(show) {
				// Passes the argument rather than this.oi, so a null selection shows no label even
				// though the own car became the selection.
				selectShowOi(oi);
			}
		}		// shows the label of the selection
		private void selectShowOi(ObjectInfo oi) {
			if(oi != null) {
				string msg = "Selected " + (isMyCar ? "Car" : "Target") + ": " + oi.label;
				GuiTexter.pop(GTexPos.Head, 2.0f, msg);
			}
		}
		private void findObjectSprites(ObjectInfo oi, out Sprite sp1, out Sprite sp2) {
			// A null oi maps to ObjectType.None and therefore to the spriteNone pair. Bus stops,
			// gas stations and schools have no glow sprite.
			ObjectType ot = (oi != null) ? oi.otype : ObjectType.None;
			switch(ot) {
			case ObjectType.Car:
				sp1 = gc.sprites.spriteCar;
				sp2 = gc.sprites.spriteCarGlow;
				break;
			case ObjectType.Home:
				sp1 = gc.sprites.spriteHome;
				sp2 = gc.sprites.spriteHomeGlow;
				break;
			case ObjectType.LeafTree:
				sp1 = gc.sprites.spriteTree;
				sp2 = gc.sprites.spriteTreeGlow;
				break;
			case ObjectType.BusStop:
				sp1 = gc.sprites.spriteBustop;
				sp2 = gc.sprites.spriteNone;
				break;
			case ObjectType.GasStation:
				sp1 = gc.sprites.spriteGastat;
				sp2 = gc.sprites.spriteNone;
				break;
			case ObjectType.School:
				sp1 = gc.sprites.spriteSchool;
				sp2 = gc.sprites.spriteNone;
				break;
			default:
				sp1 = gc.sprites.spriteNone;
				sp2 = gc.sprites.spriteNone;
				break;
			}
		}
		public void showCurNames() {
			string str = string.Empty;
			// An empty name leaves its line empty, and that empty string is still popped at its
			// footer slot.
			if (curCarName != string.Empty) {
				str += "~ " + curCarName + " ~";
			}
			string str2 = string.Empty;
			if (curAimName != string.Empty) {
				str2 += "> " + curAimName + " <";
			}
			GuiTexter.pop(GTexPos.Foot2, -1.0f, str);
			GuiTexter.pop(GTexPos.Foot1, -1.0f, str2);
		}
		private ObjectInfo getObjectInfo(Collider c) {
			// returns the ObjectInfo of the collider's object or of its parents
			return c.gameObject.GetComponentInParent<ObjectInfo>();
		}
		private void delog(int m) {
			string How = "ObjectMaster.selectObjectDoubleTap() DoubleClick registered... ";
			// Codes 11, 12 and 13 each log one message; any other code logs nothing.
			if (m == 11) {
				Debug.Log(How + "on 'Something'");
			}
			if (m == 12) {
				Debug.Log(How + "on the Same Object!");
			}
			if (m == 13) {
				Debug.Log(How + "on 'Nothing'");
			}
		}
	}
}
