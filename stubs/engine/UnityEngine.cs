// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that the game's
// scripts and the example host call, behaving as Unity does where the scripts depend on it.
// Engine.Frame is the host's frame loop; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal virtual bool alive => true;

		public static implicit operator bool(Object o) => (object)o != null && o.alive;

		/// <summary>Clones a GameObject with its children and components; references among them point at the clones.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be cloned here: any other original makes the cast null and the
			// copy fails, where Unity also clones a component with its object.
			var map = new Dictionary<Object, Object>();
			Copy(original as GameObject, map).name += "(Clone)";
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c);
						if (value is Object o && map.TryGetValue(o, out Object clone))
							f.SetValue(c, clone);
						else if (value is UnityEvent)
							f.SetValue(c, new UnityEvent());
					}
			return (T)map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.sizeDelta = source.transform.sizeDelta;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
				copy.components.Add((Component)(map[c] = (Component)c.MemberwiseClone()));
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, map).transform.SetParent(copy.transform);
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool removed;

		public GameObject(string name)
		{
			this.name = name;
			// Every object starts with a RectTransform, where Unity's GameObject constructor adds
			// a plain Transform.
			components.Add(new RectTransform { gameObject = this });
			Engine.objects.Add(this);
		}

		internal override bool alive => !removed;
		public RectTransform transform => (RectTransform)components[0];
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes; no OnEnable or OnDisable is called, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		internal void Remove()
		{
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Remove();
			removed = true;
			transform.SetParent(null);
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal override bool alive => gameObject;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition;
		/// <summary>
		/// Local positions are simply added, with no parent scale applied, unlike Unity.
		/// </summary>
		public Vector3 position => parent == null ? localPosition : parent.position + localPosition;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public void SetSiblingIndex(int index)
		{
			parent.children.Remove(this);
			parent.children.Insert(Math.Min(index, parent.children.Count), this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.routines.Add((this, routine));
		}

		/// <summary>Stops only that same enumerator.</summary>
		public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

		internal void Call(string method) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
	}

	/// <summary>The host's frame loop.</summary>
	public static class Engine
	{
		/// <summary>Every GameObject not yet destroyed.</summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> live = objects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in live.Where(started.Add))
				b.Call("Start");
			foreach (MonoBehaviour b in live)
			{
				// FixedUpdate runs exactly once per frame, just before Update, where Unity runs it
				// on its fixed timestep zero or more times a frame.
				b.Call("FixedUpdate");
				b.Call("Update");
			}
			// Every yielded value except an unfinished WWW resumes on the next frame, so a wait
			// such as WaitForSeconds is not honored as Unity would.
			foreach (var r in routines.ToList())
				if (r.owner && r.owner.gameObject.activeInHierarchy && !(r.routine.Current is WWW www && !www.isDone)
					&& routines.Remove(r) && r.routine.MoveNext())
					routines.Add(r);
			foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.owner)
					i.owner.Call(i.method);
			}
			DG.Tweening.DOTween.Step(deltaTime);
			foreach (GameObject g in destroyed.Where(g => g).ToList())
				g.Remove();
			destroyed.Clear();
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Environment.CurrentDirectory;
	}

	/// <summary>Loads from the Resources folder beside the program.</summary>
	public static class Resources
	{
		/// <summary>
		/// Only TextAsset and .png Sprite loads are served; every other type gives null, unlike
		/// Unity.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file != null && systemTypeInstance == typeof(TextAsset))
				return new TextAsset(File.ReadAllText(file));
			if (file != null && systemTypeInstance == typeof(Sprite) && file.EndsWith(".png"))
				return new Sprite { name = Path.GetFileName(path) };
			return null;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) => this.text = text;
		public string text { get; }
	}

	public class Sprite : Object { }

	public class Camera : Behaviour { }

	/// <summary>Nothing animates.</summary>
	public class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
	}

	/// <summary>A GET of the URL; done when the answer or the error has come.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task request;

		public WWW(string url) => request = Task.Run(async () =>
		{
			try
			{
				HttpResponseMessage response = await client.GetAsync(url);
				if (response.IsSuccessStatusCode)
					text = await response.Content.ReadAsStringAsync();
				else
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		});

		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone => request.IsCompleted;

		public void Dispose() { }
	}

	/// <summary>Reaches a class of the host by its full name among the loaded classes; its static methods by their exact names.</summary>
	public class AndroidJavaClass : IDisposable
	{
		readonly Type type;

		public AndroidJavaClass(string className) =>
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
				?? throw new TypeLoadException("ClassNotFoundException: " + className);

		public void CallStatic(string methodName, params object[] args) => CallStatic<object>(methodName, args);

		public T CallStatic<T>(string methodName, params object[] args) =>
			(T)(type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static)
				?? throw new MissingMethodException(type.FullName, methodName)).Invoke(null, args);

		public void Dispose() { }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class RectTransformUtility
	{
		/// <summary>No projection: the point less the rectangle's position.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
			return true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Records the scene asked for; no scene is loaded.</summary>
	public static class SceneManager
	{
		public static string loadedScene;

		public static void LoadScene(string sceneName)
		{
			loadedScene = sceneName;
			Debug.Log("LoadScene " + sceneName);
		}
	}
}
