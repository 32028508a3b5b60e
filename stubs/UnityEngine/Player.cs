// Stand-in for Unity's player: scenes built by registered builders, the scene fill, the life
// cycle in fixed steps of simulated time, and the typed commands of the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Settings
	{
		public static string PrefsPath = Environment.GetEnvironmentVariable("HERO_PREFS") ?? "hero.prefs";
		public static SystemLanguage Language = Enum.TryParse(Environment.GetEnvironmentVariable("HERO_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
		public static string Server = Environment.GetEnvironmentVariable("HERO_SERVER") ?? "http://127.0.0.1:8642";
		public static int Seed = int.TryParse(Environment.GetEnvironmentVariable("HERO_SEED"), out int s) ? s : 1;
	}

	public static class Player
	{
		public const float StepSeconds = 0.02f;
		internal sealed class Invocation { public MonoBehaviour target; public string method; public float due; }

		internal static readonly List<GameObject> roots_ = new List<GameObject>();
		internal static readonly List<Invocation> invokes_ = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines_ = new List<Coroutine>();
		static readonly List<Object> destroyQueue_ = new List<Object>();
		static readonly Dictionary<string, Action> scenes_ = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods_ = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<Component, Transform> panels_ = new Dictionary<Component, Transform>();
		internal static string pendingScene_;
		static bool loading_;

		public static string CurrentScene { get; private set; }
		public static bool Quit;
		public static readonly List<string> Errors = new List<string>();

		public static void RegisterScene(string name, Action build) => scenes_[name] = build;

		public static void Reset()
		{
			foreach (var g in roots_.ToArray()) DestroyNow(g);
			roots_.Clear(); invokes_.Clear(); coroutines_.Clear(); destroyQueue_.Clear(); Errors.Clear();
			Time.time = 0; Input.escape_ = false; Quit = false; pendingScene_ = null; CurrentScene = null;
			Random.rng_ = new System.Random(Settings.Seed);
			PlayerPrefs.Load();
		}

		public static void LoadScene(string name)
		{
			if (!scenes_.TryGetValue(name, out Action build)) throw new ArgumentException("No scene named " + name);
			foreach (var g in roots_.ToArray()) DestroyNow(g);
			roots_.Clear(); invokes_.Clear(); coroutines_.Clear(); destroyQueue_.Clear(); panels_.Clear(); pendingScene_ = null;
			CurrentScene = name;
			loading_ = true;
			try { build(); Fill(SceneObjects().ToList(), false); }
			finally { loading_ = false; }
			foreach (var c in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components_).ToList())
				Wake(c);
		}

		// Takes the object out of the scene: not filled, woken, stepped or found.
		public static void MakePrefab(GameObject go)
		{
			go.transform.parent = null;
			go.prefab_ = true;
		}

		// A screen's panel, as a scene holds one: the owner's parts go under it, not under the owner.
		public static void Panel(Component owner, GameObject panel) => panels_[owner] = panel.transform;
		public static Transform PanelOf(Component owner) => panels_.TryGetValue(owner, out Transform p) ? p : owner.transform;

		// The engine- and NGUI-typed part of the fill, on a prefab's own components.
		public static void FillPrefab(GameObject go) => Fill(Tree(go).ToList(), true);

		static bool IsStub(Type t) => t.Assembly == typeof(Player).Assembly;

		static void Fill(List<GameObject> objects, bool stubTypesOnly)
		{
			var all = objects.SelectMany(g => g.components_).ToList();
			foreach (var c in all.Where(c => !IsStub(c.GetType())).ToList())
				foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					Type t = f.FieldType;
					object v = f.GetValue(c);
					if (t.IsArray && v is Array a && IsStub(t.GetElementType()))
					{
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) == null) a.SetValue(Make(t.GetElementType(), c, f.Name + i), i);
					}
					else if (v == null && IsStub(t)) f.SetValue(c, Make(t, c, f.Name));
					else if (v == null && !stubTypesOnly && typeof(Component).IsAssignableFrom(t))
					{
						var found = all.Where(t.IsInstanceOfType).Take(2).ToList();
						if (found.Count == 1) f.SetValue(c, found[0]);
					}
				}
		}

		static object Make(Type t, Component owner, string field)
		{
			if (t.IsAbstract || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
			string n = owner.gameObject.name + "." + field;
			if (!typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t))
				return typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null ? Named((Object)Activator.CreateInstance(t), n) : null;
			var child = new GameObject(n);
			child.transform.SetParent(PanelOf(owner), false);
			if (t == typeof(GameObject)) return child;
			if (t == typeof(Transform)) return child.transform;
			return child.AddComponent(t);
		}
		static Object Named(Object o, string n) { o.name = n; return o; }

		// Active-or-not scene objects, roots in creation order, children after their parent.
		internal static IEnumerable<GameObject> SceneObjects() => roots_.ToList().Where(g => !g.prefab_ && !g.destroyed_).SelectMany(Tree);
		static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children_.ToList().SelectMany(c => Tree(c.gameObject)));
		static bool InScene(GameObject g) => !g.destroyed_ && !g.transform.root.gameObject.prefab_;

		// --- life cycle ---
		internal static void Added(Component c)
		{
			if (!loading_ && InScene(c.gameObject) && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.awoken_ || c.destroyed_) return;
			c.awoken_ = true;
			Call(c, "Awake", null);
			if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable", null);
			// As Unity does while an object starts, after Awake.
			Call(c, "OnApplicationPause", false);
		}

		internal static void ActivationChanged(GameObject g, bool wasActive)
		{
			bool now = g.activeInHierarchy;
			if (now == wasActive || loading_ || !InScene(g)) return;
			foreach (var o in Tree(g).ToList())
				foreach (var c in o.components_.ToList())
				{
					if (now && !c.awoken_) Wake(c);
					else if (c.awoken_ && c is Behaviour b && b.enabled)
					{
						if (!now) coroutines_.RemoveAll(r => r.owner_ == (object)c);
						Call(c, now ? "OnEnable" : "OnDisable", null);
					}
				}
		}

		internal static void Destroy(Object o)
		{
			if (o is null || o.destroyed_) return;
			if (!destroyQueue_.Contains(o)) destroyQueue_.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed_) return;
			// A destroyed component gets OnDisable but never OnDestroy here, unlike Unity, which
			// calls OnDestroy on an awoken script that Destroy removes.
			if (o is Component c)
			{
				if (c.awoken_ && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable", null);
				Unhook(c);
				c.gameObject.components_.Remove(c);
				return;
			}
			var g = (GameObject)o;
			bool active = g.activeInHierarchy;
			foreach (var t in Tree(g).ToList())
				foreach (var k in t.components_.ToList())
				{
					if (active && k.awoken_ && k is Behaviour b && b.enabled) Call(k, "OnDisable", null);
					if (k.awoken_) Call(k, "OnDestroy", null);
					Unhook(k);
				}
			foreach (var t in Tree(g).ToList()) t.destroyed_ = true;
			if (g.transform.parent_ is null) roots_.Remove(g); else g.transform.parent_.children_.Remove(g.transform);
		}

		static void Unhook(Component c)
		{
			c.destroyed_ = true;
			invokes_.RemoveAll(i => i.target == (object)c);
			coroutines_.RemoveAll(r => r.owner_ == (object)c);
		}

		// Calls a method of that name (public or not, with 0 or 1 argument); false when there is none.
		internal static bool Call(Component c, string method, object arg)
		{
			MethodInfo m = Find(c.GetType(), method, arg);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg ?? Default(m.GetParameters()[0].ParameterType) });
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException e) { Report(c, method, e.InnerException); }
			return true;
		}

		static void Report(Component c, string method, Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + " (" + c.GetType().Name + "." + method + ")\n" + e.StackTrace;
			Console.WriteLine(text);
			Errors.Add(text);
		}

		static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

		static MethodInfo Find(Type type, string name, object arg)
		{
			if (!methods_.TryGetValue((type, name), out MethodInfo[] ms))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
				methods_[(type, name)] = ms = list.ToArray();
			}
			return ms.FirstOrDefault(m => arg != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
				?? ms.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1))
				?? ms.FirstOrDefault();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { routine_ = routine, owner_ = owner };
			coroutines_.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine_.MoveNext(); }
			catch (Exception e) { Report(c.owner_, "coroutine", e); more = false; }
			if (!more) { c.done_ = true; coroutines_.Remove(c); return; }
			c.waitFor_ = c.routine_.Current;
			if (c.waitFor_ is WaitForSeconds w) c.waitUntil_ = Time.time + w.seconds_;
		}

		// One step of 0.02 s: Start, due Invokes, FixedUpdate, Update, coroutines, destroys, scene load.
		public static void Step()
		{
			Time.time += StepSeconds;
			List<Component> live() => SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components_).Where(c => c is Behaviour b && b.enabled && c.awoken_ && !c.destroyed_).ToList();
			foreach (var c in live().Where(c => !c.started_)) { c.started_ = true; Call(c, "Start", null); }
			foreach (var i in invokes_.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ToList())
			{
				if (!invokes_.Contains(i)) continue;
				invokes_.Remove(i);
				if (!i.target.destroyed_) Call(i.target, i.method, null);
			}
			foreach (var c in live().Where(c => c.started_)) Call(c, "FixedUpdate", null);
			foreach (var c in live().Where(c => c.started_)) Call(c, "Update", null);
			foreach (var c in coroutines_.ToList())
			{
				if (c.done_ || !coroutines_.Contains(c)) continue;
				if (c.waitFor_ is WaitForSeconds && Time.time + 1e-4f < c.waitUntil_) continue;
				if (c.waitFor_ is Coroutine inner && !inner.done_) continue;
				Advance(c);
			}
			Input.escape_ = false;
			EndOfStep();
		}

		static void EndOfStep()
		{
			foreach (var o in destroyQueue_.ToList()) DestroyNow(o);
			destroyQueue_.Clear();
			if (pendingScene_ != null) LoadScene(pendingScene_);
		}

		// --- the typed commands ---
		public static void Wait(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds / StepSeconds); i < n && !Quit; i++) Step();
		}

		public static GameObject Find(string name) => SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		// NGUI takes no touch on a widget that isn't visible: one under a hidden tween target is refused as an inactive one is.
		public static bool Click(string name)
		{
			var hidden = SceneObjects().SelectMany(o => o.components_).OfType<UIPlayTween>().Where(t => !t.shown_).Select(t => t.Target).ToList();
			var g = SceneObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy && !Ancestry(o).Any(hidden.Contains));
			if (g == null) return false;
			var listener = g.components_.FirstOrDefault(c => c.GetType().Name == "UIEventListener");
			if (listener != null) Call(listener, "OnClick", null);
			foreach (var c in g.components_.ToList())
				if (c != listener && !c.destroyed_ && g.activeInHierarchy) Call(c, "OnClick", null);
			foreach (var o in destroyQueue_.ToList()) DestroyNow(o);
			destroyQueue_.Clear();
			return true;
		}

		// A drag on a scroll view: `scroll NAME ROWS` moves its list by whole rows (positive: down).
		static void Scroll(string arg)
		{
			string[] p = (arg ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var g = p.Length == 2 ? Find(p[0]) : null;
			if (g == null) Console.WriteLine("scroll NAME ROWS: no active object named " + (p.Length > 0 ? p[0] : ""));
			else g.SendMessage("Scroll", float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
		}

		public static void Back()
		{
			Input.escape_ = true;
			Step();
		}

		public static string Show(string prefix = null)
		{
			var sb = new StringBuilder();
			foreach (var g in SceneObjects().Where(g => g.activeInHierarchy))
			{
				if (prefix != null && !Ancestry(g).Any(a => a.name.StartsWith(prefix, StringComparison.Ordinal))) continue;
				foreach (var c in g.components_)
				{
					string d = c.Describe();
					if (d != null) sb.Append(g.name).Append(": ").Append(d).Append('\n');
				}
			}
			return sb.ToString();
		}
		static IEnumerable<GameObject> Ancestry(GameObject g) { for (var t = g.transform; t != null; t = t.parent_) yield return t.gameObject; }

		public static string Prefs(string key = null)
		{
			var sb = new StringBuilder();
			foreach (var kv in PlayerPrefs.values_)
				if (key == null || kv.Key == key) sb.Append(kv.Key).Append(" = ").Append(PlayerPrefs.Format(kv.Value)).Append('\n');
			return sb.ToString();
		}

		public static void Pause(bool paused)
		{
			foreach (var c in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components_).ToList())
				if (!c.destroyed_) Call(c, "OnApplicationPause", paused);
		}

		// Runs one typed command; false when the player should end.
		public static bool Execute(string line)
		{
			string[] p = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0 || p[0].StartsWith("#")) return !Quit;
			string arg = p.Length > 1 ? p[1].Trim() : null;
			switch (p[0])
			{
				case "wait": Wait(float.Parse(arg ?? "0", System.Globalization.CultureInfo.InvariantCulture)); break;
				case "click": if (!Click(arg)) Console.WriteLine("no active, visible object named " + arg); break;
				case "back": Back(); break;
				case "scroll": Scroll(arg); break;
				case "show": Console.Write(Show(arg)); break;
				case "prefs": Console.Write(Prefs(arg)); break;
				case "pause": Pause(true); break;
				case "resume": Pause(false); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + p[0] + " (wait S, click NAME, back, scroll NAME ROWS, show [PREFIX], prefs [KEY], pause, resume, quit)"); break;
			}
			return !Quit;
		}

		public static void Run(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
				if (!Execute(line)) break;
			}
		}
	}
}
