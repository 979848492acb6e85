// Stand-in for the Unity engine: Animator as a small state machine driven by a table the host fills (RuntimeAnimatorController).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The state table: the first state is the default (entry) state.</summary>
	public class RuntimeAnimatorController : Object
	{
		public List<AnimatorState> states = new();
		public List<AnimatorTransition> transitions = new();
	}

	public class AnimatorState
	{
		public string name, tag;
		/// <summary>Clip length in seconds.</summary>
		public float length = 1;
		public bool loop;
		/// <summary>State entered when a non-looping clip reaches its end.</summary>
		public string next;
		public List<AnimationEvent> events = new();
		/// <summary>Float parameters driven by the clip; curve time is normalized (0..1).</summary>
		public Dictionary<string, AnimationCurve> curves = new();
	}

	/// <summary>Fires when its trigger is set (consumed) and/or its bool has the wanted value. from = null: any state.</summary>
	public class AnimatorTransition
	{
		public string from, to, trigger, boolName;
		public bool boolValue;
	}

	public class AnimationEvent
	{
		/// <summary>Normalized time 0..1 in the state.</summary>
		public float time;
		public string functionName, stringParameter;
		public float floatParameter;
		public int intParameter;
		public AnimationEvent() { }
		public AnimationEvent(float time, string functionName, string stringParameter = null, float floatParameter = 0, int intParameter = 0)
		{
			this.time = time; this.functionName = functionName; this.stringParameter = stringParameter;
			this.floatParameter = floatParameter; this.intParameter = intParameter;
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear interpolation between keys, clamped at the ends.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
				{
					var a = keys[i - 1]; var b = keys[i];
					return b.time > a.time ? a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time) : b.value;
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class Avatar : Object { }

	public struct AnimatorStateInfo
	{
		internal AnimatorState state;
		internal float time;
		public bool IsName(string name) => state != null && (name == state.name || name == "Base Layer." + state.name);
		public bool IsTag(string tag) => state != null && tag == state.tag;
		/// <summary>Time in the state / length; keeps growing past 1.</summary>
		public float normalizedTime => state == null ? 0 : time / Math.Max(state.length, 1e-6f);
		public float length => state?.length ?? 0;
		public int nameHash => state == null ? 0 : Animator.StringToHash(state.name);
		public int shortNameHash => nameHash;
		public int fullPathHash => nameHash;
		public bool loop => state?.loop ?? false;
	}

	public class Animator : Behaviour
	{
		[SerializeField] RuntimeAnimatorController controller;
		public Avatar avatar;
		public float speed = 1;
		AnimatorState cur;
		float time;
		bool fresh;
		readonly HashSet<string> triggers = new();
		readonly Dictionary<string, object> pars = new();

		/// <summary>Setting it restarts in the default state.</summary>
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get => controller;
			set { controller = value; cur = null; triggers.Clear(); Current(); }
		}
		/// <summary>A deactivated object's animator starts over in its default state, as Unity's does.</summary>
		internal void Rewind() { cur = null; triggers.Clear(); }
		AnimatorState Current()
		{
			if (cur == null && controller != null && controller.states.Count > 0) Enter(controller.states[0], 0);
			return cur;
		}
		void Enter(AnimatorState s, float t) { cur = s; time = t; fresh = t == 0; }
		AnimatorState State(string name) => controller?.states.Find(s => s.name == name);

		public void SetTrigger(string name) => triggers.Add(name);
		public void ResetTrigger(string name) => triggers.Remove(name);
		public void SetBool(string name, bool value) => pars[name] = value;
		public bool GetBool(string name) => pars.TryGetValue(name, out var v) && v is bool b && b;
		public void SetInteger(string name, int value) => pars[name] = value;
		public int GetInteger(string name) => pars.TryGetValue(name, out var v) && v is int i ? i : 0;
		public void SetFloat(string name, float value) => pars[name] = value;
		/// <summary>The current state's curve value when it drives this parameter, else the last value set.</summary>
		public float GetFloat(string name)
		{
			var s = Current();
			if (s != null && s.curves != null && s.curves.TryGetValue(name, out var c))
			{
				float n = time / Math.Max(s.length, 1e-6f);
				return c.Evaluate(s.loop ? n - (float)Math.Floor(n) : Math.Min(n, 1));
			}
			return pars.TryGetValue(name, out var v) && v is float f ? f : 0;
		}

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char ch in name) h = (h ^ ch) * 16777619;
			return (int)h;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = Current(), time = time };
		public bool IsInTransition(int layerIndex) => false;

		/// <summary>Jumps to the state at once (unknown name: keeps the current one). Without a time: restarts unless already in it.</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(State(stateName), normalizedTime);
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
			Play(controller?.states.Find(s => StringToHash(s.name) == stateNameHash), normalizedTime);
		void Play(AnimatorState s, float nt)
		{
			if (s == null) return;
			if (float.IsNegativeInfinity(nt)) { if (Current() != s) Enter(s, 0); }
			else Enter(s, nt * s.length);
		}

		internal void Tick(float dt)
		{
			if (Current() == null) return;
			foreach (var t in controller.transitions)
			{
				if (t.from != null && t.from != cur.name) continue;
				if (t.trigger != null && !triggers.Contains(t.trigger)) continue;
				if (t.boolName != null && (GetBool(t.boolName) != t.boolValue || (t.trigger == null && t.to == cur.name))) continue;
				if (t.trigger == null && t.boolName == null) continue;
				var target = State(t.to);
				if (target == null) continue;
				if (t.trigger != null) triggers.Remove(t.trigger);
				Enter(target, 0);
				break;
			}
			var s = cur;
			float len = Math.Max(s.length, 1e-6f), from = fresh ? -1e-6f : time / len;
			time += dt * speed;
			fresh = false;
			float to = time / len;
			if (s.events != null && to > from)
				foreach (var e in s.events.ToArray())
				{
					if (s.loop)
					{
						for (int k = (int)Math.Floor(from), n = 0; k <= (int)Math.Floor(to) && n < 16; k++, n++)
							if (from < k + e.time && k + e.time <= to) Fire(e);
					}
					else if (from < e.time && e.time <= to) Fire(e);
					if (cur != s || destroyed) return;
				}
			if (!s.loop && to >= 1 && s.next != null && cur == s) { var n = State(s.next); if (n != null) Enter(n, 0); }
		}

		void Fire(AnimationEvent e)
		{
			foreach (var c in go.comps.ToArray())
			{
				if (c is not MonoBehaviour mb || mb.destroyed) continue;
				var m = Msg.Find(mb.GetType(), e.functionName, true);
				if (m == null) continue;
				object arg = null;
				if (m.n == 1)
				{
					var pt = m.mi.GetParameters()[0].ParameterType;
					arg = pt == typeof(string) ? e.stringParameter : pt == typeof(float) ? e.floatParameter : pt == typeof(int) ? e.intParameter
						: pt == typeof(AnimationEvent) ? e : null;
				}
				Msg.Send(mb, e.functionName, arg, true);
			}
		}
	}
}
