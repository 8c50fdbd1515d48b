// Stand-in for the Unity engine's UnityEngine.Object and GameObject: names, destroyed objects
// that compare equal to null, Destroy at the end of the frame, Instantiate as a deep copy,
// DontDestroyOnLoad, FindObjectOfType(s), and the GameObject's hierarchy, activity, components
// and messages. The world they live in is run by Host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized]
		internal bool m_Destroyed;

		[NonSerialized]
		int m_InstanceID = ++s_NextID;

		static int s_NextID;

		string m_Name = string.Empty;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object))
			{
				return false;
			}
			return this == o;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			World.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.m_KeepOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return World.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return World.Instantiate(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// The array is of the asked type, so callers may cast it with "as T[]" as Unity allows.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = World.FindObjectsOfType(type);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		[NonSerialized]
		internal List<Component> m_Components = new List<Component>();

		[NonSerialized]
		internal Transform m_Transform;

		[NonSerialized]
		internal bool m_InWorld;

		[NonSerialized]
		internal bool m_KeepOnLoad;

		bool m_ActiveSelf = true;

		string m_Tag = "Untagged";

		int m_Layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			World.Register(this);
		}

		/// <summary>
		/// For Instantiate: a bare object that the copier fills before it joins the world.
		/// </summary>
		internal GameObject(string name, bool register)
		{
			this.name = name;
			if (register)
			{
				World.Register(this);
			}
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return m_Tag; }
			// Any string is stored here, while Unity throws when the tag is not defined in its tag
			// manager.
			set { m_Tag = value; }
		}

		public int layer
		{
			get { return m_Layer; }
			// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error
			// otherwise. A value such as 33 is kept here, and the raycast mask test 1 << layer
			// then wraps it to layer 1, because C# masks the shift count to five bits.
			set { m_Layer = value; }
		}

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Destroyed)
				{
					return false;
				}
				Transform parent = m_Transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// Unity 4 keeps the old property: reading gives activeInHierarchy, writing calls SetActive.
		/// </summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool isActive = activeInHierarchy;
			if (wasActive != isActive)
			{
				World.OnActivationChanged(this, isActive);
			}
		}

		public bool CompareTag(string tag)
		{
			// This is a plain string comparison, so a tag that is not defined just gives false
			// here, whereas Unity logs an error for it.
			return m_Tag == tag;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() where T : class
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T)
				{
					list.Add(c as T);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponentInChildren(typeof(T)) as T;
		}

		/// <summary>
		/// Depth first from this object, active objects only, as Unity 4 does.
		/// </summary>
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy)
			{
				return null;
			}
			Component own = GetComponent(type);
			if (own != null)
			{
				return own;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				Component found = child.gameObject.GetComponentInChildren(type);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive) where T : class
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T)
				{
					list.Add(c as T);
				}
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				child.gameObject.CollectInChildren(list, includeInactive);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Unity 4's form by class name.
		/// </summary>
		public Component AddComponent(string className)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(className);
				if (type != null && typeof(Component).IsAssignableFrom(type))
				{
					return AddComponent(type);
				}
			}
			Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
			return null;
		}

		public Component AddComponent(Type componentType)
		{
			return World.AddComponent(this, componentType);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!World.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = BroadcastTo(methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		bool BroadcastTo(string methodName, object parameter)
		{
			bool received = World.SendMessage(this, methodName, parameter);
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				received |= child.gameObject.BroadcastTo(methodName, parameter);
			}
			return received;
		}

		/// <summary>
		/// Active objects only; a name with slashes is a path, from a root object when it starts with "/".
		/// </summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in World.Objects())
				{
					// A path from "/" starts at a root; one without may start at any object.
					if ((name.StartsWith("/") && go.m_Transform.parent != null) || go.name != rootName)
					{
						continue;
					}
					Transform found = slash < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(slash + 1));
					if (found != null && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
				return null;
			}
			foreach (GameObject go in World.Objects())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
