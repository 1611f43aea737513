// Stand-in for the Unity player loop (not Unity API): builds scenes, runs the lifecycle, frames, coroutines, Destroy, LoadLevel and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// The fixed step of a frame, in seconds.
		public static float frameTime = 0.02f;
		// Set by the host: builds the named scene; called inside a build scope.
		public static Action<string> sceneBuilder;
		// Set by Application.Quit.
		public static bool quit;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string pendingLevel;
		static readonly List<GameObject> prefabs = new List<GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static int buildDepth;

		// Live scene objects (roots and children), in creation order.
		public static IEnumerable<GameObject> SceneObjects
		{
			get { return objects.ToArray(); }
		}

		// ---------- scenes ----------

		// Objects created and components added inside build get Awake/OnEnable only once it returns,
		// in creation order (Awake even for a disabled script, OnEnable right after when enabled).
		public static void BuildScene(string name, Action build)
		{
			Application.loadedLevelName = name;
			Time.sinceLevelLoad = 0;
			buildDepth++;
			try
			{
				if (build != null)
					build();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			finally
			{
				buildDepth--;
			}
			if (buildDepth > 0)
				return;
			MonoBehaviour[] list = deferred.ToArray();
			deferred.Clear();
			foreach (MonoBehaviour mb in list)
				RefreshBehaviour(mb);
			// objects from before the build (kept ones) that were switched on or off inside it
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb)
						RefreshBehaviour(mb);
			// duplicates that destroyed themselves in Awake are gone before the first frame
			ProcessDestroys();
		}

		// Marks go and its children as an asset: outside the scene, no lifecycle, never found.
		public static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			prefabs.Add(go);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour mb)
				{
					behaviours.Remove(mb);
					deferred.Remove(mb);
				}
			}
			foreach (Transform child in go.transform.children)
				MakePrefab(child.go);
		}

		public static void RegisterResource(string path, Object obj)
		{
			resources[path] = obj;
		}

		// A live scene object by name (inactive too), or by a "Parent/Child" path.
		public static GameObject FindObject(string name)
		{
			return FindByPath(name);
		}

		internal static GameObject FindByPath(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in objects)
			{
				if (go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parentT;
					match = (object)t != null && t.name == parts[i];
				}
				if (match)
					return go;
			}
			return null;
		}

		// Forgets every object, prefab, resource, pending load and coroutine; time back to 0.
		public static void Reset()
		{
			// The old run ends as a quitting player's does: OnDisable on what is live.
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.live)
				{
					mb.live = false;
					Call(mb, "OnDisable");
				}
			}
			// The objects are then only marked destroyed, and no OnDestroy is called. A quitting
			// Unity player calls OnApplicationQuit and then OnDestroy as well as OnDisable.
			foreach (GameObject go in objects)
				MarkDestroyed(go);
			foreach (GameObject go in prefabs)
				MarkDestroyed(go);
			objects.Clear();
			prefabs.Clear();
			behaviours.Clear();
			coroutines.Clear();
			resources.Clear();
			pendingDestroy.Clear();
			deferred.Clear();
			pendingLevel = null;
			buildDepth = 0;
			quit = false;
			Time.now = 0;
			Time.sinceLevelLoad = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.deltaTime = frameTime;
			Debug.errorCount = 0;
			Random.seed = 0;
			Application.loadedLevelName = "";
			Gizmos.drawn.Clear();
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
		}

		// ---------- frames ----------

		// One frame: time, Start, Update, coroutines, LateUpdate, OnGUI, end of frame (Destroy, then LoadLevel).
		public static void Step()
		{
			// Each frame advances game time by exactly frameTime times timeScale. For example,
			// 0.02 × 0.5 gives 0.01 s. Unity instead measures the real duration of the frame
			// before scaling it.
			float dt = frameTime * Time.timeScale;
			Time.deltaTime = dt;
			Time.now += dt;
			Time.sinceLevelLoad += dt;
			Time.frameCount++;

			bool startedAny = true;
			while (startedAny)
			{
				startedAny = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.live && !mb.started && !mb.destroyed)
					{
						mb.started = true;
						startedAny = true;
						Call(mb, "Start");
					}
				}
			}

			// No FixedUpdate is ever sent, unlike Unity, which calls it at a fixed step before
			// Update. Physics messages such as OnCollisionEnter or OnTriggerEnter are not sent
			// either; they arrive only when the host calls Send.
			RunMessage("Update");

			ResumeCoroutines();
			RunMessage("LateUpdate");
			// OnGUI is called once per frame here. Unity calls it once for each GUI event, so
			// usually several times in a frame.
			RunMessage("OnGUI");
			coroutines.RemoveAll(co => co.done);

			ProcessDestroys();
			if (pendingLevel != null)
				LoadPendingLevel();
		}

		// Steps until that much game time has passed (paused frames count a frame's time), or until quit.
		public static void Run(float seconds)
		{
			double passed = 0;
			while (passed < seconds - 1e-6 && !quit)
			{
				Step();
				passed += Time.deltaTime > 0f ? Time.deltaTime : frameTime;
			}
		}

		static void RunMessage(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started && !mb.destroyed)
					Call(mb, message);
		}

		static void LoadPendingLevel()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if ((object)go.transform.parentT == null && !go.keepOnLoad)
					pendingDestroy.Add(go);
			ProcessDestroys();
			BuildScene(level, () =>
			{
				if (sceneBuilder != null)
					sceneBuilder(level);
			});
		}

		// ---------- objects and components ----------

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null)
					AddComponent(go, req.m_Type0);
			}
			return CreateComponent(go, type, true);
		}

		static Component CreateComponent(GameObject go, Type type, bool lifecycle)
		{
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb && !go.isPrefab)
			{
				behaviours.Add(mb);
				if (buildDepth > 0)
					deferred.Add(mb);
				else if (lifecycle)
					RefreshBehaviour(mb);
			}
			return c;
		}

		// Brings the scripts of go and its children in line with their active and enabled state.
		internal static void Refresh(GameObject go)
		{
			if (buildDepth > 0 || go.isPrefab || go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
					RefreshBehaviour(mb);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.go);
		}

		// Awake at first activation, then OnEnable/OnDisable as active && enabled changes; coroutines stop when inactive.
		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (buildDepth > 0 || mb.destroyed || mb.go == null || mb.go.isPrefab)
				return;
			bool active = mb.go.activeInHierarchy;
			if (!mb.awoken)
			{
				if (!active)
					return;
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed)
					return;
				active = mb.go.activeInHierarchy;
			}
			if (!active)
				StopCoroutines(mb);
			bool shouldLive = active && mb.enabledValue;
			if (shouldLive == mb.live)
				return;
			mb.live = shouldLive;
			Call(mb, shouldLive ? "OnEnable" : "OnDisable");
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component c)
				go = c.go;
			if (Object.IsNull(go) || go.isPrefab)
				return;
			go.transform.root.go.keepOnLoad = true;
		}

		internal static void QueueDestroy(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			GameObject owner = obj as GameObject ?? (obj as Component)?.go;
			if ((object)owner != null && owner.isPrefab)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
				return;
			}
			if (!pendingDestroy.Contains(obj))
				pendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object obj in list)
				{
					if (obj.destroyed)
						continue;
					if (obj is GameObject go)
						DestroyGameObject(go);
					else if (obj is Component c)
						DestroyComponent(c);
					else
						obj.destroyed = true;
				}
			}
		}

		// OnDisable for the whole hierarchy, then OnDestroy; then the objects are gone (== null).
		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						StopCoroutines(mb);
						if (mb.live)
						{
							mb.live = false;
							Call(mb, "OnDisable");
						}
					}
				}
			}
			foreach (GameObject go in tree)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken)
						Call(mb, "OnDestroy");
			Transform parent = root.transform.parentT;
			if ((object)parent != null)
				parent.children.Remove(root.transform);
			root.transform.parentT = null;
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour mb)
						behaviours.Remove(mb);
				}
				go.destroyed = true;
				objects.Remove(go);
			}
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
				CollectTree(child.go, tree);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb);
				if (mb.live)
				{
					mb.live = false;
					Call(mb, "OnDisable");
				}
				if (mb.awoken)
					Call(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.go.components.Remove(c);
			c.destroyed = true;
		}

		// ---------- Instantiate ----------

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if ((object)source == null)
				return original.CloneAsset();

			// originals -> clones, in creation order
			List<KeyValuePair<Object, Object>> pairs = new List<KeyValuePair<Object, Object>>();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, null, pairs, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in pairs)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			root.transform.localPosition = place ? position : source.transform.position;
			root.transform.localRotation = place ? rotation : source.transform.rotation;
			root.transform.localScale = source.transform.localScale;
			Refresh(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, List<KeyValuePair<Object, Object>> pairs, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfValue = src.activeSelfValue;
			Add(src, go, pairs, map);
			Add(src.transform, go.transform, pairs, map);
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if ((object)parent != null)
			{
				t.parentT = parent;
				parent.children.Add(t);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = CreateComponent(go, c.GetType(), false);
				if ((object)copy != null)
					Add(c, copy, pairs, map);
			}
			foreach (Transform child in src.transform.children)
				CopyTree(child.go, t, pairs, map);
			return go;
		}

		static void Add(Object original, Object copy, List<KeyValuePair<Object, Object>> pairs, Dictionary<Object, Object> map)
		{
			pairs.Add(new KeyValuePair<Object, Object>(original, copy));
			map[original] = copy;
		}

		// Instance fields, public and private, of every class below the engine's base classes.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			// Unity's Instantiate copies only serialized fields and deep-copies serializable
			// nested classes. This copies every instance field, including private unserialized
			// ones. Objects of other classes, and collections other than one-dimensional Object
			// arrays and List<T> of Object, stay shared between the original and the clone.
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, Remap(f.GetValue(src), map));
			if (src is Behaviour b)
				((Behaviour)dst).enabledValue = b.enabledValue;
			dst.AfterClone();
		}

		// References into the cloned hierarchy point at the clones; arrays and lists of objects are new collections.
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()) && array.Rank == 1)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)
				&& typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (owner.go == null || owner.go.isPrefab || !owner.go.activeInHierarchy || owner.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartCoroutineByName(MonoBehaviour owner, string methodName)
		{
			MethodInfo method = null;
			foreach (MethodInfo m in Methods(owner.GetType(), methodName))
			{
				if (m.GetParameters().Length == 0)
				{
					method = m;
					break;
				}
			}
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)method.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				LogException(e);
				return null;
			}
			return StartCoroutine(owner, routine, methodName);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if ((object)co.owner == owner)
					co.done = true;
		}

		// Runs the coroutine to its next wait; a nested IEnumerator runs inside it until it ends.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					Finish(co);
					return;
				}
				if (co.done)
					return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						Finish(co);
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = yielded;
				co.yieldFrame = Time.frameCount;
				if (yielded is WaitForSeconds w)
					co.waitUntil = Time.now + w.seconds;
				return;
			}
		}

		// A coroutine waiting on this one (yield return StartCoroutine(...)) goes on at once.
		static void Finish(Coroutine co)
		{
			co.done = true;
			foreach (Coroutine waiting in coroutines.ToArray())
				if (!waiting.done && waiting.wait == co)
					Advance(waiting);
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				if (Ready(co))
					Advance(co);
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.wait is Coroutine other)
				return other.done;
			if (Time.frameCount <= co.yieldFrame)
				return false;
			if (co.wait is WaitForSeconds)
				return Time.now >= co.waitUntil - 1e-5;
			// Any other yielded value resumes on the next frame, after Update. In Unity,
			// WaitForEndOfFrame resumes at the end of the same frame, and WaitForFixedUpdate
			// resumes after the physics step.
			return true;
		}

		// ---------- messages ----------

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		// Instance methods of that name, private too, most derived first (overridden ones left out).
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (methodCache.TryGetValue((type, name), out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
						continue;
					bool hidden = list.Exists(x => SameParameters(x, m));
					if (!hidden)
						list.Add(m);
				}
			}
			found = list.ToArray();
			methodCache[(type, name)] = found;
			return found;
		}

		static bool SameParameters(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			if (pa.Length != pb.Length)
				return false;
			for (int i = 0; i < pa.Length; i++)
				if (pa[i].ParameterType != pb[i].ParameterType)
					return false;
			return true;
		}

		// Calls a parameterless message method if the script has one.
		internal static void Call(MonoBehaviour mb, string message)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), message))
			{
				if (m.GetParameters().Length == 0)
				{
					Invoke(mb, m, null);
					return;
				}
			}
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				// a message written as a coroutine (IEnumerator Start) runs as one
				if (result is IEnumerator routine && m.ReturnType != typeof(void))
					StartCoroutine(mb, routine, m.Name);
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		// SendMessage with SendMessageOptions.DontRequireReceiver, for the host (OnClick, OnPress, OnTriggerEnter...).
		public static void Send(GameObject go, string message, object arg = null)
		{
			SendMessage(go, message, arg != null, arg, false);
		}

		// Every script of the object with a fitting method of that name gets the call; inactive objects get none.
		internal static void SendMessage(GameObject go, string message, bool hasArg, object arg, bool requireReceiver)
		{
			bool received = false;
			if (!Object.IsNull(go) && go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed)
						continue;
					MethodInfo[] methods = Methods(mb.GetType(), message);
					MethodInfo withArg = null, without = null;
					foreach (MethodInfo m in methods)
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 0 && without == null)
							without = m;
						else if (ps.Length == 1 && withArg == null)
							withArg = m;
					}
					if (withArg != null && hasArg && Fits(withArg.GetParameters()[0].ParameterType, arg))
					{
						received = true;
						Invoke(mb, withArg, new[] { arg });
					}
					else if (without != null && (!hasArg || withArg == null))
					{
						received = true;
						Invoke(mb, without, null);
					}
					else if (withArg != null)
					{
						received = true;
						Debug.LogError("Failed to call function " + message + " of class " + mb.GetType().Name
							+ (hasArg ? ": the argument does not fit its parameter" : ": calling it with no parameters but the function requires 1"));
					}
				}
			}
			if (!received && requireReceiver)
				Debug.LogError("SendMessage " + message + " has no receiver!");
		}

		static bool Fits(Type parameterType, object arg)
		{
			if (arg == null)
				return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
			return parameterType.IsInstanceOfType(arg);
		}

		// Logged as Unity does: the exception type, its message and where in the game code it was thrown.
		internal static void LogException(Exception e)
		{
			string where = null;
			StackFrame[] frames = new StackTrace(e, true).GetFrames();
			foreach (StackFrame frame in frames)
			{
				MethodBase m = frame.GetMethod();
				if (m == null || m.DeclaringType == null)
					continue;
				string asm = m.DeclaringType.Assembly.GetName().Name;
				if (m.DeclaringType.Assembly == typeof(Engine).Assembly || asm.StartsWith("System") || asm.StartsWith("Microsoft") || asm == "mscorlib")
					continue;
				string file = frame.GetFileName();
				where = m.DeclaringType.FullName + "." + m.Name + (file != null ? " (" + Path.GetFileName(file) + ":" + frame.GetFileLineNumber() + ")" : "");
				break;
			}
			Debug.LogError(e.GetType().Name + ": " + e.Message + (where != null ? " at " + where : ""));
		}
	}
}
