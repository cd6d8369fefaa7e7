using System;
using UnityEngine;

namespace TCar {
	/// <summary>
	/// Follow camera for the goal car with switchable views; sky camera rotation mirrors the main
	/// camera.
	/// </summary>
	public class CameraControl : MonoBehaviour {

		public Camera mainCam;
		public Camera skyCam;
		public Camera canCam;
		public CamWatch watch = new CamWatch();
		public CamKey key = new CamKey();

		public CamGoal goal;
		public bool viewAutoFlip;
		public float moveToSpeed;
		public float rotateToSpeed;
		public SceneDecorator decorator;

		[HideInInspector] public GameObject homePos;
		[HideInInspector] public GameObject menuPos;
		[HideInInspector] public int freeze;

		private bool first;
		private float rotSpeed;
		private float rotAngle;
		private float movSpeed;
		private Vector3 movVel;

		public static CameraControl o;

		void Awake() {
			first = true;
			
			o = this;
		}
		public void init() {
			watch.init(this);
			// A release within 0.3 s of the press counts as a short press; holding 0.4 s triggers
			// a view jump.
			key.down.delta = 0.3f;
			key.hold.delta = 0.4f;
			homePos = GameObject.Find("SceneDynamic/Cameras/HomePos");
			menuPos = GameObject.Find("SceneDynamic/Cameras/MenuPos6");
		}
		public void start(GameCar car) {
			setGoal(car, 2.0f);			// set camera goal and distance radius of 2 meters
			watch.view1.set(1, 0);
			watch.setView(watch.view1, 1, false);
		}

		public void import(Save.SaveCam o) {	// only the camera transform is restored
			mainCam.transform.position = o.tm.position;
			mainCam.transform.rotation = o.tm.rotation;
		}
		public void gotoMenu() {
			mainCam.transform.position = menuPos.transform.position;
			mainCam.transform.rotation = menuPos.transform.rotation;
		}

		// ++++
		public void applyInputs(CarActionItem1 keyV) {
			float timeT = Timing.ctime;	// current-time

			if (keyV.down) {
				key.down.t0 = timeT;
				key.hold.t0 = timeT;
			}
			if (keyV.hold) {
				// Compares the previous frame with this one so the jump fires only on the frame
				// the hold crosses 0.4 s, not every frame after.
				if (key.hold.t1 - key.hold.t0 < key.hold.delta &
					timeT - key.hold.t0 >= key.hold.delta) {		// held long enough: jump view by one
					watch.jumpView();
					watch.setView(watch.view1, 1, true);
				}
			}
			else {
				key.hold.t0 = timeT;
			}	
			if (keyV.up && timeT - key.down.t0 < key.down.delta) {	// short press: rotate or switch camera view
				watch.rotateView();
				watch.setView(watch.view1, 1, true);
			}
			// Stored at the end so the next call sees this frame as the previous one.
			key.down.t1 = timeT;
			key.hold.t1 = timeT;
		}
		public void updateFrame() {
			float dt = first ? 0.0f : Timing.dtime;	// for the first frame, since there no timer exists, moving is not calculated
			first = false;

			followSmooth(dt);
			alignSkyCam();
			
			decorator.updateFrame( mainCam );
		}
		public void setGoal(GameCar car, float radius) {
			Transform camT = mainCam.transform;

			goal.cc = car.cc;
			goal.transform = car.cc.gob.transform;
			goal.radius = radius;

			watch.setView(watch.view1, 1, false);	// default view
				// init speed
			this.rotSpeed = 0.0f;
			// Initial angle between the camera's facing and the goal, used as the reference for
			// the rotation check.
			this.rotAngle = Vector3.Angle(camT.forward, goal.transform.position - camT.position);
			this.movSpeed = 0.0f;
		}
		public void setCanCamera(bool activ) {
			canCam.gameObject.SetActive(activ);
		}

		// ---
		private Vector3 getRotateToPoint() {
			Vector3 point = goal.transform.position + Vector3.up * 0.6f;
			return point;
		}
		private Vector3 getRotateToPoint2() {
			Transform tt = goal.transform;
			Vector3 p = new Vector3(tt.forward.x, 0.0f, tt.forward.z);
			Vector3 point = tt.position + p * goal.cc.motion.fore.speed + Vector3.up * 0.6f;
			return point;
		}
		private Vector3 getMoveToPoint() {
			Transform tt = goal.transform;
			Vector3 d = watch.offset;
			Vector3 point = tt.position +
					tt.right * d.x + tt.up * d.y + tt.forward * d.z;
			return point;
		}

		private void followSmooth(float dt) {
			// Each frozen frame skips one follow step entirely, leaving the camera where it is.
			if(freeze > 0) {
				freeze--;
				return;
			}

			Vector3 pos = mainCam.transform.position;
			Vector3 posm = getMoveToPoint();	// target point to arrange to, the camera moves to, in distance d
			Vector3 posr = getRotateToPoint2();	// target point the camera follows at its central hold, with offset y

			Vector3 vm = posm - pos;
			Vector3 dm = vm.normalized;
			float lm = vm.magnitude;	// l.. as 'length', for magnitude
			bool vi = watch.viewInside();
			// Moves toward the target only by the excess over watch.distance; once within it, the
			// camera backs away. E.g. 5 m off with distance 2, speed 1, dt 0.02 moves 0.06 m.
			pos += dm * ( lm - watch.distance) * dt * watch.speed;
			float h1 = goal.transform.position.y + 1.0f;
			float h2 = getTerrainHeight(pos) + 0.5f;
			// Keeps the camera at least 1 m above the goal and 0.5 m above any structure found
			// within 4 m below.
			float np = Mathf.Max( Mathf.Max(h1, h2), pos.y);	// all three
			pos.y = np;		// dont worry about mass, only make it at least no deep dive into terrain

			// Inside views sit exactly at the offset point, skipping smoothing and the height
			// clamp.
			mainCam.transform.position = vi ? posm : pos;
			float angle = Vector3.Angle( mainCam.transform.forward, posr - pos );
			if(angle /  rotAngle >= 0.0f) {
				// Rotation speed ramps by 0.001 per frame up to 0.05 and is never lowered here.
				rotSpeed = Mathf.Clamp(rotSpeed + 0.001f, 0.0f, 0.05f);	// raise to pull it back slow but sure, increase = 0.001f;
			}
			Quaternion rota = Quaternion.LookRotation(posr - pos);	// determinate the absolute orientation

			if(! vi) {
				mainCam.transform.rotation = Quaternion.Slerp(	// interpolate
					mainCam.transform.rotation,		// rotating to rota
					rota,							// spherical interpolation, as indicated by 'Slerp' (spherical linear interpolation)
					rotSpeed);
			}
			else {
				// inside views follow the goal's orientation directly
				mainCam.transform.rotation = goal.transform.rotation;
				if(watch.view1.index == CamView.InBack) {
					mainCam.transform.Rotate(0.0f, 180.0f, 0.0f);
				}
				if(watch.view1.index == CamView.InLeft) {
					mainCam.transform.Rotate(0.0f, 90.0f, 0.0f);
				}
				if(watch.view1.index == CamView.InRight) {
					mainCam.transform.Rotate(0.0f, 270.0f, 0.0f);
				}
			}
			moveToSpeed = movSpeed;
			rotateToSpeed = rotSpeed;
		}
		private void alignSkyCam() {
			skyCam.transform.localRotation = mainCam.transform.localRotation;
		}
		private float getTerrainHeight(Vector3 pos) {
			Ray r = new Ray(pos, Vector3.down);
			RaycastHit hit = new RaycastHit();
			// Only structures within 4 m below count; otherwise height 0 is used.
			bool b = Physics.Raycast(r, out hit, 4.0f, LayerMasks.anyStructure);
			if(b) {
				return hit.point.y;
			}
			return 0.0f;
		}
	}

	[Serializable]
	public class CamGoal {
		public CarControl cc;
		public Transform transform;
		public float timeFore;
		public float timeBack;
		public float radius;

		/// <summary>
		/// Driving forward for over 0.8 s restores the view; with viewAutoFlip, reversing for over
		/// 0.4 s switches to the look-back view.
		/// </summary>
		public void updateSpeed() {
			float dt = Timing.dtime;
			float posSpeed = cc.motion.fore.speed;
			
			if(posSpeed > 0.0f) {
				timeBack = 0.0f;
				timeFore += dt;
				if(timeFore > 0.8f) {
					CameraControl.o.watch.restoreView();
				}
			}
			if(CameraControl.o.viewAutoFlip && posSpeed < 0.0f) {
				timeFore = 0.0f;
				timeBack += dt;
				if(timeBack > 0.4f) {
					CameraControl.o.watch.lookBackView();
				}
			}
		}
	}
	public class CamTimer {
		public float delta;
		public float t0;
		public float t1;
	}
	public class CamKey {
		public CamTimer down = new CamTimer();
		public CamTimer hold = new CamTimer();
	}
}
