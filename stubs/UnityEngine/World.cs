// Stand-in for the Unity engine's player loop: the world of game objects, the MonoBehaviour
// lifecycle called by reflection (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate,
// OnGUI, OnDisable, OnDestroy), messages, Invoke, coroutines, Destroy at the end of the frame,
// Instantiate's deep copy, and scene loading. Host drives it; nothing here is part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		static List<GameObject> s_Objects = new List<GameObject>();
		static List<Component> s_PendingAwake = new List<Component>();
		static int s_DeferAwake;
		static List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();

		internal static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		internal static Dictionary<string, string> s_SceneNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		internal static List<SceneLoad> s_SceneLoads = new List<SceneLoad>();
		internal static string s_LoadedLevelName = string.Empty;
		internal static int s_FrameCount;
		internal static bool s_Quitting;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string methodName;
			public float due;
			public float repeatRate;
		}

		internal class SceneLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}

		internal static void Clear()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.transform.parent == null && !go.m_Destroyed)
				{
					DestroyNow(go);
				}
			}
			s_Objects.Clear();
			s_PendingAwake.Clear();
			s_DeferAwake = 0;
			s_PendingDestroy.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_Scenes.Clear();
			s_SceneNames.Clear();
			s_SceneLoads.Clear();
			s_LoadedLevelName = string.Empty;
			s_FrameCount = 0;
			s_Quitting = false;
		}

		internal static void Register(GameObject go)
		{
			go.m_InWorld = true;
			s_Objects.Add(go);
		}

		/// <summary>
		/// Takes a hierarchy out of the world, so that it stays an asset (a prefab) whose scripts never run.
		/// </summary>
		internal static void Unregister(GameObject go)
		{
			go.m_InWorld = false;
			s_Objects.Remove(go);
			s_PendingAwake.RemoveAll(c => c.m_GameObject == go);
			foreach (Transform child in go.transform.m_Children)
			{
				Unregister(child.gameObject);
			}
		}

		internal static IEnumerable<GameObject> Objects()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_InWorld)
				{
					yield return go;
				}
			}
		}

		internal static List<Object> FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found;
		}

		// ---- components and lifecycle ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new Type[] { require.m_Type0, require.m_Type1 })
				{
					if (required != null && go.GetComponent(required) == null)
					{
						AddComponent(go, required);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_GameObject = go;
			go.m_Components.Add(component);
			if (go.m_InWorld)
			{
				Wake(component);
			}
			return component;
		}

		static void Wake(Component component)
		{
			if (s_DeferAwake > 0)
			{
				s_PendingAwake.Add(component);
				return;
			}
			if (component.m_GameObject.activeInHierarchy)
			{
				AwakeAndEnable(component);
			}
		}

		static void AwakeAndEnable(Component component)
		{
			if (component.m_Destroyed || !component.m_GameObject.m_InWorld)
			{
				return;
			}
			if (!component.m_Awoken)
			{
				component.m_Awoken = true;
				component.EngineAwake();
				if (component is MonoBehaviour)
				{
					CallMethod(component, "Awake", null, false);
				}
			}
			if (component.m_Destroyed || !component.m_GameObject.activeInHierarchy)
			{
				return;
			}
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb != null && mb.enabled && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				CallMethod(mb, "OnEnable", null, false);
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				CallMethod(mb, "OnDisable", null, false);
			}
		}

		internal static void BeginDeferAwake()
		{
			s_DeferAwake++;
		}

		internal static void EndDeferAwake()
		{
			s_DeferAwake--;
			if (s_DeferAwake > 0)
			{
				return;
			}
			List<Component> pending = new List<Component>(s_PendingAwake);
			s_PendingAwake.Clear();
			foreach (Component c in pending)
			{
				if (c.m_GameObject.activeInHierarchy)
				{
					AwakeAndEnable(c);
				}
			}
		}

		internal static void OnActivationChanged(GameObject go, bool active)
		{
			if (!go.m_InWorld)
			{
				return;
			}
			List<GameObject> changed = new List<GameObject>();
			CollectFollowing(go, changed);
			if (active)
			{
				foreach (GameObject g in changed)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						if (s_DeferAwake > 0 && !c.m_Awoken)
						{
							if (!s_PendingAwake.Contains(c))
							{
								s_PendingAwake.Add(c);
							}
							continue;
						}
						AwakeAndEnable(c);
					}
				}
			}
			else
			{
				foreach (GameObject g in changed)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null)
						{
							Disable(mb);
							StopCoroutines(mb, null);
						}
					}
				}
			}
		}

		static void CollectFollowing(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_Children)
			{
				if (child.gameObject.activeSelf)
				{
					CollectFollowing(child.gameObject, list);
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour mb = behaviour as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.enabled)
			{
				AwakeAndEnable(mb);
			}
			else
			{
				Disable(mb);
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				CollectAll(go, all);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						if (c is MonoBehaviour)
						{
							Disable((MonoBehaviour)c);
						}
					}
				}
				// Scripts end first, so that their OnDestroy still finds the objects' engine
				// components (renderer, collider), as in the engine.
				foreach (bool scripts in new bool[] { true, false })
				{
					foreach (GameObject g in all)
					{
						foreach (Component c in g.m_Components.ToArray())
						{
							if ((c is MonoBehaviour) == scripts)
							{
								EndComponent(c);
							}
						}
					}
				}
				if (go.transform.m_Parent != null)
				{
					go.transform.m_Parent.m_Children.Remove(go.transform);
				}
				foreach (GameObject g in all)
				{
					g.m_Destroyed = true;
					s_Objects.Remove(g);
				}
			}
			else if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted.");
					return;
				}
				if (component is MonoBehaviour)
				{
					Disable((MonoBehaviour)component);
				}
				EndComponent(component);
				component.m_GameObject.m_Components.Remove(component);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void EndComponent(Component c)
		{
			if (c.m_Destroyed)
			{
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
				if (mb.m_Awoken && mb.m_GameObject.m_InWorld)
				{
					CallMethod(mb, "OnDestroy", null, false);
				}
			}
			c.EngineDestroy();
			c.m_Destroyed = true;
		}

		static void CollectAll(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				CollectAll(child.gameObject, list);
			}
		}

		internal static void ProcessDestroys()
		{
			List<KeyValuePair<Object, float>> due = s_PendingDestroy.FindAll(p => p.Value <= Time.time);
			s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> pair in due)
			{
				if (!pair.Key.m_Destroyed)
				{
					DestroyNow(pair.Key);
				}
			}
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] methods;
			if (s_Methods.TryGetValue(key, out methods))
			{
				return methods;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						list.Add(m);
					}
				}
			}
			methods = list.ToArray();
			s_Methods[key] = methods;
			return methods;
		}

		static MethodInfo PickMethod(Type type, string name, object value, out bool passValue)
		{
			MethodInfo noParam = null;
			MethodInfo oneParam = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (noParam == null)
					{
						noParam = m;
					}
				}
				else if (oneParam == null && Accepts(ps[0].ParameterType, value))
				{
					oneParam = m;
				}
			}
			if (oneParam != null && (value != null || noParam == null))
			{
				passValue = true;
				return oneParam;
			}
			passValue = false;
			return noParam;
		}

		static bool Accepts(Type parameterType, object value)
		{
			if (value == null)
			{
				return true;
			}
			if (parameterType.IsInstanceOfType(value))
			{
				return true;
			}
			return value is IConvertible && parameterType.IsPrimitive;
		}

		/// <summary>
		/// Calls a method by name as the engine does, whatever its visibility; a method that
		/// returns an IEnumerator is started as a coroutine unless the caller wants the enumerator.
		/// Returns whether a method was found, or the enumerator when asked for it.
		/// </summary>
		internal static object CallMethod(Component target, string name, object value, bool wantEnumerator)
		{
			bool passValue;
			MethodInfo method = PickMethod(target.GetType(), name, value, out passValue);
			if (method == null)
			{
				return null;
			}
			object[] args = null;
			if (passValue)
			{
				Type pt = method.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg == null && pt.IsValueType)
				{
					arg = Activator.CreateInstance(pt);
				}
				else if (arg != null && !pt.IsInstanceOfType(arg))
				{
					arg = Convert.ChangeType(arg, pt);
				}
				args = new object[] { arg };
			}
			else if (method.GetParameters().Length == 1)
			{
				args = new object[] { null };
			}
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Host.ReportException(e.InnerException ?? e);
				return wantEnumerator ? null : (object)true;
			}
			IEnumerator routine = result as IEnumerator;
			if (wantEnumerator)
			{
				return routine;
			}
			if (routine != null && target is MonoBehaviour)
			{
				StartCoroutine((MonoBehaviour)target, routine, null);
			}
			return true;
		}

		/// <summary>
		/// Whether the type has the method, and the type of its parameter if it takes one.
		/// </summary>
		internal static bool FindMessage(Type type, string name, out Type parameter)
		{
			parameter = null;
			MethodInfo[] methods = Methods(type, name);
			foreach (MethodInfo m in methods)
			{
				if (m.GetParameters().Length == 1)
				{
					parameter = m.GetParameters()[0].ParameterType;
				}
			}
			return methods.Length > 0;
		}

		internal static bool HasMethod(Type type, string name)
		{
			return Methods(type, name).Length > 0;
		}

		/// <summary>
		/// Active objects only, to every script on the object, enabled or not, as in Unity.
		/// </summary>
		internal static bool SendMessage(GameObject go, string methodName, object value)
		{
			if (!go.activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed && CallMethod(c, methodName, value, false) != null)
				{
					received = true;
				}
			}
			return received;
		}

		// ---- invoke ----

		internal static void AddInvoke(MonoBehaviour target, string methodName, float time, float repeatRate)
		{
			InvokeEntry entry = new InvokeEntry();
			entry.target = target;
			entry.methodName = methodName;
			entry.due = Time.time + time;
			entry.repeatRate = repeatRate;
			s_Invokes.Add(entry);
		}

		internal static void CancelInvoke(MonoBehaviour target, string methodName)
		{
			s_Invokes.RemoveAll(e => e.target == (object)target && (methodName == null || e.methodName == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour target, string methodName)
		{
			return s_Invokes.Exists(e => e.target == (object)target && e.methodName == methodName);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry entry in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(entry) || entry.due > Time.time)
				{
					continue;
				}
				if (entry.target.m_Destroyed)
				{
					s_Invokes.Remove(entry);
					continue;
				}
				if (entry.repeatRate > 0f)
				{
					entry.due += entry.repeatRate;
				}
				else
				{
					s_Invokes.Remove(entry);
				}
				if (CallMethod(entry.target, entry.methodName, null, false) == null)
				{
					Debug.LogError("Trying to Invoke method: " + entry.target.GetType().Name + "." + entry.methodName + " couldn't be called.");
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(owner, routine, methodName);
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.finished = true;
				return c;
			}
			Step(c);
			if (!c.finished)
			{
				s_Coroutines.Add(c);
			}
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.owner == (object)owner && (methodName == null || c.methodName == methodName))
				{
					c.finished = true;
					s_Coroutines.Remove(c);
				}
			}
		}

		static void Step(Coroutine c)
		{
			c.lastFrame = s_FrameCount;
			try
			{
				if (!c.routine.MoveNext())
				{
					c.finished = true;
					return;
				}
			}
			catch (Exception e)
			{
				Host.ReportException(e);
				c.finished = true;
				return;
			}
			object current = c.routine.Current;
			if (current is IEnumerator)
			{
				current = StartCoroutine(c.owner, (IEnumerator)current, null);
			}
			c.waitingOn = current;
			WaitForSeconds wait = current as WaitForSeconds;
			c.resumeAt = wait != null ? Time.time + wait.m_Seconds : 0f;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitingOn;
			if (w is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				return Time.time >= c.resumeAt;
			}
			if (w is Coroutine)
			{
				return ((Coroutine)w).finished;
			}
			if (w is WWW)
			{
				return ((WWW)w).isDone;
			}
			if (w is AsyncOperation)
			{
				return ((AsyncOperation)w).isDone;
			}
			// Any other value, null included, resumes the coroutine at the next frame's pass after
			// Update. That includes WaitForFixedUpdate, which Unity resumes after the fixed step
			// instead.
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.finished)
				{
					s_Coroutines.Remove(c);
					continue;
				}
				if (c.owner.m_Destroyed || !c.owner.m_GameObject.activeInHierarchy)
				{
					c.finished = true;
					s_Coroutines.Remove(c);
					continue;
				}
				if (c.lastFrame == s_FrameCount && !(endOfFrame && c.waitingOn is WaitForEndOfFrame))
				{
					continue;
				}
				if (!Ready(c, endOfFrame))
				{
					continue;
				}
				Step(c);
				if (c.finished)
				{
					s_Coroutines.Remove(c);
				}
			}
		}

		// ---- the frame ----

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed)
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Awoken && mb.enabled && mb.m_GameObject.m_InWorld && mb.m_GameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (!mb.m_Started && Runs(mb))
					{
						mb.m_Started = true;
						any = true;
						CallMethod(mb, "Start", null, false);
					}
				}
				if (!any)
				{
					return;
				}
			}
		}

		static void CallAll(string methodName)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_Started && Runs(mb) && HasMethod(mb.GetType(), methodName))
				{
					CallMethod(mb, methodName, null, false);
				}
			}
		}

		internal static void CallOnAll(string methodName, object value)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (HasMethod(mb.GetType(), methodName))
				{
					CallMethod(mb, methodName, value, false);
				}
			}
		}

		internal static void Frame(float deltaTime)
		{
			s_FrameCount++;
			Time.Advance(deltaTime);
			Input.NextFrame();

			RunStarts();
			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixed = true;
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.s_InFixed = false;
			}
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			Animation.AdvanceAll(Time.deltaTime);
			CallAll("LateUpdate");
			AudioSource.AdvanceAll(Time.deltaTime);
			// OnGUI runs once a frame here, with no GUI event set up. Unity calls it at least
			// twice a frame, for layout and for repaint, and once more for each input event.
			CallAll("OnGUI");
			RunCoroutines(true);
			// Delayed destroys fall due only here, after OnGUI and the end-of-frame coroutine
			// pass. So an object destroyed during Update still gets its OnGUI and
			// WaitForEndOfFrame steps. Unity destroys it after the update loop, before rendering,
			// so those calls do not happen there.
			ProcessDestroys();
			ProcessSceneLoads();
		}

		internal static IEnumerable<T> Components<T>() where T : Component
		{
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					T t = c as T;
					if (t != null && !c.m_Destroyed)
					{
						yield return t;
					}
				}
			}
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			if (!s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			SceneLoad load = new SceneLoad();
			load.name = name;
			load.additive = additive;
			load.operation = new AsyncOperation();
			s_SceneLoads.Add(load);
			return load.operation;
		}

		internal static void ProcessSceneLoads()
		{
			List<SceneLoad> loads = new List<SceneLoad>(s_SceneLoads);
			foreach (SceneLoad load in loads)
			{
				s_SceneLoads.Remove(load);
				LoadNow(load.name, load.additive);
				load.operation.isDone = true;
			}
		}

		internal static void LoadNow(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in Objects())
				{
					if (go.transform.parent == null && !go.m_KeepOnLoad)
					{
						DestroyNow(go);
					}
				}
				s_LoadedLevelName = s_SceneNames[name];
			}
			Host.WriteLog("Loading scene: " + s_SceneNames[name] + (additive ? " (additive)" : string.Empty));
			Action build = s_Scenes[name];
			BeginDeferAwake();
			try
			{
				build();
			}
			finally
			{
				EndDeferAwake();
			}
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject sourceRoot = original as GameObject;
			if (sourceRoot == null && original is Component)
			{
				sourceRoot = ((Component)original).gameObject;
			}
			if (sourceRoot == null)
			{
				return CopyAsset(original);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneHierarchy(sourceRoot, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map, true);
				}
			}
			copy.name = sourceRoot.name + "(Clone)";
			copy.transform.m_Parent = null;
			copy.transform.localPosition = position.HasValue ? position.Value : sourceRoot.transform.position;
			copy.transform.localRotation = rotation.HasValue ? rotation.Value : sourceRoot.transform.rotation;
			List<GameObject> all = new List<GameObject>();
			CollectAll(copy, all);
			BeginDeferAwake();
			foreach (GameObject g in all)
			{
				Register(g);
				foreach (Component c in g.m_Components)
				{
					s_PendingAwake.Add(c);
				}
			}
			EndDeferAwake();
			return (Object)map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf)
			{
				copy.SetActive(false);
			}
			map[source] = copy;
			foreach (Component c in source.m_Components)
			{
				if (c.m_Destroyed)
				{
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.m_GameObject = copy;
				copy.m_Components.Add(cc);
				if (cc is Transform)
				{
					copy.m_Transform = (Transform)cc;
				}
				map[c] = cc;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				if (child.m_Destroyed)
				{
					continue;
				}
				GameObject childCopy = CloneHierarchy(child.gameObject, map);
				childCopy.transform.m_Parent = copy.transform;
				copy.transform.m_Children.Add(childCopy.transform);
			}
			return copy;
		}

		static Object CopyAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		/// <summary>
		/// Unity's serialization rule: public fields and [SerializeField] ones of the game's scripts,
		/// every field of the engine's own components, never [NonSerialized], static or readonly ones.
		/// </summary>
		static void CopyFields(object source, object target, Dictionary<object, object> map, bool allOfEngine)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engineType = allOfEngine && t.Assembly == typeof(World).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
					{
						continue;
					}
					object value;
					if (CopyValue(f.GetValue(source), f.FieldType, map, out value))
					{
						f.SetValue(target, value);
					}
				}
			}
		}

		static bool CopyValue(object value, Type declared, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (typeof(Delegate).IsAssignableFrom(declared))
			{
				return false;
			}
			// A null field whose type is a game class marked [Serializable] stays null in the
			// clone. Unity's serializer gives such a field a new instance with default values.
			if (value == null || value is string || declared.IsPrimitive || declared.IsEnum)
			{
				return true;
			}
			Object obj = value as Object;
			if (obj != null || value is Object)
			{
				object mapped;
				if (map.TryGetValue(value, out mapped))
				{
					copy = mapped;
				}
				return true;
			}
			// Every struct is copied by value here, whether or not it is marked [Serializable].
			// Unity copies only serializable structs and leaves the field of any other struct at
			// its default.
			if (value.GetType().IsValueType)
			{
				return true;
			}
			Array array = value as Array;
			if (array != null)
			{
				Type element = value.GetType().GetElementType();
				Array newArray = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					if (CopyValue(array.GetValue(i), element, map, out item))
					{
						newArray.SetValue(item, i);
					}
				}
				copy = newArray;
				return true;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object itemCopy;
					list.Add(CopyValue(item, element, map, out itemCopy) ? itemCopy : null);
				}
				copy = list;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System")))
			{
				// The serializer makes objects without running a constructor when there is no plain one.
				object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, instance, map, false);
				copy = instance;
				return true;
			}
			return false;
		}
	}
}
