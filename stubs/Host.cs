// Stand-in for the Unity engine's player loop, the part of UnityEngine that the host (example/) drives:
// the loaded scene's objects, scene loads, the frame and quitting. Not Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Action[] scenes;
		public static int? pendingLevel;
		public static bool quit;
		internal static List<(MonoBehaviour owner, float due, string method, IEnumerator routine)> pending = new List<(MonoBehaviour, float, string, IEnumerator)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Clears the scene and builds scene level with the builder the host registered for it.
		public static void Load (int level)
		{
			objects.Clear();
			pending.Clear();
			touching.Clear();
			pendingLevel = null;
			Application.loadedLevel = level;
			scenes[level]();
			Console.WriteLine("Loaded scene " + level);
		}

		public static List<T> Live<T> () => objects.FindAll(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		// One frame of 1/30 s: Start, Update, invokes and coroutines, physics, LateUpdate, a pending load.
		public static void Frame ()
		{
			Time.deltaTime = Time.timeScale / 30;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> all = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			all.ForEach(b => Running(b));
			all.FindAll(b => Running(b)).ForEach(b => Send(b, "Update"));
			foreach (var p in pending.FindAll(p => p.due <= Time.time))
			{
				pending.Remove(p);
				if (p.routine == null)
				{
					Send(p.owner, p.method);
				}
				else
				{
					Step(p.owner, p.routine);
				}
			}
			foreach (Rigidbody body in Live<Rigidbody>())
			{
				body.transform.position += body.velocity * Time.deltaTime;
			}
			Triggers();
			all.FindAll(b => Running(b)).ForEach(b => Send(b, "LateUpdate"));
			if (pendingLevel != null)
			{
				Load(pendingLevel.Value);
			}
			Input.keys.Clear();
		}

		internal static void Step (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				pending.Add((owner, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), null, routine));
			}
		}

		// OnEnable when a behaviour becomes active, Start once before its first Update.
		static bool Running (MonoBehaviour b)
		{
			bool on = b.enabled && b.gameObject.activeInHierarchy;
			if (on && !b.enableSent)
			{
				Send(b, "OnEnable");
			}
			b.enableSent = on;
			if (on && !b.started)
			{
				b.started = true;
				Send(b, "Start");
			}
			return on;
		}

		// OnTriggerEnter to both objects when a trigger box starts to overlap a box, one of them moving.
		static void Triggers ()
		{
			List<Collider> boxes = Live<Collider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Collider a = boxes[i], b = boxes[j];
					if ((a.isTrigger || b.isTrigger) && (a.rigidbody || b.rigidbody) && Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b)))
					{
						a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter", b));
						b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter", a));
					}
				}
			}
			touching = now;
		}

		static bool Overlap (Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position, s = a.size + b.size;
			return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
		}

		// Messages are found by name, private or public.
		static void Send (MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
		}
	}
}
