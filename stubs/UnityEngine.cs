// Stand-in for the Unity engine (UnityEngine): objects, components, messages, coroutines, levels, saved-data path and WWW.
// There is no renderer or sound device: textures, sprites, the screen and audio are plain records.
// The host says how each level is built (Engine.Levels), runs frames (Engine.Frame) and clears everything (Engine.Reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingOperation;

		public static void Frame()
		{
			if (pendingLevel != null)
			{
				foreach (GameObject o in objects.ToArray())
					if (!o.kept) Object.Destroy(o);
				string level = pendingLevel;
				pendingLevel = null;
				Levels[level]();
				pendingOperation.isDone = true;
			}
			MonoBehaviour[] behaviours = objects.ToArray().SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour b in behaviours)
				if (b && b.enabled && !b.started && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
				}
			foreach (MonoBehaviour b in behaviours)
				if (b && b.enabled && b.started && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToArray())
			{
				// A coroutine yielding a level load waits until that level is built; any other
				// yield, WaitForEndOfFrame included, resumes on the next frame, where Unity
				// resumes WaitForEndOfFrame later in the same frame.
				if (c.Value.Current is AsyncOperation operation && !operation.isDone && c.Key) continue;
				// A coroutine stops here only when its owner is destroyed; Unity also stops it
				// when the owner's object is deactivated.
				if (!c.Key || !c.Value.MoveNext()) coroutines.Remove(c);
			}
		}

		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray()) Object.Destroy(o);
			coroutines.Clear();
			pendingLevel = null;
		}

		internal static void Run(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext()) coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
		}

		internal static MethodInfo Method(object target, string name)
		{
			return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		}

		internal static object Call(object target, string name)
		{
			return Method(target, name)?.Invoke(target, null);
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public static void Destroy(Object o)
		{
			// Destroy takes effect at once here, removing the object from the engine list; Unity
			// waits until the end of the frame.
			o.destroyed = true;
			if (o is GameObject go)
			{
				go.components.ForEach(c => c.destroyed = true);
				Engine.objects.Remove(go);
			}
		}

		public static void DontDestroyOnLoad(Object o)
		{
			((GameObject) o).kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : class
		{
			return components.FirstOrDefault(c => c is T && c) as T;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T) AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component) Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			// Awake runs here even for a component added to an inactive object; Unity delays Awake
			// until the object is active.
			Engine.Call(c, "Awake");
			return c;
		}

		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo method = Engine.Method(c, methodName);
				if (method == null) continue;
				method.Invoke(c, null);
				received = true;
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Transform
	{
		public GameObject gameObject;
		public Transform parent;
		public Vector3 localPosition;
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Run(this, routine);
		}
	}

	public class AsyncOperation
	{
		public bool isDone;

		public float progress
		{
			get { return isDone ? 1 : 0; }
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public enum SystemLanguage { English, Japanese, Turkish, Unknown }

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZigZag Cars Forest");

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ja": return SystemLanguage.Japanese;
					case "tr": return SystemLanguage.Turkish;
					case "en": case "iv": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void LoadLevel(string name)
		{
			LoadLevelAsync(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingLevel = name;
			return Engine.pendingOperation = new AsyncOperation();
		}
	}

	public class WWW
	{
		public string text = string.Empty;
		public string error;
		public byte[] bytes = new byte[0];

		public WWW(string url)
		{
			try
			{
				// The download blocks for up to ten seconds inside the constructor, with any
				// failure put in error; Unity's WWW returns at once and downloads in the
				// background.
				using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
					bytes = client.GetByteArrayAsync(url).Result;
				text = System.Text.Encoding.UTF8.GetString(bytes);
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
			texture.bytes = bytes;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	public record struct Vector2(float x, float y);
	public record struct Vector3(float x, float y, float z);
	public record struct Rect(float x, float y, float width, float height);
	public enum TextAnchor { LowerCenter }
	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public int width, height;
		public byte[] bytes;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public void ReadPixels(Rect source, int x, int y)
		{
		}

		public void Apply()
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture };
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}
}
