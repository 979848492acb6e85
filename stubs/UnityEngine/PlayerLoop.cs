// Stand-in for the Unity engine: the player loop (messages, Start/Update/LateUpdate, coroutines, Invoke, destroys), Time, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host calls Step(deltaTime) once a frame.</summary>
	public static class PlayerLoop
	{
		public static int frameCount;
		/// <summary>Exceptions thrown by script messages, coroutines and invokes (logged to standard error).</summary>
		public static int exceptionCount;

		internal static readonly List<GameObject> objects = new();
		internal static readonly List<MonoBehaviour> updaters = new(), laters = new();
		internal static readonly List<Collider> colliders = new();
		internal static readonly List<Animator> animators = new();
		internal static readonly List<Camera> cameras = new();
		static List<MonoBehaviour> starts = new();
		static readonly List<Coroutine> routines = new();
		static readonly List<Invocation> invokes = new();
		static readonly List<(Object o, double t)> doomed = new();
		static bool dirty;
		internal static int suppress;

		/// <summary>One frame: time, pending scene load, Start, Update, coroutines, Invoke, Animator, LateUpdate,
		/// physics callbacks, deferred destroys, then a scene load requested during the frame.</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			frameCount = Time.frameCount;
			Input.NextFrame();
			if (Application.pendingLevel != null) Application.DoLoad();
			RunStarts();
			RunUpdates(updaters, false);
			RunCoroutines();
			RunInvokes();
			foreach (var a in animators.ToArray())
				if (!a.destroyed && a.enabled && a.go.activeInHierarchy) a.Tick(Time.deltaTime);
			RunUpdates(laters, true);
			// Physics runs here once per Step, after LateUpdate, and its collision and trigger
			// callbacks come with it. In Unity, the physics step and its callbacks run before
			// Update, on the fixed timestep.
			Physics.Step();
			RunDestroys();
			if (Application.pendingLevel != null) Application.DoLoad();
			if (dirty) Compact();
		}

		/// <summary>Sends a message to every MonoBehaviour of every active object (OnApplicationPause, OnApplicationQuit...).</summary>
		public static void Broadcast(string message, object arg = null)
		{
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.comps.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed) Msg.Send(mb, message, arg, arg != null);
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException { InnerException: not null } t) e = t.InnerException;
			exceptionCount++;
			Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void Register(GameObject g)
		{
			objects.Add(g);
			if (Application.isLoadingLevel) { g.pending = true; Application.created.Add(g); }
			else if (suppress > 0) g.pending = true;
		}
		internal static void Register(Component c)
		{
			switch (c)
			{
				case MonoBehaviour mb:
					mb.upd = Msg.Action(mb, "Update");
					mb.late = Msg.Action(mb, "LateUpdate");
					if (mb.upd != null) updaters.Add(mb);
					if (mb.late != null) laters.Add(mb);
					break;
				case Collider col: colliders.Add(col); break;
				case Animator an: animators.Add(an); break;
				case Camera cam: cameras.Add(cam); break;
			}
		}

		// ---- activation ----
		internal static void Activate(GameObject g)
		{
			if (g.pending || g.destroyed) return;
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
			foreach (var ch in g.tr.children.ToArray()) if (ch.go.selfActive && g.activeInHierarchy) Activate(ch.go);
		}
		/// <summary>Awake (first time) then OnEnable (when enabled) on an active object.</summary>
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.go.pending || !mb.go.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Msg.Send(mb, "Awake"); }
			if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.onEnabled = true;
				Msg.Send(mb, "OnEnable");
				if (!mb.started && !mb.queued) { mb.queued = true; starts.Add(mb); }
			}
		}
		internal static void Deactivate(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb) Sleep(mb); else if (c is Animator a) a.Rewind();
			foreach (var ch in g.tr.children.ToArray()) if (ch.go.selfActive) Deactivate(ch.go);
		}
		static void Sleep(MonoBehaviour mb)
		{
			StopAll(mb, true);
			if (mb.onEnabled) { mb.onEnabled = false; Msg.Send(mb, "OnDisable"); }
		}
		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.enabled) Wake(mb);
			else if (mb.onEnabled) { mb.onEnabled = false; Msg.Send(mb, "OnDisable"); }
		}

		// ---- frame phases ----
		static void RunStarts()
		{
			var list = starts;
			starts = new List<MonoBehaviour>();
			foreach (var mb in list)
			{
				mb.queued = false;
				if (mb.destroyed || mb.started || !mb.onEnabled) continue;
				mb.started = true;
				Msg.Send(mb, "Start");
			}
		}
		static void RunUpdates(List<MonoBehaviour> list, bool late)
		{
			foreach (var mb in list.ToArray())
			{
				if (!mb.started || !mb.onEnabled || mb.destroyed) continue;
				try { (late ? mb.late : mb.upd)(); }
				catch (Exception e) { LogException(e); }
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
		{
			if (e == null) return null;
			if (owner.destroyed || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, name = name, root = e };
			co.stack.Push(e);
			routines.Add(co);
			Advance(co);
			return co;
		}
		static void Advance(Coroutine co)
		{
			co.frame = Time.frameCount;
			while (!co.done)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { LogException(ex); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				var y = e.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wakeAt = y is WaitForSeconds w ? Time.t + w.seconds : 0;
				co.waitFor = y as Coroutine;
				return;
			}
		}
		static void RunCoroutines()
		{
			if (routines.Count == 0) return;
			foreach (var co in routines.ToArray())
			{
				if (co.done || co.frame == Time.frameCount) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if ((co.waitFor != null && !co.waitFor.done) || Time.t < co.wakeAt) continue;
				Advance(co);
			}
			routines.RemoveAll(c => c.done);
		}
		internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var co in routines) if (co.owner == owner && match(co)) co.done = true;
		}
		internal static void StopAll(MonoBehaviour mb, bool invokesToo)
		{
			foreach (var co in routines) if (co.owner == mb) co.done = true;
			if (invokesToo) foreach (var i in invokes) if (i.owner == mb) i.done = true;
		}

		// ---- Invoke ----
		internal sealed class Invocation { public MonoBehaviour owner; public string name; public double at; public float rate; public bool repeat, done; }
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate, bool repeat) =>
			invokes.Add(new Invocation { owner = mb, name = name, at = Time.t + time, rate = rate, repeat = repeat });
		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (var i in invokes) if (i.owner == mb && (name == null || i.name == name)) i.done = true;
		}
		internal static bool IsInvoking(MonoBehaviour mb, string name) =>
			invokes.Exists(i => !i.done && i.owner == mb && (name == null || i.name == name));
		static void RunInvokes()
		{
			if (invokes.Count == 0) return;
			foreach (var i in invokes.ToArray())
			{
				if (i.done || Time.t < i.at) continue;
				if (i.owner.destroyed) { i.done = true; continue; }
				if (i.repeat) i.at += Math.Max(i.rate, 1e-5f); else i.done = true;
				if (Msg.Find(i.owner.GetType(), i.name, false) == null)
				{
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
					i.done = true;
				}
				else Msg.Send(i.owner, i.name);
			}
			invokes.RemoveAll(i => i.done);
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object o, float t) => doomed.Add((o, Time.t + t));
		static void RunDestroys()
		{
			if (doomed.Count == 0) return;
			var now = doomed.FindAll(d => d.t <= Time.t);
			doomed.RemoveAll(d => d.t <= Time.t);
			foreach (var d in now) DestroyNow(d.o);
		}
		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			dirty = true;
			if (o is GameObject g)
			{
				if (g.dying) return;
				if (g.activeInHierarchy && !g.pending) Deactivate(g);
				MarkDying(g, true);
				SendDestroy(g);
				g.tr.par?.children.Remove(g.tr);
				g.tr.par = null;
				MarkDying(g, false);
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the Transform component is not permitted."); return; }
				if (c is MonoBehaviour mb)
				{
					Sleep(mb);
					StopAll(mb, true);
					if (mb.awoken) Msg.Send(mb, "OnDestroy");
				}
				c.go.comps.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}
		static void MarkDying(GameObject g, bool start)
		{
			if (start) g.dying = true;
			else { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			foreach (var ch in g.tr.children) MarkDying(ch.go, start);
		}
		static void SendDestroy(GameObject g)
		{
			foreach (var c in g.comps.ToArray())
				if (c is MonoBehaviour mb)
				{
					StopAll(mb, true);
					if (mb.awoken) Msg.Send(mb, "OnDestroy");
				}
			foreach (var ch in g.tr.children.ToArray()) SendDestroy(ch.go);
		}
		static void Compact()
		{
			dirty = false;
			objects.RemoveAll(o => o.destroyed);
			updaters.RemoveAll(o => o.destroyed);
			laters.RemoveAll(o => o.destroyed);
			colliders.RemoveAll(o => o.destroyed);
			animators.RemoveAll(o => o.destroyed);
			cameras.RemoveAll(o => o.destroyed);
		}
	}

	/// <summary>Engine messages found by name on the runtime class (any visibility, inherited too), cached per type.</summary>
	internal static class Msg
	{
		internal sealed class M { public MethodInfo mi; public int n; }
		static readonly Dictionary<(Type, string, bool), M> cache = new();

		internal static M Find(Type t, string name, bool wantArg)
		{
			if (cache.TryGetValue((t, name, wantArg), out var m)) return m;
			MethodInfo best = null;
			for (var b = t; best == null && b != null && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
				foreach (var x in b.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (x.Name != name || x.IsGenericMethodDefinition) continue;
					int n = x.GetParameters().Length;
					if (n > 1) continue;
					if (best == null || n == (wantArg ? 1 : 0)) best = x;
				}
			return cache[(t, name, wantArg)] = best == null ? null : new M { mi = best, n = best.GetParameters().Length };
		}

		/// <summary>Calls the message if the behaviour has it; exceptions are logged; an IEnumerator result runs as a coroutine.</summary>
		internal static void Send(MonoBehaviour mb, string name, object arg = null, bool wantArg = false)
		{
			var m = Find(mb.GetType(), name, wantArg);
			if (m == null) return;
			try
			{
				var r = m.mi.Invoke(mb, m.n == 0 ? null : new[] { arg });
				if (r is IEnumerator e) PlayerLoop.StartRoutine(mb, e, name);
			}
			catch (Exception e) { PlayerLoop.LogException(e); }
		}

		internal static Action Action(MonoBehaviour mb, string name)
		{
			var m = Find(mb.GetType(), name, false);
			if (m == null || m.n != 0) return null;
			if (m.mi.ReturnType == typeof(void)) return (Action)m.mi.CreateDelegate(typeof(Action), mb);
			return () => m.mi.Invoke(mb, null);
		}
	}

	public static class Time
	{
		internal static double t, ut;
		public static float deltaTime { get; internal set; }
		public static float time => (float)t;
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime => (float)ut;
		/// <summary>
		/// This value is the sum of the unscaled frame times passed to Step, not a wall clock.
		/// Unity reads real elapsed time, so this value only matches Unity when the host passes
		/// true frame durations.
		/// </summary>
		public static float realtimeSinceStartup => (float)ut;
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			// The scaled delta is not capped here. Unity limits Time.deltaTime to
			// Time.maximumDeltaTime, so one long Step moves coroutines, invokes and Update logic
			// further than a single Unity frame could.
			deltaTime = dt * timeScale;
			t += deltaTime;
			ut += dt;
			frameCount++;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	/// <summary>Resumes on the next frame here.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new();
		internal double wakeAt;
		internal Coroutine waitFor;
		internal bool done;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled, queued;
		internal Action upd, late;

		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Msg.Find(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e;
			try { e = m.mi.Invoke(this, m.n == 0 ? null : new[] { value }) as IEnumerator; }
			catch (Exception ex) { PlayerLoop.LogException(ex); return null; }
			return PlayerLoop.StartRoutine(this, e, methodName);
		}
		public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopRoutines(this, c => c.root == routine);
		public void StopCoroutine(Coroutine routine) => PlayerLoop.StopRoutines(this, c => c == routine);
		public void StopCoroutine(string methodName) => PlayerLoop.StopRoutines(this, c => c.name == methodName);
		public void StopAllCoroutines() => PlayerLoop.StopAll(this, false);

		/// <summary>Calls the method by name after time scaled seconds.</summary>
		public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time, 0, false);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, repeatRate, true);
		public void CancelInvoke() => PlayerLoop.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => PlayerLoop.CancelInvoke(this, methodName);
		public bool IsInvoking() => PlayerLoop.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => PlayerLoop.IsInvoking(this, methodName);
		public static void print(object message) => Debug.Log(message);
	}
}
