// Stand-in for the Unity engine (not Unity's code): the level, the frame loop and the physics step.
// The host (example/) sets the level builders, keeps prefabs out of the level and runs frames with keys down.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Application {
		public static Action[] levels; // host: the builder of each level
		public static bool quitRequested; // host: Quit was asked
		public static int loadedLevel { get; private set; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Scheduled> scheduled = new List<Scheduled>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int next = -1;

		public static void LoadLevel(int level) => next = level;
		public static void Quit() => quitRequested = true;
		public static void KeepOut(GameObject prefab) => objects.Remove(prefab); // host: a template for Instantiate

		// One frame of 0.02 s of game time, times Time.timeScale; the keys are down in it.
		public static void RunFrame(params KeyCode[] keys) {
			Input.down = keys;
			foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
				if (!m.started && m.gameObject) {
					m.started = true;
					m.Call("Start");
				}
			if (Time.timeScale > 0) {
				Send("FixedUpdate");
				Simulate();
			}
			Send("Update");
			Time.time += Time.deltaTime;
			Scheduled s;
			while ((s = scheduled.Where(k => k.at <= Time.time).OrderBy(k => k.at).FirstOrDefault()) != null) {
				scheduled.Remove(s);
				if (!s.by.gameObject) continue;
				if (s.routine != null) {
					s.by.Resume(s.routine);
					continue;
				}
				if (s.every >= 0) {
					s.at += s.every;
					scheduled.Add(s);
				}
				s.by.Call(s.method);
			}
			Input.down = new KeyCode[0];
			objects.RemoveAll(o => o.destroyed);
			if (next >= 0) {
				objects.Clear();
				scheduled.Clear();
				loadedLevel = next;
				next = -1;
				levels[loadedLevel]();
			}
		}

		static void Send(string method) {
			foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
				if (m.started && m.gameObject) m.Call(method);
		}

		// Gravity, velocity, then the boxes that start to overlap; no bounce.
		static void Simulate() {
			float dt = Time.deltaTime;
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) {
				if (r.useGravity) r.velocity.y -= 9.81f * dt;
				r.transform.position += r.velocity * dt;
				if (r.angularVelocity.magnitude > 0) r.transform.Rotate(r.angularVelocity, r.angularVelocity.magnitude * dt * 180 / (float)Math.PI);
			}
			var boxes = Object.FindObjectsOfType<BoxCollider>();
			var now = new HashSet<(Collider, Collider)>();
			foreach (BoxCollider a in boxes)
				foreach (BoxCollider b in boxes)
					if (a != b && (a.rigidbody || b.rigidbody) && Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b))) {
						if (a.isTrigger || b.isTrigger) a.gameObject.SendMessage("OnTriggerEnter", b);
						else a.gameObject.SendMessage("OnCollisionEnter", new Collision());
					}
			touching = now;
		}

		/// <summary>
		/// Boxes are compared axis-aligned from position, size and scale only, with rotation and
		/// collider center ignored, unlike Unity. Faces that only touch do not count.
		/// </summary>
		static bool Overlap(BoxCollider a, BoxCollider b) {
			for (int i = 0; i < 3; i++)
				if (Math.Abs(a.transform.position[i] - b.transform.position[i]) * 2 >= a.size[i] * a.transform.localScale[i] + b.size[i] * b.transform.localScale[i]) return false;
			return true;
		}
	}
}
