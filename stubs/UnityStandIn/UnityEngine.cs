// Stands in for the Unity engine (UnityEngine), the host program that is not here: only the members
// that src/ and example/ call. Where src/ relies on how Unity behaves (the life cycle of scripts,
// messages, Instantiate), it behaves so; Player runs the frames that the Unity player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>
	/// Only a null reference converts to false in this stub; in Unity an object that has been
	/// destroyed also converts to false.
	/// </summary>
	public class Object
	{
		string m_szName = string.Empty;

		public virtual string name { get { return m_szName; } set { m_szName = value; } }

		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// The original is cast to GameObject here, so only a GameObject can be cloned; Unity's
			// Instantiate also takes a component, clones its whole object and returns the clone's
			// matching component.
			return (T)(Object)Player.Clone(original as GameObject);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject obj in Player.m_lObjects)
			{
				if (obj.activeInHierarchy && obj.GetComponent<T>() != null)
				{
					return obj.GetComponent<T>();
				}
			}
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_lComponents = new List<Component>();
		internal bool m_bActiveSelf = true;

		public string tag { get; set; } = "Untagged";

		public GameObject(string szName)
		{
			name = szName;
			Player.m_lObjects.Add(this);
			// Every object gets a RectTransform as its first component in this stub, whereas Unity
			// gives a new GameObject a plain Transform.
			Attach(typeof(RectTransform));
		}

		public Transform transform { get { return (Transform)m_lComponents[0]; } }
		public bool activeSelf { get { return m_bActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_bActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool bValue)
		{
			bool bWasActive = activeInHierarchy;
			m_bActiveSelf = bValue;
			Player.ActiveChanged(this, bWasActive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = Attach(type);
			if (Player.m_bPlaying && activeInHierarchy)
			{
				Player.Awaken(this);
			}
			return component;
		}

		internal Component Attach(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_GameObject = this;
			m_lComponents.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Player.m_lBehaviours.Add(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return m_lComponents.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return m_lComponents.OfType<T>().ToArray();
		}

		public static GameObject FindGameObjectWithTag(string szTag)
		{
			// A tag that no active object carries gives null here, and any string is accepted;
			// Unity throws for a tag that is not defined in its tag manager.
			return Player.m_lObjects.FirstOrDefault(obj => obj.tag == szTag && obj.activeInHierarchy);
		}

		public void BroadcastMessage(string szMethodName, SendMessageOptions options)
		{
			BroadcastMessage(szMethodName, null, options);
		}

		/// <summary>
		/// Calls the method on every component of this object and of its active children. A method
		/// without parameters is called even when an argument is given, as Unity does.
		/// </summary>
		public void BroadcastMessage(string szMethodName, object parameter, SendMessageOptions options)
		{
			// The options argument is never read: with RequireReceiver Unity reports an error when
			// no component has the method, while here nothing happens.
			Player.SendToObject(this, szMethodName, parameter);
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeInHierarchy)
				{
					child.gameObject.BroadcastMessage(szMethodName, parameter, options);
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		/// <summary>
		/// Calls the method on every component of this object, then of each parent up to the root.
		/// </summary>
		public void SendMessageUpwards(string szMethodName, object value, SendMessageOptions options)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				// As in BroadcastMessage, the options are ignored, so a missing receiver is never
				// reported.
				Player.SendToObject(t.gameObject, szMethodName, value);
			}
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled to false only keeps Player from sending Start and Update; Unity also
		/// sends OnDisable, and later OnEnable, when a behaviour's enabled flag changes.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		readonly List<Transform> m_lChildren = new List<Transform>();

		public Vector3 localPosition { get; set; }
		/// <summary>
		/// Both values are stored on their own and ignore the parent, whereas in Unity position and
		/// localPosition are derived from each other through the parent chain.
		/// </summary>
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			bool bWasActive = gameObject.activeInHierarchy;
			if (m_Parent != null)
			{
				m_Parent.m_lChildren.Remove(this);
			}
			m_Parent = parent;
			if (parent != null)
			{
				parent.m_lChildren.Add(this);
			}
			Player.ActiveChanged(gameObject, bWasActive);
		}

		public void SetAsLastSibling()
		{
			if (m_Parent != null)
			{
				m_Parent.m_lChildren.Remove(this);
				m_Parent.m_lChildren.Add(this);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_lChildren.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		public Vector2 anchoredPosition { get; set; }
		/// <summary>
		/// The size is taken from sizeDelta alone; in Unity rect equals sizeDelta only when the
		/// anchors meet at one point.
		/// </summary>
		public Rect rect { get { return new Rect(sizeDelta.x, sizeDelta.y); } }
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float fX, float fY)
		{
			x = fX;
			y = fY;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float fX, float fY, float fZ)
		{
			x = fX;
			y = fY;
			z = fZ;
		}
	}

	/// <summary>
	/// Keeps the Euler angles it was made from, which is all that src/ reads back.
	/// </summary>
	public struct Quaternion
	{
		Vector3 m_vEuler;

		public Vector3 eulerAngles { get { return m_vEuler; } }

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion q = new Quaternion();
			q.m_vEuler = new Vector3(Wrap(x), Wrap(y), Wrap(z));
			return q;
		}

		static float Wrap(float fAngle)
		{
			fAngle %= 360f;
			return fAngle < 0f ? fAngle + 360f : fAngle;
		}
	}

	/// <summary>
	/// Only the size, which is all that src/ reads.
	/// </summary>
	public struct Rect
	{
		public float width;
		public float height;

		public Rect(float fWidth, float fHeight)
		{
			width = fWidth;
			height = fHeight;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float fR, float fG, float fB, float fA)
		{
			r = fR;
			g = fG;
			b = fB;
			a = fA;
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }

		public static Color Lerp(Color from, Color to, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public static class Mathf
	{
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}

	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();

		/// <summary>
		/// Between min and max, both included.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)s_Random.NextDouble() * (max - min);
		}

		/// <summary>
		/// From min up to max, max left out.
		/// </summary>
		public static int Range(int min, int max)
		{
			return s_Random.Next(min, max);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		Tab,
		Q,
		Escape,
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> m_hsPressed = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return m_hsPressed.Contains(key); }
		/// <summary>
		/// GetKeyDown answers exactly as GetKey does; the two agree only because PressKeys holds a
		/// key for a single frame.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return m_hsPressed.Contains(key); }
	}

	public static class Application
	{
		internal static bool m_bQuitRequested;

		public static int targetFrameRate { get; set; }

		public static void Quit()
		{
			// Quit only sets the flag that Player.IsQuitRequested reports; the frames keep running
			// until the caller checks it.
			m_bQuitRequested = true;
		}
	}

	/// <summary>
	/// The log is standard error.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message) { System.Console.Error.WriteLine(message); }
		public static void LogError(object message) { System.Console.Error.WriteLine("Error: " + message); }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1920 by 1080, unlike Unity, which reports the size of the actual
		/// window.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	/// <summary>
	/// Renders nothing; screen and world points are the same.
	/// </summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject obj = GameObject.FindGameObjectWithTag("MainCamera");
				return obj ? obj.GetComponent<Camera>() : null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public class Canvas : Behaviour
	{
		public float scaleFactor { get; set; } = 1f;
	}

	public class CanvasRenderer : Component
	{
		float m_fAlpha = 1f;

		public void SetAlpha(float fAlpha) { m_fAlpha = fAlpha; }
		public float GetAlpha() { return m_fAlpha; }
	}

	/// <summary>
	/// Art is not here: a sprite is a blank placeholder with a name.
	/// </summary>
	public class Sprite : Object
	{
	}

	/// <summary>
	/// Sound is not here: a clip is a blank placeholder with a name.
	/// </summary>
	public class AudioClip : Object
	{
	}

	/// <summary>
	/// A device: it keeps only whether it is playing.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop is called, even with no clip set; in Unity it turns
		/// false when the clip ends, and Play without a clip plays nothing.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute(int minLines, int maxLines)
		{
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_lFields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_lFields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	/// <summary>
	/// A real HTTP POST of the form, urlencoded, started at once.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient s_Client = new HttpClient();
		internal static int s_nInFlight;
		volatile bool m_bDone;
		string m_szText = string.Empty;
		string m_szError = string.Empty;

		public WWW(string url, WWWForm form)
		{
			Interlocked.Increment(ref s_nInFlight);
			Post(url, new FormUrlEncodedContent(form.m_lFields));
		}

		async void Post(string szUrl, HttpContent content)
		{
			try
			{
				HttpResponseMessage response = await s_Client.PostAsync(szUrl, content).ConfigureAwait(false);
				string szBody = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (response.IsSuccessStatusCode)
				{
					m_szText = szBody;
				}
				else
				{
					m_szError = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_szError = e.Message;
			}
			m_bDone = true;
			Interlocked.Decrement(ref s_nInFlight);
		}

		public bool isDone { get { return m_bDone; } }
		public string text { get { return m_bDone ? m_szText : string.Empty; } }
		/// <summary>
		/// Until the request is done, and after a success, error is the empty string, where Unity's
		/// WWW gives null.
		/// </summary>
		public string error { get { return m_bDone ? m_szError : string.Empty; } }
	}

	/// <summary>
	/// Does the Unity player's part for the objects built in code: runs frames (Awake, Start,
	/// Update, OnDisable, as Unity orders them), presses keys and makes clones.
	/// </summary>
	public static class Player
	{
		internal static readonly List<GameObject> m_lObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> m_lBehaviours = new List<MonoBehaviour>();
		internal static bool m_bPlaying;
		static readonly Dictionary<(Type, string), MethodInfo> s_dMethods = new Dictionary<(Type, string), MethodInfo>();

		public static bool IsQuitRequested { get { return Application.m_bQuitRequested; } }

		public static IEnumerable<GameObject> Roots
		{
			get { return m_lObjects.Where(obj => obj.transform.parent == null).ToList(); }
		}

		/// <summary>
		/// Forgets every object, so that a new scene can be built.
		/// </summary>
		public static void Reset()
		{
			m_lObjects.Clear();
			m_lBehaviours.Clear();
			m_bPlaying = false;
			Application.m_bQuitRequested = false;
			Input.m_hsPressed.Clear();
			Time.deltaTime = 0f;
		}

		/// <summary>
		/// Waits, at most the given time, until no web request is in flight.
		/// </summary>
		public static void WaitForNetwork(int nMilliseconds)
		{
			SpinWait.SpinUntil(() => Volatile.Read(ref WWW.s_nInFlight) == 0, nMilliseconds);
		}

		/// <summary>
		/// The keys are held and pressed down during the next frame only.
		/// </summary>
		public static void PressKeys(params KeyCode[] aKeys)
		{
			Input.m_hsPressed.UnionWith(aKeys);
		}

		public static void RunFrame(float fDeltaTime)
		{
			Time.deltaTime = fDeltaTime;
			if (m_bPlaying == false)
			{
				m_bPlaying = true;
				foreach (GameObject root in Roots)
				{
					Awaken(root);
				}
			}
			foreach (MonoBehaviour behaviour in m_lBehaviours.ToList())
			{
				if (behaviour.m_bAwoken && !behaviour.m_bStarted && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.m_bStarted = true;
					Send(behaviour, "Start", null);
				}
			}
			foreach (MonoBehaviour behaviour in m_lBehaviours.ToList())
			{
				if (behaviour.m_bStarted && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					Send(behaviour, "Update", null);
				}
			}
			Input.m_hsPressed.Clear();
		}

		internal static void ActiveChanged(GameObject obj, bool bWasActive)
		{
			if (m_bPlaying && !bWasActive && obj.activeInHierarchy)
			{
				Awaken(obj);
			}
			else if (m_bPlaying && bWasActive && !obj.activeInHierarchy)
			{
				Disable(obj);
			}
		}

		/// <summary>
		/// Awake, once, for each behaviour of the object and its children that are active when
		/// reached.
		/// </summary>
		internal static void Awaken(GameObject obj)
		{
			foreach (MonoBehaviour behaviour in obj.m_lComponents.OfType<MonoBehaviour>().ToList())
			{
				if (obj.activeInHierarchy && !behaviour.m_bAwoken)
				{
					behaviour.m_bAwoken = true;
					// OnEnable is never sent; Unity sends it to an enabled behaviour right after
					// Awake and each time the object becomes active.
					Send(behaviour, "Awake", null);
				}
			}
			foreach (Transform child in obj.transform)
			{
				if (child.gameObject.activeInHierarchy)
				{
					Awaken(child.gameObject);
				}
			}
		}

		static void Disable(GameObject obj)
		{
			foreach (MonoBehaviour behaviour in obj.m_lComponents.OfType<MonoBehaviour>().ToList())
			{
				if (behaviour.m_bAwoken)
				{
					Send(behaviour, "OnDisable", null);
				}
			}
			foreach (Transform child in obj.transform)
			{
				if (child.gameObject.activeSelf)
				{
					Disable(child.gameObject);
				}
			}
		}

		internal static void SendToObject(GameObject obj, string szMethodName, object parameter)
		{
			foreach (Component component in obj.m_lComponents.ToList())
			{
				Send(component, szMethodName, parameter);
			}
		}

		/// <summary>
		/// Finds the method by name, private ones and those of base classes included. An exception
		/// in it is logged, and the frame goes on, as in Unity.
		/// </summary>
		static void Send(Component component, string szMethodName, object parameter)
		{
			Type type = component.GetType();
			if (!s_dMethods.TryGetValue((type, szMethodName), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == szMethodName && m.GetParameters().Length <= 1);
				}
				s_dMethods[(type, szMethodName)] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { parameter });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		/// <summary>
		/// Deep-clones the object with its children and components, as Instantiate does: fields are
		/// copied, references that lead inside the original point at the clone's own parts, and UI
		/// state (button events, dropdown options) is the clone's own.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> dMap = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(original, null, dMap);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in dMap.Where(p => p.Key is Component).ToList())
			{
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.DeclaringType != typeof(MonoBehaviour) && field.FieldType != typeof(Transform) && field.FieldType != typeof(List<Transform>))
						{
							field.SetValue(pair.Value, CloneValue(field.GetValue(pair.Key), dMap));
						}
					}
				}
			}
			if (m_bPlaying && clone.activeInHierarchy)
			{
				Awaken(clone);
			}
			return clone;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> dMap)
		{
			GameObject clone = new GameObject(original.name);
			clone.tag = original.tag;
			clone.m_bActiveSelf = original.m_bActiveSelf;
			dMap[original] = clone;
			dMap[original.transform] = clone.transform;
			clone.transform.SetParent(parent, false);
			foreach (Component component in original.m_lComponents.Skip(1))
			{
				dMap[component] = clone.Attach(component.GetType());
			}
			foreach (Transform child in original.transform)
			{
				CloneTree(child.gameObject, clone.transform, dMap);
			}
			return clone;
		}

		static object CloneValue(object value, Dictionary<Object, Object> dMap)
		{
			if (value is Object obj && dMap.TryGetValue(obj, out Object mapped))
			{
				return mapped;
			}
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(CloneValue(copy.GetValue(i), dMap), i);
				}
				return copy;
			}
			if (value is UnityEventBase unityEvent)
			{
				return unityEvent.Copy();
			}
			if (value is List<Dropdown.OptionData> lOptions)
			{
				return lOptions.Select(option => new Dropdown.OptionData { text = option.text }).ToList();
			}
			return value;
		}
	}
}

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		internal abstract object Copy();
	}

	public class UnityEvent : UnityEventBase
	{
		List<Action> m_lListeners = new List<Action>();

		public void AddListener(Action call) { m_lListeners.Add(call); }
		public void RemoveAllListeners() { m_lListeners.Clear(); }

		public void Invoke()
		{
			foreach (Action call in m_lListeners.ToList())
			{
				call();
			}
		}

		internal override object Copy()
		{
			UnityEvent copy = (UnityEvent)MemberwiseClone();
			copy.m_lListeners = m_lListeners.ToList();
			return copy;
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<Action<T0>> m_lListeners = new List<Action<T0>>();

		public void AddListener(Action<T0> call) { m_lListeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Action<T0> call in m_lListeners.ToList())
			{
				call(arg0);
			}
		}

		internal override object Copy()
		{
			UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
			copy.m_lListeners = m_lListeners.ToList();
			return copy;
		}
	}
}
