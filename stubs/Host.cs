// Stand-in for the Unity engine's player loop: scenes, frames, Awake / Start / updates,
// messages, Invoke and coroutines over game time. The player (player/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityHost
{
	public static class Host
	{
		public const float FrameSeconds = 0.02f;

		// builders of the scenes' objects, by scene name
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string PrefsPath = "playerprefs.json";
		public static System.Random Random = new System.Random();
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Logs = new List<string>();
		public static bool QuitRequested;
		public static string LevelName = "";
		public static string PendingLevel;
		public static double GameTime;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> typedKeys = new HashSet<KeyCode>();
		static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static bool building;
		static long fixedSteps;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
		}

		// a new player: no objects, no time, the prefs read again from PrefsPath
		public static void Reset()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			foreach (GameObject obj in Objects.ToArray())
				Remove(obj);
			kept.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			KeysDown.Clear();
			typedKeys.Clear();
			Logs.Clear();
			GameTime = 0;
			fixedSteps = 0;
			Time.timeScale = 1;
			AudioListener.pause = false;
			AudioListener.volume = 1;
			QuitRequested = false;
			PendingLevel = null;
			PlayerPrefs.Reload();
		}

		public static void Log(string message)
		{
			Logs.Add(message);
			Output("log: " + message);
		}

		public static void Print(string message)
		{
			Logs.Add(message);
			Output(message);
		}

		public static void TypeKey(KeyCode key) { typedKeys.Add(key); }

		// every object not kept is destroyed, the scene's builder makes its objects, then they awake in order
		public static void LoadLevel(string name)
		{
			PendingLevel = null;
			foreach (GameObject obj in Objects.ToArray())
				if (!kept.Contains(Root(obj)))
					Remove(obj);
			LevelName = name;
			int first = Objects.Count;
			building = true;
			Scenes[name]();
			building = false;
			foreach (GameObject obj in Objects.Skip(first).ToArray())
				Awake(obj);
			Flush();
		}

		// one frame of FrameSeconds real time
		public static void Frame()
		{
			KeysDown.Clear();
			KeysDown.UnionWith(typedKeys);
			typedKeys.Clear();
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.awoken && !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start", false, null);
			}
			GameTime += FrameSeconds * Time.timeScale;
			while (fixedSteps < Math.Floor(GameTime / FrameSeconds + 1e-6))
			{
				fixedSteps++;
				Time.deltaTime = FrameSeconds;
				CallAll("FixedUpdate");
			}
			Time.deltaTime = FrameSeconds * Time.timeScale;
			foreach (Invocation invocation in invokes.OrderBy(i => i.due).ToArray())
			{
				if (invocation.due > GameTime + 1e-9 || !invokes.Contains(invocation))
					continue;
				if (invocation.repeat < 0)
					invokes.Remove(invocation);
				else
					invocation.due += invocation.repeat;
				if (invocation.owner != null)
					Call(invocation.owner, invocation.method, false, null);
			}
			invokes.RemoveAll(i => i.owner == null);
			CallAll("Update");
			iTween.Step();
			// A coroutine started earlier in this frame, from Start, an invoke or Update, that
			// yielded null is stepped again here in the same frame; Unity resumes it on the next
			// frame.
			foreach (Coroutine coroutine in coroutines.ToArray())
				if (Ready(coroutine))
					Step(coroutine);
			CallAll("LateUpdate");
			Flush();
			if (PendingLevel != null)
				LoadLevel(PendingLevel);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameSeconds) && !QuitRequested; i++)
				Frame();
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject obj in Objects)
			{
				if (!obj.activeInHierarchy)
					continue;
				Transform at = obj.transform;
				int i = parts.Length - 1;
				while (i >= 0 && at != null && at.name == parts[i])
				{
					at = at.parent;
					i--;
				}
				if (i < 0)
					return obj;
			}
			return null;
		}

		// the object and all below it
		public static IEnumerable<GameObject> Tree(GameObject obj)
		{
			yield return obj;
			foreach (Transform child in obj.transform.children.ToArray())
				foreach (GameObject below in Tree(child.gameObject))
					yield return below;
		}

		internal static void Register(GameObject obj) { Objects.Add(obj); }

		internal static void Keep(UnityEngine.Object obj)
		{
			kept.Add(obj is Component component ? component.gameObject : (GameObject)obj);
		}

		internal static void Destroy(UnityEngine.Object obj) { destroyQueue.Add(obj); }

		// a behaviour added at run time awakes at once
		internal static void Added(Component component)
		{
			if (!building && component.gameObject.activeInHierarchy && component is MonoBehaviour behaviour)
				Awake(behaviour);
		}

		internal static void Activated(GameObject obj)
		{
			if (!building)
				foreach (GameObject below in Tree(obj))
					Awake(below);
		}

		internal static void Send(GameObject obj, string method, bool hasValue, object value)
		{
			foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray())
				Call(behaviour, method, hasValue, value);
		}

		internal static void Broadcast(GameObject obj, string method, bool hasValue, object value)
		{
			foreach (GameObject below in Tree(obj).Where(o => o.activeInHierarchy).ToArray())
				Send(below, method, hasValue, value);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = GameTime + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => (object)i.owner == owner && i.method == method);
		}

		// runs the routine up to its first yield
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static GameObject Root(GameObject obj)
		{
			return obj.transform.parent == null ? obj : Root(obj.transform.parent.gameObject);
		}

		static void Awake(GameObject obj)
		{
			if (obj.activeInHierarchy)
				foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray())
					Awake(behaviour);
		}

		static void Awake(MonoBehaviour behaviour)
		{
			if (behaviour.awoken || !behaviour.gameObject.activeInHierarchy)
				return;
			behaviour.awoken = true;
			// Only Awake is sent here. Unity also sends OnEnable to each enabled behaviour as it
			// awakes.
			Call(behaviour, "Awake", false, null);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.started && behaviour != null)
					Call(behaviour, method, false, null);
		}

		// the method of that name whose one parameter takes the value, or that has none;
		// one that returns IEnumerator runs as a coroutine; an exception is logged
		static void Call(MonoBehaviour behaviour, string method, bool hasValue, object value)
		{
			(Type, string) key = (behaviour.GetType(), method);
			if (!methodCache.TryGetValue(key, out MethodInfo[] methods))
				methods = methodCache[key] = key.Item1.GetMethods().Where(m => m.Name == method).ToArray();
			MethodInfo found = null;
			if (hasValue)
				found = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			found = found ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
			// A method that does not exist is ignored without a word, for messages and invokes
			// alike. Unity's SendMessage, with its default RequireReceiver option, logs an error
			// when no component has the method, and Invoke logs an error when it cannot call the
			// method.
			if (found == null)
				return;
			try
			{
				object result = found.Invoke(behaviour, found.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator routine)
					StartCoroutine(behaviour, routine);
			}
			catch (TargetInvocationException e)
			{
				Log("Exception in " + behaviour.GetType().Name + "." + method + ": " + e.InnerException);
			}
		}

		static bool Ready(Coroutine coroutine)
		{
			object waiting = coroutine.waitingFor;
			if (waiting is WaitForSeconds)
				return GameTime >= coroutine.resumeAt - 1e-9;
			if (waiting is Coroutine inner)
				return inner.done;
			return true;
		}

		static void Step(Coroutine coroutine)
		{
			// Only a destroyed owner ends a coroutine here, so coroutines of a deactivated object
			// keep running. Unity stops them when the object is deactivated.
			if (coroutine.owner == null)
			{
				Finish(coroutine);
				return;
			}
			try
			{
				if (!coroutine.routine.MoveNext())
				{
					Finish(coroutine);
					return;
				}
			}
			catch (Exception e)
			{
				Log("Exception in coroutine of " + coroutine.owner.GetType().Name + ": " + e);
				Finish(coroutine);
				return;
			}
			coroutine.waitingFor = coroutine.routine.Current;
			// A yielded WWW blocks the whole frame until the request ends. In Unity the coroutine
			// resumes on a later frame and other frames go on in the meantime.
			if (coroutine.waitingFor is WaitForSeconds wait)
				coroutine.resumeAt = GameTime + wait.seconds;
			else if (coroutine.waitingFor is WWW www)
				www.request.Wait();
		}

		static void Finish(Coroutine coroutine)
		{
			coroutine.done = true;
			coroutines.Remove(coroutine);
		}

		static void Flush()
		{
			foreach (UnityEngine.Object obj in destroyQueue.ToArray())
				if (obj is GameObject gameObject)
					Remove(gameObject);
				else
					obj.destroyed = true;
			destroyQueue.Clear();
		}

		static void Remove(GameObject obj)
		{
			foreach (GameObject below in Tree(obj).ToArray())
			{
				// Objects are flagged as destroyed and dropped without OnDisable or OnDestroy.
				// Unity sends both to the behaviours it destroys.
				below.destroyed = true;
				foreach (Component component in below.components)
					component.destroyed = true;
				Objects.Remove(below);
				kept.Remove(below);
			}
			if (obj.transform.parent != null)
				obj.transform.parent = null;
		}
	}
}
