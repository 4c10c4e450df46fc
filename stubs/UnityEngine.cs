// Stand-in for the UnityEngine game engine, which is not here: the objects, components, maths,
// time, input, physics queries, storage and web reads that the game's scripts call, kept plain so
// that the scripts run under dotnet. Engine, at the bottom, is the engine's frame loop that the
// start drives. Nothing is drawn: there is no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object equals null, as in the engine.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied: a component passed in throws InvalidCastException,
			// where Unity clones the component's object and returns the copied component.
			return Engine.Instantiate((GameObject)original, position, rotation);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }

		internal Object Copy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeField = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (Engine.loaded) Engine.Wake(this);
			return c;
		}

		public bool activeSelf { get { return activeField; } }
		public bool activeInHierarchy { get { return activeField && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		/// <summary>
		/// No OnEnable or OnDisable is sent, unlike Unity; turning an object on only wakes scripts
		/// that have not yet had Awake.
		/// </summary>
		public void SetActive(bool value)
		{
			activeField = value;
			if (value && Engine.loaded) Engine.Wake(this);
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}

		// Active scene objects only.
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public void SendMessage(string method) { SendMessage(method, null); }

		// Reaches private methods too; with no receiver it prints an error instead of throwing.
		public void SendMessage(string method, object value)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) received |= Engine.Call(b, method, value);
			if (!received) Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }

		// A copy made by Instantiate starts afresh here.
		internal virtual void Copied() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void Copied() { awoken = started = false; }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { target = this, method = methodName, time = Time.time + time }); }

		public void StartCoroutine(string methodName) { Engine.Step(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null)); }
	}

	// Positions and angles are kept in world space; moving or turning a transform carries its
	// children along.
	public class Transform : Component, IEnumerable
	{
		Vector3 pos, euler;
		Transform parentField;
		List<Transform> children = new List<Transform>();
		/// <summary>
		/// localScale moves no child and sizes no collider, unlike Unity.
		/// </summary>
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return pos; }
			set { Vector3 d = value - pos; pos = value; foreach (Transform c in children) c.position += d; }
		}
		public Vector3 eulerAngles { get { return euler; } set { euler = Quaternion.Wrap(value); } }
		public Quaternion rotation { get { return new Quaternion(euler); } set { euler = value.eulerAngles; } }
		public Vector3 localEulerAngles
		{
			get { return Quaternion.Wrap(euler - (parent ? parent.euler : Vector3.zero)); }
			set { eulerAngles = value + (parent ? parent.euler : Vector3.zero); }
		}

		public Transform parent
		{
			get { return parentField; }
			set
			{
				if (parentField) parentField.children.Remove(this);
				parentField = value;
				if (value) value.children.Add(this);
			}
		}

		/// <summary>
		/// Translate moves along world axes; Unity's Translate(x, y, z) moves along the object's
		/// own axes unless told otherwise.
		/// </summary>
		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		/// <summary>
		/// The angles are added to the stored Euler angles, while Unity turns in the object's own
		/// space; the two agree for a turn about z alone.
		/// </summary>
		public void Rotate(Vector3 angles) { Turn(pos, angles); }

		void Turn(Vector3 pivot, Vector3 angles)
		{
			pos = pivot + new Quaternion(angles) * (pos - pivot);
			eulerAngles = euler + angles;
			foreach (Transform c in children) c.Turn(pivot, angles);
		}

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		/// <summary>
		/// Any index other than 0 or 1 reads z, where Unity throws IndexOutOfRangeException outside
		/// 0..2.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	// Holds Euler angles, each kept in 0..360.
	public struct Quaternion
	{
		Vector3 e;
		public Quaternion(Vector3 euler) { e = Wrap(euler); }
		public static Quaternion identity { get { return new Quaternion(); } }
		public Vector3 eulerAngles { get { return e; } set { e = Wrap(value); } }

		internal static Vector3 Wrap(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }
		static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }

		// Turns about z, then x, then y, as the engine does.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double z = q.e.z * Math.PI / 180, x = q.e.x * Math.PI / 180, y = q.e.y * Math.PI / 180;
			v = new Vector3((float)(v.x * Math.Cos(z) - v.y * Math.Sin(z)), (float)(v.x * Math.Sin(z) + v.y * Math.Cos(z)), v.z);
			v = new Vector3(v.x, (float)(v.y * Math.Cos(x) - v.z * Math.Sin(x)), (float)(v.y * Math.Sin(x) + v.z * Math.Cos(x)));
			return new Vector3((float)(v.x * Math.Cos(y) + v.z * Math.Sin(y)), v.y, (float)(v.z * Math.Cos(y) - v.x * Math.Sin(y)));
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0}, y:{1}, width:{2}, height:{3})", x, y, width, height); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		// Halves go to the even number, as in the engine.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random();
		// The upper bound is excluded for ints.
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
		public const float fixedDeltaTime = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Engine.errors.Add(e); Console.WriteLine("Exception: " + e); }
	}

	// Kept in a file under persistentDataPath, so the values last across launches.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return Values.TryGetValue(key, out v) ? v : defaultValue; }

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			// Every SetInt rewrites the whole file at once, where Unity writes its preferences at
			// quit or on PlayerPrefs.Save.
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		static string dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tunnelgame");

		// The setting PERSISTENT_DATA_PATH names it.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			// Unity's persistentDataPath has no setter; this one also drops the cached
			// preferences, so the next read comes from the new folder.
			set { dataPath = value; PlayerPrefs.values = null; }
		}

		// There is no browser here: the address is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Phone";
	}

	public static class Input
	{
		public static bool anyKey, multiTouchEnabled = true;
		public static Vector3 mousePosition;
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera[] allCameras { get { return Engine.Active<Camera>().ToArray(); } }

		// The camera looks along +z; a screen pixel maps onto its view as an orthographic camera does.
		public Ray ScreenPointToRay(Vector3 p)
		{
			float s = orthographicSize * 2 / Screen.height;
			return new Ray(transform.position + new Vector3((p.x - Screen.width / 2f) * s, (p.y - Screen.height / 2f) * s), Vector3.forward);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics
	{
		// Nearest box collider of an active object along the ray.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			foreach (BoxCollider box in Engine.Active<BoxCollider>())
			{
				// The box is axis-aligned at its position plus center, ignoring the object's
				// rotation and localScale, which Unity applies.
				Vector3 lo = box.transform.position + box.center - box.size / 2, hi = lo + box.size;
				float near = 0, far = best;
				for (int a = 0; a < 3 && near <= far; a++)
				{
					float o = ray.origin[a], d = ray.direction[a];
					if (d == 0) { if (o < lo[a] || o > hi[a]) near = float.MaxValue; continue; }
					float t1 = (lo[a] - o) / d, t2 = (hi[a] - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > far) continue;
				best = near;
				hit.point = ray.origin + ray.direction * near;
				hit.collider = box;
			}
			return hit.collider;
		}
	}

	// Its velocity moves the body at each fixed step.
	public class Rigidbody : Component
	{
		/// <summary>
		/// No gravity and no collision act on the body, where Unity's rigidbody falls under gravity
		/// by default.
		/// </summary>
		public Vector3 velocity;
		public float mass = 1;
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Collision(Collider collider) { this.collider = collider; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop or Pause, since no clip ends here; Unity's turns false
		/// when the clip finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Canvas : Behaviour { }

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
	}

	// material gives the renderer its own copy, as the engine does; sharedMaterial does not.
	public class Renderer : Component
	{
		Material current;
		bool own;

		// A copy shares the material until it asks for its own.
		internal override void Copied() { own = false; }
		public Material sharedMaterial { get { return current; } set { current = value; own = false; } }
		public Material material
		{
			get { if (!own && current) { current = (Material)current.Copy(); own = true; } return current; }
			set { current = value; own = true; }
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24, RGBA32 }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Wraps around, as a texture in repeat mode does.
		public Color GetPixel(int x, int y) { return pixels[(y % height + height) % height * width + (x % width + width) % width]; }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }

		// There is no renderer: the screen reads as black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < source.height; y++)
				for (int x = 0; x < source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			MemoryStream rows = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				rows.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = GetPixel(x, y);
					foreach (float f in new[] { c.r, c.g, c.b, c.a }) rows.WriteByte((byte)Math.Round(Mathf.Clamp01(f) * 255));
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Fastest, true)) rows.WriteTo(z);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = type.Select(ch => (byte)ch).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			s.Write(BigEndian(data.Length));
			s.Write(body);
			s.Write(BigEndian((int)~crc));
		}
	}

	public class WaitForEndOfFrame { }

	// Reads an address from the ad server's stand-in: the folder that the setting AD_SERVER_DIR
	// names holds host/path files. No network.
	public class WWW
	{
		public static string serverFolder = Environment.GetEnvironmentVariable("AD_SERVER_DIR") ?? Path.Combine(AppContext.BaseDirectory, "adserver");
		public string url, error, text;
		public byte[] bytes;
		/// <summary>
		/// The file is read in the constructor, so the request is done at once; Unity's WWW starts
		/// not done and finishes later.
		/// </summary>
		public bool isDone = true;

		public WWW(string url)
		{
			this.url = url;
			Uri uri = new Uri(url);
			string file = Path.Combine(serverFolder, uri.Host, uri.AbsolutePath.TrimStart('/'));
			if (!File.Exists(file)) { error = "404 Not Found"; return; }
			bytes = File.ReadAllBytes(file);
			text = System.Text.Encoding.UTF8.GetString(bytes);
		}

		// The size comes from the PNG header; the frame is blank.
		public Texture2D texture
		{
			get
			{
				Func<int, int> at = i => bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3];
				return new Texture2D(at(16), at(20)) { name = Path.GetFileName(url) };
			}
		}
	}

	public class WWWForm
	{
		public Dictionary<string, byte[]> binaryData = new Dictionary<string, byte[]>();
		/// <summary>
		/// The file name is dropped, where Unity sends it with the data.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { binaryData[fieldName] = contents; }
	}

	// The engine's own part: the scene's objects and the frame loop, run in fixed 0.02 s frames.
	public static class Engine
	{
		public class Pending { public MonoBehaviour target; public string method; public float time; }

		public static List<GameObject> objects = new List<GameObject>();
		public static List<Exception> errors = new List<Exception>();
		public static bool loaded;
		// Stand-ins that keep a launch's state forget it here.
		public static event Action Resetting;
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<Object> destroyQueue = new List<Object>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> nextFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>>(), endOfFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// A new launch: no objects, time 0, saved values read again.
		public static void Reset()
		{
			objects.Clear(); errors.Clear(); invokes.Clear(); destroyQueue.Clear(); nextFrame.Clear(); endOfFrame.Clear();
			loaded = false;
			Time.time = 0;
			Time.timeScale = 1;
			Input.anyKey = false;
			PlayerPrefs.values = null;
			if (Resetting != null) Resetting();
		}

		// Wakes the laid-out scene and runs its first frame.
		public static void Load()
		{
			loaded = true;
			foreach (GameObject o in objects.ToList()) Wake(o);
			Frame();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Each("Start");
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				foreach (Rigidbody body in Active<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
			}
			// No LateUpdate is sent, and FixedUpdate runs exactly once a frame, where Unity sends
			// LateUpdate after Update and may run FixedUpdate zero or several times a frame.
			Each("Update");
			foreach (Pending p in invokes.Where(p => p.time <= Time.time).ToList())
			{
				invokes.Remove(p);
				if (p.target) Call(p.target, p.method, null);
			}
			Resume(nextFrame);
			GUI.drawn.Clear();
			Each("OnGUI");
			GUI.click = null;
			Resume(endOfFrame);
			foreach (Object o in destroyQueue.ToList()) Kill(o);
			destroyQueue.Clear();
			Time.time += Time.deltaTime;
		}

		public static IEnumerable<T> Active<T>()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(c => !(c is Behaviour) || (c as Behaviour).enabled).ToList();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Active<MonoBehaviour>())
			{
				if (!b || !b.awoken || !b.gameObject.activeInHierarchy) continue;
				if (message == "Start") { if (!b.started) { b.started = true; Call(b, message, null); } }
				else if (b.started) Call(b, message, null);
			}
		}

		// Awake for each script of an active object and its children that has not had it.
		internal static void Wake(GameObject o)
		{
			if (!o.activeInHierarchy) return;
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
				if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			foreach (Transform child in o.transform) Wake(child.gameObject);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == name && i.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		// Calls a script's method by name, as messages do; an exception is printed, not thrown.
		internal static bool Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			// A value of another type is converted to the parameter's type, so an int reaches a
			// float or string parameter; Unity's SendMessage passes the value as it is.
			if (ps.Length == 1)
				args = new[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType, CultureInfo.InvariantCulture) };
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		// Runs a coroutine to its next yield.
		internal static void Step(MonoBehaviour b, IEnumerator routine)
		{
			try { if (!b || !routine.MoveNext()) return; }
			catch (Exception e) { Debug.LogException(e); return; }
			(routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add(new KeyValuePair<MonoBehaviour, IEnumerator>(b, routine));
		}

		static void Resume(List<KeyValuePair<MonoBehaviour, IEnumerator>> waiting)
		{
			List<KeyValuePair<MonoBehaviour, IEnumerator>> now = waiting.ToList();
			waiting.Clear();
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in now) Step(r.Key, r.Value);
		}

		/// <summary>
		/// No OnDestroy is sent, which Unity sends to each destroyed script.
		/// </summary>
		static void Kill(Object o)
		{
			if (o.destroyed) return;
			o.destroyed = true;
			GameObject g = o as GameObject;
			if (!ReferenceEquals(g, null))
			{
				foreach (Transform child in g.transform) Kill(child.gameObject);
				g.transform.parent = null;
				objects.Remove(g);
				foreach (Component c in g.components) c.destroyed = true;
			}
			else if (o is Component) ((Component)o).gameObject.components.Remove((Component)o);
		}

		// Clones the object with its components and children, named "X(Clone)"; references
		// inside the copied hierarchy point at the copies.
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Clone(original, map);
			copy.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object v = f.GetValue(c) as Object, to;
						if (!ReferenceEquals(v, null) && map.TryGetValue(v, out to)) f.SetValue(c, to);
					}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (loaded) Wake(copy);
			return copy;
		}

		static GameObject Clone(GameObject o, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(o.name) { layer = o.layer, tag = o.tag, activeField = o.activeField };
			map[o] = g;
			map[o.transform] = g.transform;
			g.transform.position = o.transform.position;
			g.transform.eulerAngles = o.transform.eulerAngles;
			g.transform.localScale = o.transform.localScale;
			foreach (Component c in o.components.Where(c => !(c is Transform)))
			{
				// MemberwiseClone copies fields shallowly, so a list or array held by a script is
				// shared by original and copy, where Unity gives the copy its own serialized copy.
				Component k = (Component)c.Copy();
				k.gameObject = g;
				k.Copied();
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in o.transform) Clone(child.gameObject, map).transform.parent = g.transform;
			return g;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
