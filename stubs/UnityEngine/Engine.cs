// Stand-in for the Unity 4 engine's player loop and scene loading (no Unity type: the control surface the host and tests drive), plus the scene-data stand-in that fills objects as a scene would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// ---- Settings and state the host and tests use ----

		/// <summary>Fixed frame step in seconds (default 1/30).</summary>
		public static float FrameTime = 1f / 30f;

		/// <summary>Frames run so far.</summary>
		public static int FrameCount { get { return Time.s_frameCount; } }

		/// <summary>Exceptions thrown by game code that the loop caught and logged (Unity logs and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>Elements given to each array field of a scene-data object. src's largest constant
		/// index on a public array field is 31 (OnlineAvatarGUI.dataLabel[31]), so 32.</summary>
		public const int ArraySize = 32;

		/// <summary>What a scene holds that the code counts on and the scene data can't guess, given with the build
		/// list ("Type.field", or only on the object named on): how many elements an array has, their names ({0} their number from First), a
		/// game component field that refers to an object of its own (a waiter's body, not the client's), the
		/// field of the object that holds it, or its holder where it has one (Under: a list's row prefab inside its panel, a view inside its panel), the array
		/// field whose element of the same number holds each element (In: a button's own label), whether its objects
		/// show from the start though their own code shows and hides them (the line-up's waiters), what
		/// the scene sets on each element or on the object (Each: the element and its index), or the value it sets in a number field (Value), and the field of the same name of another field's object
		/// that it is (Of: a waiter's animator, its body's).</summary>
		public class SceneField { public int Count; public string Names; public int First = 1; public bool Own; public string Under; public string In; public bool Shown; public Action<Object, int> Each; public object Value; public string Of; }
		static readonly Dictionary<string, SceneField> s_sceneFields = new Dictionary<string, SceneField>();

		public static void SetSceneField(Type type, string field, int count, string names = null, int first = 1, bool own = false, string under = null, string inside = null, bool shown = false, Action<Object, int> each = null, string on = null, object value = null, string of = null)
		{
			s_sceneFields[(on != null ? on + "/" : "") + type.Name + "." + field] = new SceneField { Count = count, Names = names, First = first, Own = own, Under = under, In = inside, Shown = shown, Each = each, Value = value, Of = of };
		}

		static SceneField SceneFieldOf(FieldInfo f, Component c)
		{
			SceneField sf;
			return s_sceneFields.TryGetValue(c.name + "/" + f.DeclaringType.Name + "." + f.Name, out sf) || s_sceneFields.TryGetValue(f.DeclaringType.Name + "." + f.Name, out sf) ? sf : null;
		}

		/// <summary>How deep chains of new game-component children may go when filling scene data.</summary>
		const int MaxBuildDepth = 12;

		// ---- Live objects ----
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Component> s_tickers = new List<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
		static double s_time, s_unscaled;
		static System.Random s_frameJitter = new System.Random(1);
		static bool s_inStep, s_inEndOfFrame;

		sealed class PendingInvoke { public MonoBehaviour owner; public string method; public double time; public float repeat; }

		// ---- Scenes ----
		internal sealed class SceneEntry { public int index; public string name; public Type[] rootTypes; }
		internal sealed class PendingLoad { public SceneEntry scene; public AsyncOperation op; }
		static readonly List<SceneEntry> s_scenes = new List<SceneEntry>();
		internal static PendingLoad s_pendingLoad;
		internal static int s_loadedLevel = -1;
		internal static string s_loadedLevelName = "";
		internal static int SceneCount { get { return s_scenes.Count; } }

		// ---- Building scene data ----
		static int s_buildNesting;
		static readonly List<Component> s_built = new List<Component>();

		// =====================================================================
		// Host and test surface
		// =====================================================================

		/// <summary>The build list: LoadLevelAsync(index or name) builds, for each root type in order, a
		/// GameObject named after it holding it, as scene data (all filled before any Awake).</summary>
		public static void RegisterScene(int index, string name, params Type[] rootTypes)
		{
			s_scenes.RemoveAll(s => s.index == index || s.name == name);
			s_scenes.Add(new SceneEntry { index = index, name = name, rootTypes = rootTypes });
		}

		/// <summary>Loads a registered scene now (drops objects not kept by DontDestroyOnLoad, builds the root).</summary>
		public static void LoadScene(int index) { if (RequestLoad(index, null) != null) DoLoad(); }
		public static void LoadScene(string name) { if (RequestLoad(-1, name) != null) DoLoad(); }

		/// <summary>Builds one scene-data object holding a component of that type (fields filled, then Awake/OnEnable).</summary>
		public static GameObject BuildSceneObject(Type componentType)
		{
			GameObject go = null;
			RunBuild(() =>
			{
				go = NewSceneObject(componentType.Name, null);
				Component c = CreateComponent(go, componentType, true);
				if (c != null) Fill(c, 0, 0);
			});
			return go;
		}

		public static T BuildSceneObject<T>() where T : Component { return BuildSceneObject(typeof(T)).GetComponent<T>(); }

		/// <summary>Live objects of that type, active ones first (components, GameObjects).</summary>
		public static Object[] FindObjectsOfType(Type type) { return FindLive(type, false).ToArray(); }

		public static IEnumerable<T> FindAll<T>() where T : class
		{
			foreach (Object o in FindLive(typeof(T), false)) yield return o as T;
		}

		/// <summary>Key and mouse state for Input (a key set down shows as GetKeyDown in the next frame).</summary>
		public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }
		public static void SetMouseButton(int button, bool down) { Input.Set(KeyCode.Mouse0 + button, down); }
		public static Vector3 MousePosition { get { return Input.s_mousePosition; } set { Input.s_mousePosition = value; } }
		public static void SetScreenSize(int width, int height) { Screen.s_width = width; Screen.s_height = height; }

		/// <summary>Runs frames until that much unscaled game time has passed.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		/// <summary>One frame: requests in flight finish, time advances, a pending scene load happens,
		/// then Start, Update, Invokes, coroutines, animation/audio time, LateUpdate, end-of-frame
		/// coroutines and the destroys that are due.</summary>
		public static void Step()
		{
			WWW.WaitAll();
			s_inStep = true;
			try
			{
				Time.s_frameCount++;
				// A device's frames vary in length: FrameTime give or take 5%, from a generator seeded at each start.
				float frame = FrameTime * (0.95f + 0.1f * (float)s_frameJitter.NextDouble());
				double scaled = frame * Time.timeScale;
				s_unscaled += frame;
				s_time += scaled;
				Time.s_unscaled = (float)s_unscaled;
				Time.s_unscaledDelta = frame;
				Time.s_time = (float)s_time;
				Time.s_deltaTime = (float)scaled;

				if (s_pendingLoad != null) DoLoad();

				foreach (MonoBehaviour b in s_behaviours.ToArray())
				{
					if (b.m_destroyed || b.m_started || !b.m_onEnableCalled || !b.m_gameObject.activeInHierarchy) continue;
					b.m_started = true;
					object r = Call(b, "Start");
					IEnumerator e = r as IEnumerator;
					if (e != null) StartCoroutine(b, e, "Start");
				}
				RunPhase(false);
				RunInvokes();
				RunCoroutines(false);
				foreach (Component c in s_tickers.ToArray())
				{
					if (c.m_destroyed) continue;
					Animation a = c as Animation;
					if (a != null) a.Tick(Time.s_deltaTime);
					AudioSource s = c as AudioSource;
					if (s != null && s.m_gameObject.activeInHierarchy && s.m_enabled) s.Tick(Time.s_deltaTime);
				}
				RunPhase(true);
				s_inEndOfFrame = true;
				RunCoroutines(true);
				s_inEndOfFrame = false;
				RunDestroys();
				Compact();
			}
			finally { s_inStep = false; s_inEndOfFrame = false; }
		}

		/// <summary>Destroys everything (no callbacks) and resets time, input, caches and the build list.</summary>
		public static void Reset()
		{
			WWW.WaitAll();
			foreach (GameObject go in s_objects) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
			s_objects.Clear(); s_behaviours.Clear(); s_tickers.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear();
			s_scenes.Clear(); s_sceneFields.Clear(); s_pendingLoad = null; s_loadedLevel = -1; s_loadedLevelName = "";
			s_built.Clear(); s_buildNesting = 0;
			s_time = s_unscaled = 0; s_frameJitter = new System.Random(1);
			Time.s_time = Time.s_deltaTime = Time.s_unscaled = Time.s_unscaledDelta = Time.s_levelLoadTime = 0f;
			Time.s_frameCount = 0; Time.timeScale = 1f;
			Input.Clear(); Resources.s_cache.Clear(); s_atlases.Clear(); Social.Reset();
			AudioListener.pause = false; AudioListener.volume = 1f;
			Exceptions.Clear(); s_reported.Clear(); QuitRequested = false;
		}

		static string s_root;

		/// <summary>The folder holding Resources/ (first folder up from the program, the working
		/// directory or this source file with Resources/TextFiles; settable).</summary>
		public static string ResourcesRoot
		{
			get
			{
				if (s_root != null) return s_root;
				string found = FindUp(Path.Combine("Resources", "TextFiles"));
				if (found != null) return s_root = found;
				return FindUp("Resources") ?? Directory.GetCurrentDirectory();
			}
			set { s_root = value; }
		}

		// Last resort: where this file was compiled (a build's output may live outside the tree).
		static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string file = "") { return Path.GetDirectoryName(file) ?? ""; }

		static string FindUp(string sub)
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), SourceDir() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, sub))) return d.FullName;
			return null;
		}

		// =====================================================================
		// Objects and components
		// =====================================================================

		internal static void InitGameObject(GameObject go, string name, bool asset)
		{
			go.m_name = name;
			go.m_isAsset = asset;
			Transform t = new Transform();
			t.m_gameObject = go;
			go.m_transform = t;
			go.m_components.Add(t);
			if (!asset) s_objects.Add(go);
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t == null) t = a.GetType("UnityEngine." + name, false);
				if (t != null) return t;
			}
			return null;
		}

		internal static T[] Cast<T>(Component[] a)
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		internal static bool IsStubType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

		// AddComponent as Unity does: required components first, then Awake/OnEnable at once if the object is active.
		internal static Component AddComponent(GameObject go, Type type, bool lifecycle)
		{
			if (Object.IsNull(go)) return null;
			if (type == typeof(Transform)) return go.m_transform;
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.FindComponent(req) == null) AddComponent(go, req, lifecycle);
			Component c = CreateComponent(go, type, false);
			if (lifecycle && s_buildNesting == 0) Activate(c);
			return c;
		}

		static Component CreateComponent(GameObject go, Type type, bool requirements)
		{
			if (requirements)
				foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
						if (req != null && req != typeof(Transform) && go.FindComponent(req) == null) CreateComponent(go, req, true);
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { ReportException(e.InnerException ?? e); return null; }
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (!go.m_isAsset)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) s_behaviours.Add(mb);
				if (c is Animation || c is AudioSource) s_tickers.Add(c);
			}
			if (s_buildNesting > 0) s_built.Add(c);
			return c;
		}

		// Awake (once) then OnEnable when the object is active and the behaviour enabled.
		static void Activate(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.m_destroyed || b.m_gameObject.m_isAsset || !b.m_gameObject.activeInHierarchy) return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Call(b, "Awake");
				if (b.m_destroyed || !b.m_gameObject.activeInHierarchy) return;
			}
			if (b.m_enabled && !b.m_onEnableCalled)
			{
				b.m_onEnableCalled = true;
				Call(b, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour b)
		{
			if (!b.m_onEnableCalled) return;
			b.m_onEnableCalled = false;
			Call(b, "OnDisable");
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_enabled == value) return;
			b.m_enabled = value;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || b.m_destroyed || s_buildNesting > 0) return;
			if (value) Activate(mb);
			else Deactivate(mb);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value || go.m_destroyed) return;
			bool was = go.activeInHierarchy;
			go.m_activeSelf = value;
			ActiveStateChanged(go, was);
		}

		// After activeSelf or the parent changed: OnEnable/OnDisable down the part of the tree whose activeInHierarchy changed.
		internal static void ActiveStateChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || go.m_isAsset || s_buildNesting > 0) return;
			List<GameObject> affected = new List<GameObject>();
			CollectActiveTree(go, affected);
			foreach (GameObject g in affected)
			{
				foreach (Component c in g.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_destroyed) continue;
					if (now) { if (g.activeInHierarchy) Activate(mb); }
					else { Deactivate(mb); StopCoroutines(mb, null, null); }
				}
			}
		}

		static void CollectActiveTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.m_transform.m_children)
				if (t.m_gameObject.m_activeSelf) CollectActiveTree(t.m_gameObject, list);
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.m_transform.m_children.ToArray())
				foreach (GameObject g in Subtree(t.m_gameObject)) yield return g;
		}

		internal static List<Object> FindLive(Type type, bool activeOnly)
		{
			List<Object> active = new List<Object>(), inactive = new List<Object>();
			bool wantGo = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed) continue;
				List<Object> into = go.activeInHierarchy ? active : inactive;
				if (wantGo) into.Add(go);
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) into.Add(c);
			}
			if (!activeOnly) active.AddRange(inactive);
			return active;
		}

		internal static Object[] FindActiveObjectsOfType(Type type) { return FindLive(type, true).ToArray(); }

		internal static GameObject FindGameObject(string name)
		{
			if (name == null) return null;
			string path = name.TrimStart('/');
			string[] parts = path.Split('/');
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy || go.m_name != parts[parts.Length - 1]) continue;
				Transform t = go.m_transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.m_parent;
					ok = t != null && t.m_gameObject.m_name == parts[i];
				}
				if (ok && (!name.StartsWith("/") || t.m_parent == null)) return go;
			}
			return null;
		}

		internal static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed && go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float delay)
		{
			if (Object.IsNull(obj)) return;
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, s_time + Math.Max(0f, delay)));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null) { DestroyGameObject(go); return; }
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			Component c = obj as Component;
			if (c != null) { DestroyComponent(c); return; }
			obj.m_destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_destroyed) return;
			List<GameObject> tree = Subtree(go).ToList();
			if (!go.m_isAsset && go.activeInHierarchy)
				foreach (GameObject g in tree)
					if (g.activeInHierarchy)
						foreach (Component c in g.m_components.ToArray())
							if (c is MonoBehaviour && !c.m_destroyed) Deactivate((MonoBehaviour)c);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || go.m_isAsset || mb.m_destroyed) continue;
					StopCoroutines(mb, null, null);
					CancelInvoke(mb, null);
					if (mb.m_awoken && !mb.m_destroyCalled) { mb.m_destroyCalled = true; Call(mb, "OnDestroy"); }
				}
			// Out of its parent while it is live (a destroyed object equals no other, itself neither).
			Transform t = go.m_transform;
			if (t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
			foreach (GameObject g in tree)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components) c.m_destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !c.m_gameObject.m_isAsset)
			{
				Deactivate(mb);
				StopCoroutines(mb, null, null);
				CancelInvoke(mb, null);
				if (mb.m_awoken && !mb.m_destroyCalled) { mb.m_destroyCalled = true; Call(mb, "OnDestroy"); }
			}
			c.m_destroyed = true;
			c.m_gameObject.m_components.Remove(c);
		}

		static void RunDestroys()
		{
			if (s_destroyQueue.Count == 0) return;
			List<KeyValuePair<Object, double>> due = new List<KeyValuePair<Object, double>>();
			for (int i = 0; i < s_destroyQueue.Count; i++)
				if (s_destroyQueue[i].Value <= s_time + 1e-6) { due.Add(s_destroyQueue[i]); s_destroyQueue.RemoveAt(i); i--; }
			foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
		}

		static void Compact()
		{
			s_objects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_tickers.RemoveAll(c => c.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// =====================================================================
		// Calling the game's methods
		// =====================================================================

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// The method Unity would call by that name: declared on the type or a base class (any access), no parameters unless asked.
		static MethodInfo FindMethod(Type type, string name, int args)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_methods.TryGetValue(type, out byName)) s_methods[type] = byName = new Dictionary<string, MethodInfo>();
			string key = name + "/" + args;
			MethodInfo found;
			if (byName.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == args || (args < 0 && n <= 1)) { found = m; break; }
				}
				if (found != null) break;
			}
			byName[key] = found;
			return found;
		}

		static object Call(Object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			return m == null ? null : Invoke(target, m, null);
		}

		// Per type, the per-frame methods (looked up once).
		sealed class FrameMethods { public MethodInfo update, lateUpdate; }
		static readonly Dictionary<Type, FrameMethods> s_frameMethods = new Dictionary<Type, FrameMethods>();

		static MethodInfo FrameMethod(Type t, bool late)
		{
			FrameMethods fm;
			if (!s_frameMethods.TryGetValue(t, out fm))
				s_frameMethods[t] = fm = new FrameMethods { update = FindMethod(t, "Update", 0), lateUpdate = FindMethod(t, "LateUpdate", 0) };
			return late ? fm.lateUpdate : fm.update;
		}

		internal static void CallMessage(Object target, string name) { Call(target, name); }

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ReportException(e.InnerException ?? e); }
			catch (ArgumentException e) { ReportException(e); }
			return null;
		}

		static readonly HashSet<string> s_reported = new HashSet<string>();

		// Logged as Unity's console does; a repeat of the same exception at the same place gets one line.
		static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
			string key = e.GetType().FullName + ": " + e.Message + " " + where;
			if (s_reported.Add(key)) Console.Out.WriteLine("EXCEPTION: " + e);
			else Console.Out.WriteLine("EXCEPTION (again): " + key);
		}

		static void RunPhase(bool late)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				MethodInfo m = FrameMethod(b.GetType(), late);
				if (m == null || b.m_destroyed || !b.m_started || !b.m_onEnableCalled || !b.m_gameObject.activeInHierarchy) continue;
				Invoke(b, m, null);
			}
		}

		static MethodInfo FindMessage(Type type, string name, bool hasValue)
		{
			return FindMethod(type, name, hasValue ? 1 : 0) ?? FindMethod(type, name, hasValue ? 0 : 1);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return;
			bool found = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				MethodInfo m = FindMessage(mb.GetType(), name, hasValue);
				if (m == null) continue;
				found = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
					args = new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				object r = Invoke(mb, m, args);
				IEnumerator e = r as IEnumerator;
				if (e != null) StartCoroutine(mb, e, name);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// =====================================================================
		// Coroutines and Invoke
		// =====================================================================

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMessage(mb.GetType(), name, value != null);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			return Invoke(mb, m, args) as IEnumerator;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null || Object.IsNull(owner)) return null;
			if (owner.m_gameObject.m_isAsset || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_methodName = methodName, m_routine = routine };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co) { co.m_done = true; }

		internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
		{
			foreach (Coroutine co in s_coroutines)
			{
				if (co.m_owner != (object)owner || co.m_done) continue;
				if (methodName != null && co.m_methodName != methodName) continue;
				if (routine != null && co.m_routine != routine) continue;
				co.m_done = true;
			}
		}

		// Runs the coroutine up to its next yield and records what it then waits on.
		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { ReportException(e); co.m_done = true; return; }
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { co.m_done = true; ResumeWaiters(co); return; }
					continue;
				}
				object y = top.Current;
				co.m_waitFor = null;
				co.m_endOfFrame = false;
				co.m_resumeTime = double.NegativeInfinity;
				co.m_readyFrame = Time.s_frameCount + 1;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) co.m_resumeTime = s_time + w.m_seconds;
				else if (y is WaitForEndOfFrame)
				{
					co.m_endOfFrame = true;
					co.m_readyFrame = s_inStep && !s_inEndOfFrame ? Time.s_frameCount : Time.s_frameCount + 1;
				}
				else if (y is Coroutine || y is WWW || y is AsyncOperation) co.m_waitFor = y;
				return;
			}
		}

		// A coroutine waiting on one that just finished goes on at once, as in Unity.
		static void ResumeWaiters(Coroutine finished)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && co.m_waitFor == (object)finished && !co.m_owner.m_destroyed) Advance(co);
		}

		static bool IsReady(Coroutine co, bool endOfFrame)
		{
			if (co.m_endOfFrame != endOfFrame || Time.s_frameCount < co.m_readyFrame) return false;
			if (s_time + 1e-6 < co.m_resumeTime) return false;
			Coroutine other = co.m_waitFor as Coroutine;
			if (other != null) return other.m_done;
			WWW www = co.m_waitFor as WWW;
			if (www != null) return www.isDone;
			AsyncOperation op = co.m_waitFor as AsyncOperation;
			if (op != null) return op.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed) { co.m_done = true; continue; }
				if (IsReady(co, endOfFrame)) Advance(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new PendingInvoke { owner = owner, method = method, time = s_time + Math.Max(0f, time), repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke inv in s_invokes.ToArray())
			{
				if (inv.owner.m_destroyed) { s_invokes.Remove(inv); continue; }
				if (inv.time > s_time + 1e-6 || !inv.owner.m_gameObject.activeInHierarchy) continue;
				if (inv.repeat > 0f) inv.time += inv.repeat;
				else s_invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Invoke(inv.owner, m, null);
			}
		}

		// =====================================================================
		// Scenes
		// =====================================================================

		internal static AsyncOperation RequestLoad(int index, string name)
		{
			SceneEntry scene = s_scenes.FirstOrDefault(s => name != null ? s.name == name : s.index == index);
			if (scene == null)
			{
				Debug.LogError("Level '" + name + "' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			s_pendingLoad = new PendingLoad { scene = scene, op = new AsyncOperation() };
			return s_pendingLoad.op;
		}

		static void DoLoad()
		{
			PendingLoad load = s_pendingLoad;
			s_pendingLoad = null;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null && !Subtree(go).Any(g => g.m_dontDestroy))
					DestroyGameObject(go);
			Compact();
			s_loadedLevel = load.scene.index;
			s_loadedLevelName = load.scene.name;
			Time.s_levelLoadTime = (float)s_time;
			RunBuild(() => { foreach (Type t in load.scene.rootTypes) BuildSceneObject(t); });
			load.op.m_done = true;
		}

		// =====================================================================
		// Scene data
		// =====================================================================

		// Runs a build: components made meanwhile get no Awake until the whole graph is built and
		// filled; then Awake/OnEnable run in the order the components were made.
		static void RunBuild(Action build)
		{
			s_buildNesting++;
			try { build(); }
			finally { s_buildNesting--; }
			if (s_buildNesting > 0) return;
			Component[] made = s_built.ToArray();
			s_built.Clear();
			foreach (Component c in made) Activate(c);
		}

		static GameObject NewSceneObject(string name, GameObject parent)
		{
			// Under a prefab (an asset), children are part of the asset too.
			GameObject go = new GameObject(name, parent != null && parent.m_isAsset);
			go.m_sceneData = true;
			if (parent != null)
			{
				go.m_transform.m_parent = parent.m_transform;
				parent.m_transform.m_children.Add(go.m_transform);
			}
			return go;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		// Fills a game component's null serialized fields as a scene would (see DESIGN.md "Scene data").
		// Growth guard: an array of game components nested inside an object that is itself an array
		// element takes existing objects of that type (repeats allowed) and builds one only when
		// none exists; chains of new game-component children stop at MaxBuildDepth. So each array
		// level multiplies only blank engine/NGUI children, never whole filled subtrees.
		static void Fill(Component c, int depth, int arrayDepth)
		{
			HashSet<object> used = new HashSet<object>(ReferenceEqualityComparer.Instance);
			if (IsStubType(c.GetType()))
			{
				FillAssets(c);
				// And the parts the host says a scene gives it (an input's label).
				foreach (FieldInfo f in SerializedFields(c.GetType()))
					if (f.GetValue(c) == null && SceneFieldOf(f, c) != null) f.SetValue(c, MakeRef(c, f.FieldType, f.Name, used, depth, arrayDepth, false));
				return;
			}
			List<FieldInfo> of = new List<FieldInfo>();
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				object cur = f.GetValue(c);
				SceneField sf = SceneFieldOf(f, c);
				if (cur == null && !IsRead(f) && !IsSingleton(ft) && sf == null) continue;
				// A field of the component's own type (an "Instance" slot its Awake fills) is left empty, as a scene leaves it.
				if (cur == null && ft == c.GetType()) continue;
				if (cur == null && sf != null && sf.Of != null) { of.Add(f); continue; }
				if (typeof(Object).IsAssignableFrom(ft))
				{
					if (cur == null) f.SetValue(c, MakeRef(c, ft, f.Name, used, depth, arrayDepth, false, IsParentRead(f) || ShowsOwnParent(ft), sf != null && sf.Own));
					else used.Add(cur);
					if (cur == null && sf != null && sf.Each != null && f.GetValue(c) is Object one) sf.Each(one, 0);
					if (cur == null && sf != null && sf.Under != null) PutUnder(c, sf.Under, f.GetValue(c));
					if (cur == null && sf != null && sf.Shown && f.GetValue(c) is Component shownPart) shownPart.m_gameObject.m_activeSelf = true;
				}
				else if (ft.IsArray && ft.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(ft.GetElementType()))
				{
					Type et = ft.GetElementType();
					Array arr = cur as Array ?? Array.CreateInstance(et, sf != null && sf.Count > 0 ? sf.Count : ArraySize);
					int levels = ElementParentLevels(f);
					// Or their holder is, when a handler reads the number from the sent button's parent; the element is then named as its field.
					bool slots = levels == 0 && (IsStubType(et) || et == typeof(GameObject)) && s_sentParentReaders.Any(r => r.IsAssignableFrom(c.GetType()));
					for (int i = 0; i < arr.Length; i++)
						if (arr.GetValue(i) == null)
						{
							// Elements are named by their number from 1: the code reads a button's number from its name.
							string name = sf != null && sf.Names != null ? string.Format(sf.Names, i + sf.First) : slots ? f.Name : (i + 1).ToString();
							Object made = MakeRef(c, et, name, used, depth, arrayDepth + 1, arrayDepth > 0, false, sf != null && sf.Own);
							if (levels > 1) PutInHolders(c, made, f.Name + "[" + i + "]", levels - 1);
							else if (slots) PutInHolders(c, made, (i + 1).ToString(), 1, "");
							else if (sf != null && sf.In != null) PutInto(made, ((Array)c.GetType().GetField(sf.In).GetValue(c)).GetValue(i));
							else if (sf != null && sf.Under != null && made != null) PutUnder(c, sf.Under, made);
							if (sf != null && sf.Shown && made is Component) ((Component)made).m_gameObject.m_activeSelf = true;
							arr.SetValue(made, i);
							if (sf != null && sf.Each != null && made != null) sf.Each(made, i);
						}
					if (cur == null) f.SetValue(c, arr);
				}
				else if (sf != null && sf.Value != null) f.SetValue(c, sf.Value);
				else if (cur == null) f.SetValue(c, DefaultValue(ft, 0));
			}
			foreach (FieldInfo f in of)
			{
				object holder = c.GetType().GetField(SceneFieldOf(f, c).Of).GetValue(c);
				f.SetValue(c, holder.GetType().GetField(f.Name).GetValue(holder));
			}
		}

		// Engine/NGUI components of an abstract type (UITweener, UIRect...): the first concrete one by name.
		static Type Concrete(Type t)
		{
			if (!t.IsAbstract) return t;
			return typeof(Engine).Assembly.GetTypes().Where(x => !x.IsAbstract && t.IsAssignableFrom(x)).OrderBy(x => x.Name, StringComparer.Ordinal).FirstOrDefault();
		}

		// Fields some code reads (an ldfld/ldflda of it anywhere in its assembly). A field no code
		// reads is left as it is: nothing could tell it was filled, and building it would only
		// bring objects to life that the game never asked for (Top.restaurantLoading would hold a
		// whole running restaurant). Raw IL is scanned for the two opcodes; a stray match only
		// means a field is filled that needn't be.
		static readonly Dictionary<Module, HashSet<int>> s_readFields = new Dictionary<Module, HashSet<int>>();
		// Fields whose object's parent the code reads (field.transform.parent): in a scene that object
		// sits in a container of its own, so the scene data builds it inside a blank holder.
		static readonly Dictionary<Module, HashSet<int>> s_parentReadFields = new Dictionary<Module, HashSet<int>>();

		static bool IsParentRead(FieldInfo f)
		{
			IsRead(f);
			return s_parentReadFields[f.Module].Contains(f.MetadataToken);
		}

		// Array fields whose elements' ancestors the code reads (skin[1].transform.parent.parent.parent):
		// how many levels up. In a scene each such element sits that deep under its owner, so the scene
		// data puts it inside blank holders.
		static readonly Dictionary<Module, Dictionary<int, int>> s_elementParentLevels = new Dictionary<Module, Dictionary<int, int>>();
		// Components with a handler that reads the sent object's parent (int.Parse(go.transform.parent.name)): in a
		// scene each of their engine/NGUI array elements (the buttons that send themselves) sits in a holder named by its number.
		static readonly HashSet<Type> s_sentParentReaders = new HashSet<Type>();

		static int ElementParentLevels(FieldInfo f)
		{
			IsRead(f);
			int levels;
			return s_elementParentLevels[f.Module].TryGetValue(f.MetadataToken, out levels) ? levels : 0;
		}

		static void PutInHolders(Component owner, Object made, string name, int holders, string suffix = "Holder")
		{
			Component mc = made as Component;
			if (mc == null || mc.m_gameObject.m_transform.m_parent != owner.m_gameObject.m_transform) return;
			GameObject holder = owner.m_gameObject;
			for (int h = 0; h < holders; h++)
				holder = NewSceneObject(name + suffix, holder);
			Reparent(mc.m_gameObject.m_transform, holder);
		}

		static void PutInto(Object made, object holder)
		{
			Component mc = made as Component;
			GameObject into = holder as GameObject ?? (holder as Component)?.m_gameObject;
			if (mc == null || into == null) return;
			Reparent(mc.m_gameObject.m_transform, into);
		}

		// Puts a made part inside the object of another of the owner's fields (filled before it): the part itself, or its holder
		// where it sits in one.
		static void PutUnder(Component owner, string field, object made)
		{
			Transform t = (made as GameObject ?? ((Component)made).m_gameObject).m_transform;
			Reparent(t.m_parent == owner.m_gameObject.m_transform ? t : t.m_parent, (GameObject)owner.GetType().GetField(field).GetValue(owner));
		}

		// Moves a scene-data object under another as the scene holds it (its local place kept).
		static void Reparent(Transform t, GameObject into)
		{
			t.m_parent.m_children.Remove(t);
			t.m_parent = into.m_transform;
			into.m_transform.m_children.Add(t);
		}

		// A method's IL, or null where it has none to read.
		static byte[] ILOf(MethodBase m)
		{
			try { MethodBody body = m.GetMethodBody(); return body != null ? body.GetILAsByteArray() : null; }
			catch (Exception) { return null; }
		}

		// A module's types, those that load.
		static Type[] LoadableTypes(Module mod)
		{
			try { return mod.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
		}

		static string CalledName(Module mod, byte[] il, int at)
		{
			if (at + 4 >= il.Length || (il[at] != 0x6F && il[at] != 0x28)) return null;
			try { return mod.ResolveMethod(il[at + 1] | (il[at + 2] << 8) | (il[at + 3] << 16) | (il[at + 4] << 24)).Name; }
			catch (Exception) { return null; }
		}

		// A game component whose own code asks whether its object is showing (this.gameObject.activeSelf)
		// before showing itself (a popup that queues while it shows), or shows its own object
		// (SetActive(this.gameObject, true): a game panel shown when it starts), is held hidden by its scene.
		static readonly Dictionary<Type, bool> s_startsHidden = new Dictionary<Type, bool>();

		// A game component whose own code gets its owner's type from its own object (GetComponent<Owner>())
		// sits on the owner's object in its scene, so the scene data puts it there.
		static readonly Dictionary<KeyValuePair<Type, Type>, bool> s_ownerOnOwnObject = new Dictionary<KeyValuePair<Type, Type>, bool>();

		static bool GetsOwnerFromOwnObject(Type t, Type owner)
		{
			bool found;
			KeyValuePair<Type, Type> key = new KeyValuePair<Type, Type>(t, owner);
			if (!s_ownerOnOwnObject.TryGetValue(key, out found))
				s_ownerOnOwnObject[key] = found = OwnCodeHas(t, 4, (il, i) =>
				{
					// this.GetComponent<T>(): ldarg.0 then the call.
					if ((il[i] != 0x28 && il[i] != 0x6F) || i == 0 || il[i - 1] != 0x02) return false;
					MethodInfo called;
					try { called = t.Module.ResolveMethod(il[i + 1] | (il[i + 2] << 8) | (il[i + 3] << 16) | (il[i + 4] << 24)) as MethodInfo; }
					catch (Exception) { return false; }
					return called != null && called.Name == "GetComponent" && called.DeclaringType == typeof(Component) && called.IsGenericMethod && called.GetGenericArguments()[0].IsAssignableFrom(owner);
				});
			return found;
		}

		// Whether the type's own methods hold, at some offset with span more bytes after it, what the match looks for.
		static bool OwnCodeHas(Type t, int span, Func<byte[], int, bool> match)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				byte[] il = ILOf(m);
				for (int i = 0; il != null && i + span < il.Length; i++)
					if (match(il, i)) return true;
			}
			return false;
		}

		// A game component whose own code shows or hides its object's parent (SetActiveSelf(gameObject.transform.parent.gameObject, ...):
		// a popup with its own backdrop) sits in a holder of its own in its scene, not straight under its owner.
		static readonly Dictionary<Type, bool> s_showsOwnParent = new Dictionary<Type, bool>();

		static bool ShowsOwnParent(Type t)
		{
			bool shows;
			if (!s_showsOwnParent.TryGetValue(t, out shows))
				s_showsOwnParent[t] = shows = OwnCodeHas(t, 20, (il, i) => il[i] == 0x02 && CalledName(t.Module, il, i + 1) == "get_gameObject"
					&& CalledName(t.Module, il, i + 6) == "get_transform" && CalledName(t.Module, il, i + 11) == "get_parent" && CalledName(t.Module, il, i + 16) == "get_gameObject");
			return shows;
		}

		static bool StartsHidden(Type t)
		{
			bool hidden;
			if (!s_startsHidden.TryGetValue(t, out hidden))
				s_startsHidden[t] = hidden = OwnCodeHas(t, 10, (il, i) => il[i] == 0x02 && CalledName(t.Module, il, i + 1) == "get_gameObject"
					&& (CalledName(t.Module, il, i + 6) == "get_activeSelf" || il[i + 6] == 0x17 && CalledName(t.Module, il, i + 7) == "SetActive"));
			return hidden;
		}

		// A game component that keeps a static reference to its own type (set in its Awake) is
		// built even when no code reads the field: the scene holds it so that static gets set.
		static bool IsSingleton(Type ft)
		{
			return typeof(MonoBehaviour).IsAssignableFrom(ft) && !IsStubType(ft)
				&& ft.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(s => s.FieldType.IsAssignableFrom(ft) && !s.Name.Contains("k__"));
		}

		static bool IsRead(FieldInfo f)
		{
			Module mod = f.Module;
			HashSet<int> read;
			if (!s_readFields.TryGetValue(mod, out read))
			{
				s_readFields[mod] = read = new HashSet<int>();
				HashSet<int> parentRead = s_parentReadFields[mod] = new HashSet<int>();
				Dictionary<int, int> elementLevels = s_elementParentLevels[mod] = new Dictionary<int, int>();
				foreach (Type t in LoadableTypes(mod))
					foreach (MethodBase m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Cast<MethodBase>().Concat(t.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
					{
						byte[] il = ILOf(m);
						if (il == null) continue;
						for (int i = 0; i + 4 < il.Length; i++)
						{
							// arg.transform.parent in a method taking the object a button sends (SelectCharacter(GameObject go)).
							if (il[i] >= 0x03 && il[i] <= 0x05 && !m.IsStatic && il[i] - 0x03 < m.GetParameters().Length && CalledName(mod, il, i + 1) == "get_transform" && CalledName(mod, il, i + 6) == "get_parent"
								&& (m.GetParameters()[il[i] - 0x03].ParameterType == typeof(GameObject) || typeof(Component).IsAssignableFrom(m.GetParameters()[il[i] - 0x03].ParameterType)))
								s_sentParentReaders.Add(t);
							if ((il[i] != 0x7B && il[i] != 0x7C) || il[i + 4] != 0x04) continue;
							int token = il[i + 1] | (il[i + 2] << 8) | (il[i + 3] << 16) | (il[i + 4] << 24);
							read.Add(token);
							if (il[i] == 0x7B && CalledName(mod, il, i + 5) == "get_transform" && CalledName(mod, il, i + 10) == "get_parent")
								parentRead.Add(token);
							// field[constant].transform.parent...: ldc.i4.N or ldc.i4.s, ldelem.ref, get_transform, get_parent x levels.
							int at = i + 5 < il.Length && il[i + 5] >= 0x16 && il[i + 5] <= 0x1E ? i + 6 : i + 6 < il.Length && il[i + 5] == 0x1F ? i + 7 : -1;
							if (il[i] == 0x7B && at > 0 && at < il.Length && il[at] == 0x9A && CalledName(mod, il, at + 1) == "get_transform")
							{
								int levels = 0, had;
								for (int p = at + 6; CalledName(mod, il, p) == "get_parent"; p += 5)
									levels++;
								if (!elementLevels.TryGetValue(token, out had) || had < levels)
									elementLevels[token] = levels;
							}
						}
					}
			}
			return read.Contains(f.MetadataToken);
		}

		// What a scene gives a field the code left null: "" for strings, ArraySize elements for
		// arrays (as for arrays of objects), empty lists, a blank curve or gradient, a fresh
		// [Serializable] object (as Unity's serializer does).
		static object DefaultValue(Type ft, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray && ft.GetArrayRank() == 1)
			{
				// Only a component's own arrays get elements; arrays inside [Serializable] objects stay empty (bounded).
				Array a = Array.CreateInstance(ft.GetElementType(), depth == 0 ? ArraySize : 0);
				if (!ft.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(DefaultValue(ft.GetElementType(), depth + 1), i);
				return a;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
			if (ft == typeof(AnimationCurve)) return new AnimationCurve();
			if (ft == typeof(Gradient)) return new Gradient();
			if (ft.IsClass && !ft.IsAbstract && !ft.IsGenericType && ft.IsSerializable && depth < 4 && ft.GetConstructor(Type.EmptyTypes) != null
				&& !typeof(Delegate).IsAssignableFrom(ft) && ft.Namespace != "System" && !(ft.Namespace ?? "").StartsWith("System."))
			{
				object o = Activator.CreateInstance(ft);
				foreach (FieldInfo f in ft.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) == null)
						f.SetValue(o, DefaultValue(f.FieldType, depth + 1));
				return o;
			}
			return null;
		}

		// Assets: non-component objects, and NGUI's atlas and font (MonoBehaviours kept as prefabs).
		static bool IsAsset(Type t)
		{
			if (!typeof(Object).IsAssignableFrom(t) || t == typeof(Object) || t == typeof(GameObject)) return false;
			return !typeof(Component).IsAssignableFrom(t) || t.Name == "UIAtlas" || t.Name == "UIFont";
		}

		// Engine/NGUI components keep their own defaults (a null target there often means "this
		// object"); only their null asset fields (material, texture, atlas, font...) get blanks.
		static void FillAssets(Object o)
		{
			for (Type t = o.GetType(); t != null && IsStubType(t) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (IsSerialized(f) && IsAsset(f.FieldType) && f.GetValue(o) == null)
						f.SetValue(o, BlankAsset(f.FieldType, f.Name));
		}

		static Object MakeRef(Component owner, Type ft, string name, HashSet<object> used, int depth, int arrayDepth, bool nestedArray, bool inHolder = false, bool ownObject = false)
		{
			GameObject go = owner.m_gameObject;
			if (inHolder && !IsAsset(ft) && (IsStubType(ft) || ft == typeof(GameObject) || ft == typeof(Object) || ownObject || FindForField(owner, ft, used, nestedArray) == null))
				go = NewSceneObject(name + "Holder", go);
			Object made;
			if (IsAsset(ft))
				made = BlankAsset(ft, name);
			else if (ft == typeof(GameObject) || ft == typeof(Object))
				made = NewSceneObject(name, go);
			else if (ft == typeof(Transform) || ft == typeof(Component))
				made = NewSceneObject(name, go).m_transform;
			else if (typeof(Component).IsAssignableFrom(ft))
			{
				if (IsStubType(ft))
				{
					// Engine and NGUI components: a child of their own, blank; a field named as the
					// object itself means that object's own (a screen's panel on the screen's object).
					Type ct = Concrete(ft);
					if (ct == null) return null;
					bool own = !char.IsDigit(name[0]) && string.Equals(name, go.name, StringComparison.OrdinalIgnoreCase) && go.FindComponent(ct) == null;
					made = CreateComponent(own ? go : NewSceneObject(name, go), ct, true);
					if (made != null) Fill((Component)made, depth + 1, arrayDepth);
				}
				else
				{
					// The game's own components: a field named as the end of its object's name is that object's own
					// (choiceBubble.bubble: the bubble that shows it); else among the parents, else already in the
					// scene, else a new filled child.
					bool own = !char.IsDigit(name[0]) && go.name.EndsWith(name, StringComparison.OrdinalIgnoreCase) && go.FindComponent(ft) == null;
					made = own || ownObject ? null : FindForField(owner, ft, used, nestedArray);
					if (made == null)
					{
						if (ft.IsAbstract || depth >= MaxBuildDepth || IsSceneRoot(ft)) return null;
						Component c = CreateComponent(own || GetsOwnerFromOwnObject(ft, owner.GetType()) && go.FindComponent(ft) == null ? go : NewSceneObject(name, go), ft, true);
						if (c != null && StartsHidden(ft)) c.m_gameObject.m_activeSelf = false;
						if (c != null) Fill(c, depth + 1, arrayDepth);
						made = c;
					}
				}
			}
			else made = BlankAsset(ft, name);
			if (made != null) used.Add(made);
			return made;
		}

		static Component FindForField(Component owner, Type ft, HashSet<object> used, bool allowShared)
		{
			for (Transform t = owner.m_gameObject.m_transform; t != null; t = t.m_parent)
				foreach (Component c in t.m_gameObject.m_components)
					if (!c.m_destroyed && c != owner && ft.IsInstanceOfType(c) && (allowShared || !used.Contains(c))) return c;
			// A scene's data can't refer to another scene's objects (those kept by DontDestroyOnLoad).
			bool ownerKept = Kept(owner.m_gameObject);
			GameObject ownerUnit = null;
			Dictionary<GameObject, bool> kept = new Dictionary<GameObject, bool>();
			foreach (GameObject g in s_objects)
			{
				if (g.m_destroyed || g.m_components.Count < 2) continue;
				GameObject root = g;
				while (root.m_transform.m_parent != null) root = root.m_transform.m_parent.m_gameObject;
				bool k;
				if (!kept.TryGetValue(root, out k)) kept[root] = k = Kept(root);
				if (k != ownerKept) continue;
				foreach (Component c in g.m_components)
					if (!c.m_destroyed && c != owner && ft.IsInstanceOfType(c) && (allowShared || !used.Contains(c)))
					{
						// A self-kept object (one whose code keeps it: Top, PauseMenu, LoadingScreen...) is a
						// prefab of its own: what is in it refers to no insides of another (their heads, yes).
						// So is each screen of a scene (a child of its root): a screen refers to another's head
						// only (the root itself may refer to anything). A part of another game object (its body, its bubble) is
						// not the owner's either.
						if (ownerUnit == null) ownerUnit = Unit(owner.m_gameObject);
						GameObject unit = Unit(g);
						bool othersPart = !allowShared && IsOthersPart(owner, g);
						if ((unit == ownerUnit && !othersPart) || unit == g || (ownerUnit.m_transform.m_parent == null && !IsKeeper(ownerUnit))) return c;
					}
			}
			return null;
		}

		// g sits in an object of the game's (its body, its bubble) that is not the owner nor holds it.
		static bool IsOthersPart(Component owner, GameObject g)
		{
			Transform holder = g.m_transform.m_parent;
			if (holder == null || !holder.m_gameObject.m_components.Any(c => c is MonoBehaviour && !IsStubType(c.GetType()))) return false;
			for (Transform t = owner.m_gameObject.m_transform; t != null; t = t.m_parent)
				if (t == holder) return false;
			return true;
		}

		// The nearest self-kept object holding go (itself or a parent), else the screen (a child of a
		// root that keeps nothing) holding it, else its root.
		static GameObject Unit(GameObject go)
		{
			for (Transform t = go.m_transform; ; t = t.m_parent)
			{
				if (t.m_parent == null || IsKeeper(t.m_gameObject)) return t.m_gameObject;
				if (t.m_parent.m_parent == null && !IsKeeper(t.m_parent.m_gameObject)) return t.m_gameObject;
			}
		}

		static bool IsKeeper(GameObject go)
		{
			foreach (Component c in go.m_components)
				if (c != null && KeepsItself(c.GetType())) return true;
			return false;
		}

		// A game component whose own code calls DontDestroyOnLoad.
		static readonly Dictionary<Type, bool> s_keepsItself = new Dictionary<Type, bool>();

		static bool KeepsItself(Type type)
		{
			bool keeps;
			if (s_keepsItself.TryGetValue(type, out keeps)) return keeps;
			if (!IsStubType(type))
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					byte[] il = ILOf(m);
					for (int i = 0; il != null && i + 4 < il.Length && !keeps; i++)
						keeps = il[i] == 0x28 && (il[i + 4] == 0x0A || il[i + 4] == 0x06) && CalledName(m.Module, il, i) == "DontDestroyOnLoad";
				}
			return s_keepsItself[type] = keeps;
		}

		static bool Kept(GameObject go)
		{
			while (go.m_transform.m_parent != null) go = go.m_transform.m_parent.m_gameObject;
			return Subtree(go).Any(g => g.m_dontDestroy);
		}

		// A scene's root screen belongs to its own scene: a field of that type is never built elsewhere.
		static bool IsSceneRoot(Type t) { return s_scenes.Any(s => Array.IndexOf(s.rootTypes, t) >= 0); }

		static readonly Dictionary<string, UIAtlas> s_atlases = new Dictionary<string, UIAtlas>();

		// A blank asset of that type, named so (prefabs are scene-data GameObjects outside the scene).
		internal static Object BlankAsset(Type type, string name)
		{
			Object o;
			if (type == typeof(GameObject))
			{
				GameObject go = new GameObject(name, true);
				go.m_sceneData = true;
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				UIAtlas atlas;
				if (type == typeof(UIAtlas) && s_atlases.TryGetValue(name, out atlas)) return atlas;
				GameObject go = new GameObject(name, true);
				go.m_sceneData = true;
				Component c = CreateComponent(go, type, true);
				if (c != null) FillAssets(c);
				// An atlas is one asset that the sprites and tools referring to it by that name share; its art
				// missing, it holds one blank sprite.
				atlas = c as UIAtlas;
				if (atlas != null)
				{
					atlas.spriteList.Add(new UISpriteData { name = name });
					s_atlases[name] = atlas;
				}
				return c;
			}
			if (type == typeof(Texture) || type == typeof(Object)) o = new Texture2D(2, 2);
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				o = ScriptableObject.CreateInstance(type);
			}
			else if (type.IsAbstract) return null;
			else
			{
				try { o = (Object)Activator.CreateInstance(type, true); }
				catch (Exception) { return null; }
			}
			o.name = name;
			return o;
		}

		// GetComponent on scene data: the component a scene would have had, blank (game components filled).
		internal static Component SupplyComponent(GameObject go, Type type)
		{
			if (!CalledFromGame() || AddedByGame(type)) return null;
			if (IsStubType(type)) type = Concrete(type);
			if (type == null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || type == typeof(Transform)) return null;
			Component made = null;
			RunBuild(() =>
			{
				made = CreateComponent(go, type, true);
				if (made != null) Fill(made, 0, 0);
			});
			return made;
		}

		// GetComponentsInChildren on scene data finding none: ArraySize blank children holding one each.
		internal static Component[] SupplyComponents(GameObject go, Type type)
		{
			if (!CalledFromGame()) return new Component[0];
			if (IsStubType(type)) type = Concrete(type);
			if (type == null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || type == typeof(Transform)) return new Component[0];
			List<Component> made = new List<Component>();
			RunBuild(() =>
			{
				for (int i = 0; i < ArraySize; i++)
				{
					Component c = CreateComponent(NewSceneObject(type.Name + " " + i, go), type, true);
					if (c == null) break;
					Fill(c, 0, 1);
					made.Add(c);
				}
			});
			return made.ToArray();
		}

		// A game component the game's own code adds (AddComponent<T>(), AddComponent(typeof(T))) is its to add: a
		// scene doesn't hold it beforehand, so asking for it (a gold peg not yet made gold) finds none.
		static HashSet<Type> s_addedByGame;

		static bool AddedByGame(Type type)
		{
			if (IsStubType(type)) return false;
			if (s_addedByGame == null)
			{
				s_addedByGame = new HashSet<Type>();
				Module mod = type.Module;
				foreach (Type t in LoadableTypes(mod))
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						byte[] il = ILOf(m);
						for (int i = 0; il != null && i + 4 < il.Length; i++)
						{
							MethodBase called = null;
							Type added = null;
							try
							{
								if (il[i] == 0xD0 && i + 14 < il.Length && CalledName(mod, il, i + 10) == "AddComponent")
									added = mod.ResolveType(il[i + 1] | (il[i + 2] << 8) | (il[i + 3] << 16) | (il[i + 4] << 24));
								else if ((il[i] == 0x28 || il[i] == 0x6F) && CalledName(mod, il, i) == "AddComponent")
									called = mod.ResolveMethod(il[i + 1] | (il[i + 2] << 8) | (il[i + 3] << 16) | (il[i + 4] << 24));
							}
							catch (Exception) { continue; }
							if (called != null && called.IsGenericMethod) added = called.GetGenericArguments()[0];
							if (added != null && !IsStubType(added)) s_addedByGame.Add(added);
						}
					}
			}
			return s_addedByGame.Contains(type);
		}

		// Only the game's own calls get scene data supplied: the NGUI and SDK stand-ins look things
		// up as in Unity (a missing component is null there).
		static bool CalledFromGame()
		{
			System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(2, false);
			for (int i = 0; i < st.FrameCount; i++)
			{
				MethodBase m = st.GetFrame(i).GetMethod();
				Type dt = m != null ? m.DeclaringType : null;
				if (dt == null) continue;
				if (dt.Assembly != typeof(Engine).Assembly) return true;
				if (dt.Namespace != "UnityEngine") return false;
			}
			return false;
		}

		// FindChild on scene data: the child a scene would have had, blank.
		internal static Transform SupplyChild(Transform parent, string name)
		{
			if (!CalledFromGame()) return null;
			Transform made = null;
			RunBuild(() => { made = NewSceneObject(name, parent.m_gameObject).m_transform; });
			return made;
		}

		// =====================================================================
		// Instantiate
		// =====================================================================

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).m_gameObject : null);
			if (srcGo == null) return CloneAsset(original);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = null;
			RunBuild(() =>
			{
				List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
				root = CloneTree(srcGo, null, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
				root.m_name = srcGo.m_name + "(Clone)";
				root.m_transform.localPosition = position ?? srcGo.m_transform.position;
				root.m_transform.localRotation = rotation ?? srcGo.m_transform.rotation;
				root.m_transform.localScale = srcGo.m_transform.localScale;
			});
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.m_name);
			go.m_sceneData = src.m_sceneData;
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			if (parent != null)
			{
				go.m_transform.m_parent = parent.m_transform;
				parent.m_transform.m_children.Add(go.m_transform);
			}
			map[src] = go;
			map[src.m_transform] = go.m_transform;
			go.m_transform.localPosition = src.m_transform.localPosition;
			go.m_transform.localRotation = src.m_transform.localRotation;
			go.m_transform.localScale = src.m_transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = CreateComponent(go, c.GetType(), false);
				if (n == null) continue;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.m_transform.m_children)
				CloneTree(child.m_gameObject, go, map, pairs);
			return go;
		}

		// Serialized fields (every field of engine/NGUI components) copied, references into the
		// cloned hierarchy pointing at the clones.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			Behaviour sb = src as Behaviour;
			if (sb != null) ((Behaviour)dst).m_enabled = sb.m_enabled;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool stub = IsStubType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!stub && !IsSerialized(f)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
			Animation sa = src as Animation;
			if (sa != null) foreach (AnimationState s in sa) ((Animation)dst).AddClip(s.clip, s.name);
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Array a = v as Array;
			if (a != null)
			{
				Array r = (Array)a.Clone();
				if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					for (int i = 0; i < r.Length; i++) r.SetValue(Remap(r.GetValue(i), map), i);
				return r;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v, r = (IList)Activator.CreateInstance(vt);
				foreach (object o in src) r.Add(Remap(o, map));
				return r;
			}
			return v;
		}

		static Object CloneAsset(Object original)
		{
			Object o;
			if (original is Material) o = new Material((Material)original);
			else if (original is Texture2D)
			{
				Texture2D s = (Texture2D)original, t = new Texture2D(s.width, s.height, s.format, s.mipmap);
				t.SetPixels(s.GetPixels());
				o = t;
			}
			else if (original is ScriptableObject)
			{
				o = (Object)Activator.CreateInstance(original.GetType(), true);
				for (Type t = original.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && IsSerialized(f)) f.SetValue(o, Remap(f.GetValue(original), new Dictionary<object, object>()));
			}
			else o = original.MemberwiseCloneObject();
			o.name = original.name + "(Clone)";
			return o;
		}
	}
}
