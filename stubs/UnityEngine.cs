// stand-in for the Unity engine: objects and behaviours, the player loop, time, input, the application,
// saved prefs in a text file, and the sound device printing each sound played
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		
		static bool Dead(Object o)
		{
			return o is null || o.destroyed;
		}
		
		//a destroyed object equals null
		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, b) || ((a is null || b is null) && Dead(a) && Dead(b));
		}
		
		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}
		
		public static implicit operator bool(Object o)
		{
			return !Dead(o);
		}
		
		/// <summary>
		/// Removes the object at once, unlike Unity, which destroys it at the end of the frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (Dead(o))
			{
				return;
			}
			if (o is GameObject g)
			{
				foreach (Component c in g.components.ToArray())
				{
					Destroy(c);
				}
				GameObject.scene.Remove(g);
				o.destroyed = true;
				return;
			}
			Component component = (Component)o;
			bool wasOn = component is Behaviour b && b.isActiveAndEnabled;
			component.gameObject.components.Remove(component);
			if (wasOn)
			{
				component.Send("OnDisable");
			}
			o.destroyed = true;
			component.Send("OnDestroy");
		}
		
		/// <summary>
		/// Returns a match from any object, active or not, unlike Unity, which skips inactive ones.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Component
		{
			return GameObject.scene.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}
	
	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		bool active = true;
		
		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
			transform = AddComponent<Transform>();
		}
		
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}
		
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			c.Send("Awake");
			if (c is Behaviour b && b.isActiveAndEnabled)
			{
				c.Send("OnEnable");
			}
			return c;
		}
		
		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}
		
		public bool activeSelf
		{
			get { return active; }
		}
		
		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			active = value;
			foreach (Behaviour b in components.OfType<Behaviour>().Where(b => b.enabled).ToArray())
			{
				b.Send(value ? "OnEnable" : "OnDisable");
			}
		}
		
		//reaches public and private methods of its components
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				c.Send(methodName, value);
			}
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject;
		
		public Transform transform
		{
			get { return gameObject.transform; }
		}
		
		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
		
		internal void Send(string methodName, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
			{
				m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
			}
		}
	}
	
	public class Behaviour : Component
	{
		public bool enabled = true;
		
		public bool isActiveAndEnabled
		{
			get { return enabled && !destroyed && gameObject.activeSelf; }
		}
	}
	
	public class MonoBehaviour : Behaviour
	{
		class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public double at;
			public float repeat;
			public int frame;
		}
		
		static List<Timer> timers = new List<Timer>();
		internal bool started;
		
		void Schedule(string method, IEnumerator routine, float delay, float repeat)
		{
			timers.Add(new Timer { owner = this, method = method, routine = routine, at = PlayerLoop.time + delay, repeat = repeat, frame = PlayerLoop.frameCount + 1 });
		}
		
		public void Invoke(string methodName, float time)
		{
			Schedule(methodName, null, time, 0);
		}
		
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Schedule(methodName, null, time, repeatRate);
		}
		
		public void CancelInvoke()
		{
			timers.RemoveAll(t => t.owner == this && t.method != null);
		}
		
		public void CancelInvoke(string methodName)
		{
			timers.RemoveAll(t => t.owner == this && t.method == methodName);
		}
		
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				Schedule(null, routine, wait == null ? 0 : wait.seconds, 0);
			}
		}
		
		public static void print(object message)
		{
			Console.WriteLine(message);
		}
		
		//runs the invokes and coroutines that are due, on scaled time
		internal static void RunTimers()
		{
			Timer t;
			while ((t = timers.Where(x => x.at <= PlayerLoop.time + 1e-9 && x.frame <= PlayerLoop.frameCount).OrderBy(x => x.at).FirstOrDefault()) != null)
			{
				timers.Remove(t);
				if (t.owner.destroyed)
				{
					continue;
				}
				if (t.routine != null)
				{
					t.owner.StartCoroutine(t.routine);
					continue;
				}
				if (t.repeat > 0)
				{
					t.owner.Schedule(t.method, null, (float)(t.at + t.repeat - PlayerLoop.time), t.repeat);
				}
				t.owner.Send(t.method);
			}
		}
	}
	
	//the host plays the game in fixed frames
	public static class PlayerLoop
	{
		public const double frameTime = 0.02;
		public static int frameCount;
		//scaled time, kept exact over long plays
		public static double time;
		
		public static void Play(double seconds)
		{
			for (int i = 0; i < Math.Round(seconds / frameTime); i++)
			{
				frameCount++;
				time += frameTime * Time.timeScale;
				Time.deltaTime = (float)(frameTime * Time.timeScale);
				Time.time = (float)time;
				foreach (MonoBehaviour b in GameObject.scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()))
				{
					if (b.isActiveAndEnabled && !b.started)
					{
						b.started = true;
						b.Send("Start");
					}
					if (b.isActiveAndEnabled)
					{
						b.Send("Update");
					}
				}
				MonoBehaviour.RunTimers();
				Input.keyDown = KeyCode.None;
			}
		}
	}
	
	public class WaitForSeconds
	{
		public float seconds;
		
		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
	
	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}
	
	public enum KeyCode { None, Escape }
	
	public static class Input
	{
		//pressed by the host for one frame
		public static KeyCode keyDown;
		
		public static bool GetKeyDown(KeyCode key)
		{
			return key == keyDown;
		}
	}
	
	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
	
	public static class Application
	{
		/// <summary>
		/// Settable here; in Unity it is read-only.
		/// </summary>
		public static RuntimePlatform platform;
		public static string loadedLevelName;
		public static bool hasQuit;
		public static Action<string> buildLevel;
		
		public static void Quit()
		{
			hasQuit = true;
		}
		
		public static void LoadLevel(string name)
		{
			foreach (GameObject g in GameObject.scene.ToArray())
			{
				Object.Destroy(g);
			}
			loadedLevelName = name;
			buildLevel(name);
		}
	}
	
	public static class Resources
	{
		/// <summary>
		/// Does nothing, unlike Unity, which unloads unused assets and returns an operation.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}
	
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;
		
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		
		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return Values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}
		
		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
		
		public static void DeleteAll()
		{
			values = new Dictionary<string, string>();
			File.Delete(file);
		}
	}
	
	public struct Vector2
	{
		public float x, y;
		public static Vector2 zero = new Vector2(0, 0);
		
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}
	
	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 one = new Vector3(1, 1, 1);
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		
		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		
		public override string ToString()
		{
			return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}
	
	public class Transform : Component
	{
		public Vector3 position, localScale = Vector3.one;
	}
	
	public enum RigidbodyConstraints { None, FreezeRotation }
	
	/// <summary>
	/// Only stores constraints and no physics moves the body, unlike Unity's Rigidbody.
	/// </summary>
	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}
	
	public class Camera : Behaviour
	{
		public static Camera main;
		
		/// <summary>
		/// Each new camera becomes main, unlike Unity, where main is the first enabled camera
		/// tagged MainCamera.
		/// </summary>
		public Camera()
		{
			main = this;
		}
	}
	
	public enum LightShadows { None, Hard, Soft }
	
	public class Light : Behaviour
	{
		public LightShadows shadows;
	}
	
	public class AudioClip : Object
	{
	}
	
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, isPlaying;
		
		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : ""));
		}
		
		public void Stop()
		{
			if (isPlaying)
			{
				Console.WriteLine("[sound] " + clip.name + " stopped");
			}
			isPlaying = false;
		}
		
		public void PlayOneShot(AudioClip oneShot)
		{
			Console.WriteLine("[sound] " + oneShot.name);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
	
	public class Slider : Behaviour
	{
		float current;
		public float maxValue = 1;
		
		public float value
		{
			get { return current; }
			set { current = Math.Clamp(value, 0, maxValue); }
		}
	}
}
