/*
 * Runs a fixed pool of spark billboards, one per child of the SparkMaster object, reused in ring
 * order. Each frame the sparks are updated only while SparkCloud.lives shows activity: each spark
 * orbits its spawn point, turns to the main camera and fades its side sprites.
 */
using System;
using UnityEngine;

namespace TCar {
	public class SparkMaster : MonoBehaviour {
		public Camera mainCamera;
		public SparkCloud cloud;
		public bool sparking;
		public bool switchable;

		public static SparkMaster sm;

		void Awake() {
			SparkMaster.sm = this;
		}
		public void init() {
			this.cloud.init(gameObject);
		}
		public static void updateFrame() {
			SparkMaster.sm.cloud.updateFrame();
		}
		public static void spawnSparks(Vector3 wpos) {
			SparkMaster.sm.cloud.spawnSparks(wpos, 8);
		}
		public static void setSparking(bool sparking) {
			// Requests are ignored unless switchable is set. While sparking is false, spawnSparks
			// adds nothing.
			if(SparkMaster.sm.switchable) {
				SparkMaster.sm.sparking = sparking;
			}
		}
	}

	[System.Serializable]
	public class SparkCloud {
		public int index;
		public float radius;
		public SparkItem[] sparks;

		public static int lives;

		public void init(GameObject sparksGo) {
			this.index = 0;
			SparkCloud.lives = 0;
			Transform t = sparksGo.transform;

			this.sparks = new SparkItem[t.childCount];
			for(int j=0,n=t.childCount; j<n; ++j) {
				this.sparks[j] = new SparkItem(j, t.GetChild(j).gameObject);
			}
		}
		public void spawnSparks(Vector3 wpos, int count) {
			if(SparkMaster.sm.sparking) {
				// Reuses the pool as a ring: with 20 sparks and index 18, eight spawns use slots
				// 18, 19 and then 0 to 5, leaving index at 6.
				while(count-- > 0) {
					sparks[index].spawn(wpos);
					index = (index + 1) % sparks.Length;
				}
			}
		}
		public void updateFrame() {
			// lives is reset here and raised by each spawn and by each update that passes the time
			// check. Once no spark is left running, the loop runs one more frame and is then
			// skipped.
			if(SparkCloud.lives > 0) {
				SparkCloud.lives = 0;
				float dt = Timing.dtime;
				for(int j=0,n=sparks.Length; j<n; ++j) {
					sparks[j].update(dt);
				}
			}
		}
	}
	[System.Serializable]
	public class SparkItem {
		public int index;
		public GameObject go;
		public GameObject goc;
		public GameObject gox;
		public GameObject goy;
		public SpriteRenderer src;
		public SpriteRenderer srx;
		public SpriteRenderer sry;
		public Vector3 wpos;
		public Vector3 lpos;
		public Vector3 rota;
		public Vector3 rotv;
		public float turn;
		public float time;
		public float x;

		public SparkItem(int i, GameObject go) {
			this.index = i;
			this.go = go;
			this.goc = go.transform.Find("c").gameObject;
			this.src = this.goc.GetComponent<SpriteRenderer>();
			this.gox = go.transform.Find("x").gameObject;
			this.srx = this.gox.GetComponent<SpriteRenderer>();
			this.goy = go.transform.Find("y").gameObject;
			this.sry = this.goy.GetComponent<SpriteRenderer>();
			set(Vector3.zero, Vector3.zero, Vector3.zero, 0);
			activate(0);
		}
		public void set(Vector3 wpos, Vector3 rota, Vector3 rotv, float time) {
			this.wpos = wpos;
			this.lpos = Vector3.zero;
			this.rota = rota;
			this.rotv = rotv;
			this.time = time;
			this.turn = UnityEngine.Random.Range(-5.0f, 5.0f) * 360.0f;
			this.x = 0.0f;
		}
		/// <summary>
		/// Each spawn lives 1.5 seconds, with a random start phase per axis in -π..π and a phase
		/// speed of up to 2π per second.
		/// </summary>
		public void spawn(Vector3 worldPos) {
			set(
				worldPos,
				UnityEngine.Random.onUnitSphere * Mathf.PI,
				UnityEngine.Random.onUnitSphere * Mathf.PI * 2.0f,
				1.5f);
			activate(1);
			++SparkCloud.lives;
		}
		public void update(float dt) {
			if(this.time < 0.0f) {
				return;
			}
			this.time -= dt;
			// The spark is hidden once its time runs out, but it is still moved this frame; later
			// calls return at the check above.
			if(this.time <= 0.0f) {
				activate(0);
			}

			// The sine has a three-second period, so over a 1.5-second life it rises from 0 to 1
			// at x = 0.75 and falls back. The orbit radius rr goes from 0.05 to 0.45 and back, and
			// alpha sw is full from about x = 0.47 to 1.03.
			float waveSpeed = Mathf.PI * 2.0f / 3.0f;
			float sw = Mathf.Clamp01(Mathf.Sin(x * waveSpeed) * 1.2f);
			float rr = 0.05f + Mathf.Clamp01(Mathf.Sin(x * waveSpeed)) * 0.4f;
			lpos.x = Mathf.Sin(this.rota.x) * rr;
			lpos.y = Mathf.Sin(this.rota.y) * rr;
			lpos.z = Mathf.Sin(this.rota.z) * rr;
			rota += rotv * dt;
			go.transform.position = wpos + lpos;
			go.transform.LookAt( SparkMaster.sm.mainCamera.transform.position );
			srx.color = new Color(srx.color.r, srx.color.g, srx.color.b, sw);
			sry.color = new Color(sry.color.r, sry.color.g, sry.color.b, sw);
			this.x += dt;
			++SparkCloud.lives;
		}

		void activate(int a) {
			this.go.SetActive(a > 0);
		}
	}
}
