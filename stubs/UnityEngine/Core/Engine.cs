// Core of the engine stand-in: object registry, lifecycle, frame loop, coroutines, invokes, messages, cloning, scene loads (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		sealed class Timer
		{
			internal MonoBehaviour owner;
			internal string name;
			internal double due;
			internal float rate;
			internal bool dead;
		}

		sealed class Load
		{
			internal string name;
			internal LoadSceneMode mode;
			internal AsyncOperation op;
		}

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object[] none = new object[0];
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>(), prefabs = new List<GameObject>();
		static readonly List<Component> comps = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
		static readonly List<Load> loads = new List<Load>();
		static List<GameObject> holding;
		static Scene? building;
		static int sceneCount;
		static double fixedTime;
		internal static int prefabDepth;
		internal static Scene activeScene;
		internal static bool inFixed;

		internal static void Safe(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// The most derived method of that name (public or private) taking no argument, or one argument that accepts arg.
		static MethodInfo Method(Type t, string name, Type arg)
		{
			var key = (t, name, arg);
			if (!methods.TryGetValue(key, out var found))
			{
				for (var k = t; k != null && found == null; k = k.BaseType)
				{
					foreach (var m in k.GetMethods(All))
					{
						if (m.Name != name || m.ContainsGenericParameters)
						{
							continue;
						}
						var p = m.GetParameters();
						if (p.Length == 0 || (p.Length == 1 && arg != null && p[0].ParameterType.IsAssignableFrom(arg)))
						{
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		static object Call(Component c, string name, object arg = null)
		{
			var m = Method(c.GetType(), name, arg?.GetType());
			return m == null ? null : Invoke(c, m, arg == null || m.GetParameters().Length == 0 ? none : new[] { arg });
		}

		// ---- objects and lifecycle

		internal static void Created(GameObject g)
		{
			if (prefabDepth > 0)
			{
				g.asset = true;
				prefabs.Add(g);
				return;
			}
			g.sceneField = building ?? activeScene;
			objects.Add(g);
			if (holding != null)
			{
				g.held = true;
				holding.Add(g);
			}
		}

		internal static Component Attach(GameObject g, Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = g;
			g.comps.Add(c);
			if (!g.asset)
			{
				comps.Add(c);
			}
			return c;
		}

		internal static Component Add(GameObject g, Type t)
		{
			// As in Unity, the base behaviour class is no script of its own and cannot be added.
			if (t == typeof(MonoBehaviour))
			{
				Debug.LogError("Can't add component 'MonoBehaviour': it is not a script class");
				return null;
			}
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (var need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
				{
					if (need != null && g.GetComponent(need) == null)
					{
						Add(g, need);
					}
				}
			}
			var c = Attach(g, t);
			Refresh(c);
			return c;
		}

		// Brings one component in line with its object's state: Awake once when first active, then OnEnable/OnDisable.
		internal static void Refresh(Component c)
		{
			var g = c.go;
			if (!g.live || c.destroyed)
			{
				return;
			}
			if (!c.awoken && g.activeInHierarchy)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			bool want = g.live && !c.destroyed && g.activeInHierarchy && (!(c is Behaviour b) || b.on);
			if (want != c.running)
			{
				c.running = want;
				Call(c, want ? "OnEnable" : "OnDisable");
			}
		}

		static void Refresh(GameObject g)
		{
			foreach (var c in g.comps.ToArray())
			{
				Refresh(c);
			}
			foreach (var t in g.transform.children.ToArray())
			{
				Refresh(t.gameObject);
			}
		}

		// Active state or parent changed: run the lifecycle and stop the coroutines of what became inactive.
		internal static void Changed(GameObject g)
		{
			Refresh(g);
			foreach (var co in coroutines)
			{
				if (!co.owner.go.activeInHierarchy)
				{
					co.done = true;
				}
			}
		}

		// Objects created while build() runs wait; their Awake/OnEnable run once it returns (scene load, clone).
		static void Hold(Action build, Scene? scene)
		{
			List<GameObject> outer = holding, mine = holding = new List<GameObject>();
			var outerScene = building;
			if (scene != null)
			{
				building = scene;
			}
			try
			{
				build();
			}
			finally
			{
				holding = outer;
				building = outerScene;
			}
			if (outer != null)
			{
				outer.AddRange(mine);
				return;
			}
			foreach (var g in mine)
			{
				g.held = false;
			}
			foreach (var g in mine)
			{
				foreach (var c in g.comps.ToArray())
				{
					Refresh(c);
				}
			}
		}

		internal static List<T> FindAll<T>() where T : Object
		{
			var r = new List<T>();
			foreach (var g in objects)
			{
				if (g.live && g.activeInHierarchy)
				{
					if (g is T x)
					{
						r.Add(x);
					}
					foreach (var c in g.comps)
					{
						if (c is T y)
						{
							r.Add(y);
						}
					}
				}
			}
			return r;
		}

		internal static void KeepOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.go;
			if (g == null)
			{
				return;
			}
			if (g.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			g.sceneField = Scene.ddol;
		}

		// ---- destroy

		internal static void Destroy(Object o, float t)
		{
			if (!(o is null))
			{
				destroys.Add((o, Time.clock + t));
			}
		}

		static void RunDestroys()
		{
			while (true)
			{
				var due = destroys.FindAll(d => d.time <= Time.clock);
				if (due.Count == 0)
				{
					return;
				}
				destroys.RemoveAll(d => d.time <= Time.clock);
				foreach (var d in due)
				{
					DestroyNow(d.obj);
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!o)
			{
				return;
			}
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				Subtree(g, all);
				var cs = new List<Component>();
				foreach (var x in all)
				{
					x.dying = true;
					cs.AddRange(x.comps);
				}
				foreach (var c in cs)
				{
					Stop(c);
				}
				foreach (var c in cs)
				{
					if (c.awoken)
					{
						Call(c, "OnDestroy");
					}
					c.destroyed = true;
				}
				foreach (var x in all)
				{
					x.destroyed = true;
				}
				g.transform.parent?.children.Remove(g.transform);
			}
			else if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (o is Component c)
			{
				Stop(c);
				if (c.awoken)
				{
					Call(c, "OnDestroy");
				}
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else
			{
				o.destroyed = true;
			}
		}

		static void Stop(Component c)
		{
			if (c.running)
			{
				c.running = false;
				Call(c, "OnDisable");
			}
		}

		static void Subtree(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (var t in g.transform.children)
			{
				Subtree(t.gameObject, all);
			}
		}

		// ---- messages

		// Like Unity, messages do not reach inactive objects.
		internal static void Send(GameObject g, string name, object arg, SendMessageOptions opt, bool down)
		{
			if (!Deliver(g, name, arg, down) && opt == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		static bool Deliver(GameObject g, string name, object arg, bool down)
		{
			if (!g.activeInHierarchy)
			{
				return false;
			}
			bool got = false;
			foreach (var c in g.comps.ToArray())
			{
				var m = !(c is Transform) && !c.destroyed ? Method(c.GetType(), name, arg?.GetType()) : null;
				if (m != null)
				{
					got = true;
					Invoke(c, m, arg == null || m.GetParameters().Length == 0 ? none : new[] { arg });
				}
			}
			if (down)
			{
				foreach (var t in g.transform.children.ToArray())
				{
					got |= Deliver(t.gameObject, name, arg, true);
				}
			}
			return got;
		}

		// ---- invokes and coroutines

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			timers.Add(new Timer { owner = mb, name = name, due = Time.clock + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (var t in timers)
			{
				if (ReferenceEquals(t.owner, mb) && (name == null || t.name == name))
				{
					t.dead = true;
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			return timers.Exists(t => !t.dead && ReferenceEquals(t.owner, mb) && (name == null || t.name == name));
		}

		static void RunTimers()
		{
			foreach (var t in timers.ToArray())
			{
				while (!t.dead && !t.owner.destroyed && t.due <= Time.clock)
				{
					// A repeat rate of zero or less gives a single call here, while Unity rejects
					// such a rate in InvokeRepeating.
					if (t.rate > 0f)
					{
						t.due += t.rate;
					}
					else
					{
						t.dead = true;
					}
					var m = Method(t.owner.GetType(), t.name, null);
					if (m == null)
					{
						t.dead = true;
						Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
					}
					else
					{
						Invoke(t.owner, m, none);
					}
				}
			}
			timers.RemoveAll(t => t.dead || t.owner.destroyed);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (mb.go.asset || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var co in coroutines)
			{
				if (ReferenceEquals(co.owner, mb))
				{
					co.done = true;
				}
			}
		}

		// Runs the coroutine to its next yield; a yielded IEnumerator runs nested in the same coroutine.
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var e = co.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception x)
				{
					Debug.LogException(x);
					co.done = true;
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				if (e.Current is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = e.Current;
				co.frame = Time.frameCount;
				if (co.wait is WaitForSeconds w)
				{
					co.until = Time.clock + w.seconds;
				}
				return;
			}
			foreach (var waiter in coroutines.ToArray())
			{
				if (!waiter.done && waiter.wait == co)
				{
					Step(waiter);
				}
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			var w = co.wait;
			if (endOfFrame || w is WaitForEndOfFrame)
			{
				return endOfFrame && w is WaitForEndOfFrame;
			}
			if (Time.frameCount <= co.frame)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				return Time.clock >= co.until;
			}
			if (w is AsyncOperation op)
			{
				return op.isDone;
			}
			return !(w is Coroutine c) || c.done;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
				{
					co.done = true;
				}
				else if (!co.done && Ready(co, endOfFrame))
				{
					Step(co);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- cloning

		internal static Object Clone(Object orig, Transform parent, bool place, Vector3 pos, Quaternion rot)
		{
			if (!orig)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			var src = orig as GameObject ?? (orig as Component)?.go;
			if (src == null)
			{
				var o = orig.Copy();
				o.name = orig.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component>();
			Hold(() =>
			{
				var root = CopyTree(src, map, pairs).transform;
				root.name = src.name + "(Clone)";
				if (parent != null)
				{
					root.SetParent(parent, false);
				}
				else if (!place)
				{
					place = true;
					pos = src.transform.position;
					rot = src.transform.rotation;
				}
				if (place)
				{
					root.position = pos;
					root.rotation = rot;
				}
				foreach (var c in pairs)
				{
					CopyFields(c, map[c], map);
				}
			}, null);
			return (Object)map[orig];
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<Component> pairs)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
			g.SetActive(s.activeSelf);
			Transform st = s.transform, gt = g.transform;
			gt.localPosition = st.localPosition;
			gt.localRotation = st.localRotation;
			gt.localScale = st.localScale;
			map[s] = g;
			map[st] = gt;
			foreach (var c in s.comps)
			{
				if (!(c is Transform))
				{
					var n = Attach(g, c.GetType());
					if (c is Behaviour b)
					{
						((Behaviour)n).on = b.on;
					}
					map[c] = n;
					pairs.Add(c);
				}
			}
			foreach (var ch in st.children)
			{
				CopyTree(ch.gameObject, map, pairs).transform.SetParent(gt, false);
			}
			return g;
		}

		// Unity's serialization rules, see CONTRACT.md: delegates and [NonSerialized] fields are left out.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != null && !coreTypes.Contains(t); t = t.BaseType)
			{
				foreach (var f in t.GetFields(All))
				{
					// Every instance field passes unless it is [NonSerialized] or a delegate, so
					// private fields without [SerializeField] and readonly fields are copied as
					// well, while Unity's Instantiate does not copy those.
					if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null)
			{
				return null;
			}
			var t = v.GetType();
			if (t.IsValueType || v is string)
			{
				return v;
			}
			if (map.TryGetValue(v, out var known))
			{
				return known;
			}
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++)
				{
					n.SetValue(CopyValue(a.GetValue(i), map), i);
				}
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (var x in (IList)v)
				{
					n.Add(CopyValue(x, map));
				}
				return n;
			}
			if (!(v is Object) && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly)
			{
				var n = t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			// Anything else, for example a Dictionary, stays shared by reference between the
			// original and the clone, while Unity does not serialize such types, so its clone does
			// not share them.
			return v;
		}

		// ---- scenes

		internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode, bool async)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			var l = new Load { name = name, mode = mode, op = async ? new AsyncOperation() : null };
			loads.Add(l);
			return l.op;
		}

		// An async load rises to 0.9 over three frames and activates once allowSceneActivation is true.
		static void RunLoads()
		{
			foreach (var l in loads.ToArray())
			{
				if (l.op != null)
				{
					l.op.progress = Math.Min(0.9f, l.op.progress + 0.3f);
					if (l.op.progress < 0.9f || !l.op.allowSceneActivation)
					{
						continue;
					}
				}
				loads.Remove(l);
				LoadNow(l.name, l.mode);
				l.op?.Complete();
			}
		}

		internal static void LoadNow(string name, LoadSceneMode mode)
		{
			if (!scenes.TryGetValue(name, out var build))
			{
				RequestLoad(name, mode, false);
				return;
			}
			var s = new Scene(name, ++sceneCount);
			if (mode == LoadSceneMode.Single)
			{
				foreach (var g in objects.ToArray())
				{
					if (!g.destroyed && g.transform.parent == null && g.sceneField.handle != Scene.ddol.handle)
					{
						DestroyNow(g);
					}
				}
				activeScene = s;
			}
			Hold(build, s);
		}

		// ---- frame loop

		static void Phase(string name)
		{
			foreach (var c in comps.ToArray())
			{
				if (c.running && c.started && !c.destroyed)
				{
					Call(c, name);
				}
			}
		}

		static void RunStarts()
		{
			foreach (var c in comps.ToArray())
			{
				if (c.running && !c.started && !c.destroyed)
				{
					c.started = true;
					if (Call(c, "Start") is IEnumerator e && c is MonoBehaviour mb)
					{
						StartCoroutine(mb, e);
					}
				}
			}
		}

		internal static void Frame()
		{
			Time.Advance();
			Input.Apply();
			RunStarts();
			fixedTime += Time.deltaTime;
			// Nothing caps the steps per frame, so a long frame runs as many FixedUpdates as fit
			// in it, while Unity limits this catch-up through Time.maximumDeltaTime.
			while (fixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTime -= Time.fixedDeltaTime;
				inFixed = true;
				Phase("FixedUpdate");
				EngineHooks.RaiseFixedStep();
				inFixed = false;
			}
			RunStarts();
			Phase("Update");
			EngineHooks.RaiseFrame();
			RunTimers();
			RunCoroutines(false);
			Phase("LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			RunLoads();
			objects.RemoveAll(g => g.destroyed);
			comps.RemoveAll(c => c.destroyed);
		}

		internal static void Quit()
		{
			foreach (var c in comps.ToArray())
			{
				if (c.running)
				{
					Call(c, "OnApplicationQuit");
				}
			}
		}

		internal static void Reset()
		{
			foreach (var g in objects.ToArray())
			{
				if (!g.destroyed && g.transform.parent == null)
				{
					DestroyNow(g);
				}
			}
			foreach (var g in prefabs)
			{
				g.destroyed = true;
				g.comps.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			prefabs.Clear();
			comps.Clear();
			coroutines.Clear();
			timers.Clear();
			destroys.Clear();
			loads.Clear();
			scenes.Clear();
			holding = null;
			building = null;
			prefabDepth = 0;
			activeScene = default(Scene);
			fixedTime = 0;
			inFixed = false;
			Resources.assets.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			PlayerPrefs.Drop();
			Host.QuitRequested = false;
			EngineHooks.RaiseReset();
		}
	}
}
