// Stand-in for UnityEngine (Unity 4): only the members the game calls. The frame loop,
// scenes, messages, invokes and coroutines run in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using UnityHost;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void Destroy(Object obj) { Host.Destroy(obj); }

		public static void DontDestroyOnLoad(Object obj) { Host.Keep(obj); }

		// a destroyed object compares equal to null
		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = (object)a != null && !a.destroyed, aliveB = (object)b != null && !b.destroyed;
			return aliveA ? (object)a == b : !aliveB;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return base.Equals(other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Host.Register(this);
			AddComponent(typeof(Transform));
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool active { get { return activeInHierarchy; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			// Deactivating sends nothing, and reactivating only awakes behaviours not yet awoken.
			// Unity sends OnDisable and OnEnable to the object's enabled behaviours.
			if (value)
				Host.Activated(this);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			Host.Added(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type)
		{
			return Host.Tree(this).Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public void SendMessage(string methodName) { Host.Send(this, methodName, false, null); }

		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, true, value); }

		public void BroadcastMessage(string methodName) { Host.Broadcast(this, methodName, false, null); }

		public void BroadcastMessage(string methodName, object value) { Host.Broadcast(this, methodName, true, value); }

		public static GameObject Find(string name) { return Host.Find(name); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void BroadcastMessage(string methodName, object value) { gameObject.BroadcastMessage(methodName, value); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 worldPosition;

		/// <summary>
		/// Rotation is a plain value here. Turning a parent neither turns nor moves its children,
		/// unlike Unity.
		/// </summary>
		public Quaternion rotation { get; set; }

		/// <summary>
		/// The angles come back exactly as they were set, negative or over 360 included. Unity
		/// returns them in the 0 to 360 range.
		/// </summary>
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		// children keep their offset from the parent
		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				Vector3 offset = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children)
					child.position = child.position + offset;
			}
		}

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found.children.FirstOrDefault(c => c.name == part);
				if (found == null)
					return null;
			}
			return found;
		}

		public Transform FindChild(string path) { return Find(path); }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 target)
		{
			Vector3 d = target - worldPosition;
			float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
			rotation = Quaternion.Euler(pitch, yaw, 0);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	// holds Euler angles
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString() { return string.Format("RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Round(float f) { return (float)Math.Round(f); }

		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

		public static float Log10(float f) { return (float)Math.Log10(f); }

		public static float Abs(float f) { return Math.Abs(f); }

		public static float Floor(float f) { return (float)Math.Floor(f); }

		public static float Sin(float f) { return (float)Math.Sin(f); }
	}

	public static class Random
	{
		public static float Range(float min, float max) { return min + (float)Host.Random.NextDouble() * (max - min); }

		public static int Range(int min, int max) { return Host.Random.Next(min, max); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log("" + message); }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Host.LevelName; } }

		/// <summary>
		/// Always false here, while Unity gives true inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static void LoadLevel(string name) { Host.PendingLevel = name; }

		/// <summary>
		/// Only prints the address. Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("browser opens: " + url); }

		/// <summary>
		/// Only prints the call. Unity calls that JavaScript function of the web page.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args) { Host.Print("page calls: " + functionName + "(" + string.Join(", ", args) + ")"); }

		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1000 by 625 here. Unity reports the real window size.
		/// </summary>
		public static int width = 1000;
		public static int height = 625;
	}

	public enum KeyCode { Tab }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.KeysDown.Contains(key); }
	}

	public static class Resources
	{
		// path.* under a folder named Resources among the files beside the build
		public static Object Load(string path)
		{
			string folder = AppContext.BaseDirectory, dir = Path.GetDirectoryName(path), file = Path.GetFileName(path);
			foreach (string resources in Directory.GetDirectories(folder, "Resources", SearchOption.AllDirectories))
			{
				string inDir = Path.Combine(resources, dir);
				string found = Directory.Exists(inDir) ? Directory.GetFiles(inDir, file + ".*").FirstOrDefault() : null;
				if (found == null)
					continue;
				if (found.EndsWith(".txt"))
					return new TextAsset { name = file, text = File.ReadAllText(found) };
				// Any file that is not .txt becomes a clip with no sound. Its length is the bytes
				// after a 44-byte WAV header divided by the byte rate read at offset 28. Unity
				// decodes the audio itself.
				byte[] wav = File.ReadAllBytes(found);
				return new AudioClip { name = file, length = (wav.Length - 44) / (float)BitConverter.ToInt32(wav, 28) };
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public string text;

		public override string ToString() { return text; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		public bool mute;
		public float panLevel = 1;
		public AudioRolloffMode rolloffMode;
		public float dopplerLevel = 1;
		public float maxDistance = 500;
		double playedAt = -1;

		// a clip plays for its length in game time, or until stopped
		public bool isPlaying
		{
			// Play only marks the game time, so Time.timeScale stretches or halts a clip here.
			// Unity plays audio in real time, whatever timeScale is.
			get { return playedAt >= 0 && (loop || (clip != null && Host.GameTime - playedAt < clip.length / pitch)); }
		}

		public void Play() { playedAt = Host.GameTime; }

		public void Stop() { playedAt = -1; }
	}

	public class Camera : MonoBehaviour
	{
		public bool enabled = true;
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material rendererMaterial;

		public Material material
		{
			get { return rendererMaterial ?? (rendererMaterial = new Material()); }
			set { rendererMaterial = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	// strings kept in the file that the host names
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(Host.PrefsPath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PrefsPath)) : new Dictionary<string, string>();
				return prefs;
			}
		}

		internal static void Reload() { prefs = null; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static string GetString(string key) { return Prefs.TryGetValue(key, out string value) ? value : ""; }

		public static void SetString(string key, string value) { Prefs[key] = value; }

		/// <summary>
		/// Prefs reach the file only through Save. Unity also writes them when the application
		/// quits.
		/// </summary>
		public static void Save() { File.WriteAllText(Host.PrefsPath, JsonSerializer.Serialize(Prefs)); }

		public static void DeleteAll() { Prefs.Clear(); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}

	// real HTTP: a GET, or a POST of the form's fields
	public class WWW
	{
		/// <summary>
		/// Requests give up after ten seconds here, with the timeout's message as error. Unity's
		/// WWW sets no such limit of its own.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal readonly Task<string> request;
		string failure;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form) { request = Send(url, form); }

		async Task<string> Send(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				if (!response.IsSuccessStatusCode)
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				return await response.Content.ReadAsStringAsync();
			}
			catch (Exception e)
			{
				failure = e.Message;
				return "";
			}
		}

		public string error { get { return request.Result == null ? null : failure; } }

		public string text { get { return request.Result; } }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitingFor;
		internal double resumeAt;
		internal bool done;
	}
}
