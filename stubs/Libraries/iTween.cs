// Small working replacement for iTween (third-party tweening library): Hash and a linear ValueTo with SendMessage callbacks.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class iTween
{
	internal class Tween
	{
		public GameObject target, updateTarget, completeTarget;
		public string onUpdate, onComplete;
		public float from, to, time, delay, elapsed;
	}

	/// <summary>Runs every ValueTo on one hidden persistent object, so tweens of inactive objects still run.</summary>
	public class Runner : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.target == null) { tweens.Remove(t); continue; }
				if (t.delay > 0f) { t.delay -= dt; continue; }
				t.elapsed += dt;
				bool done = t.time <= 0f || t.elapsed >= t.time;
				float v = done ? t.to : t.from + (t.to - t.from) * (t.elapsed / t.time);
				if (done) tweens.Remove(t);
				if (t.onUpdate != null && t.updateTarget != null) t.updateTarget.SendMessage(t.onUpdate, v, SendMessageOptions.DontRequireReceiver);
				if (done && t.onComplete != null && t.completeTarget != null) t.completeTarget.SendMessage(t.onComplete, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	static Runner runner;

	/// <summary>Key/value pairs to a Hashtable.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Tweens a float linearly from "from" to "to" over "time" scaled seconds after "delay",
	/// sending "onupdate" with the value each frame and "oncomplete" once at the end ("easetype" is ignored).</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		if (runner == null)
		{
			var host = new GameObject("iTween");
			Object.DontDestroyOnLoad(host);
			runner = host.AddComponent<Runner>();
		}
		runner.tweens.Add(new Tween {
			target = target,
			from = Num(args, "from", 0f), to = Num(args, "to", 0f),
			time = Num(args, "time", 1f), delay = Num(args, "delay", 0f),
			onUpdate = args["onupdate"] as string, onComplete = args["oncomplete"] as string,
			updateTarget = args["onupdatetarget"] as GameObject ?? target,
			completeTarget = args["oncompletetarget"] as GameObject ?? target,
		});
	}

	static float Num(Hashtable args, string key, float def)
	{
		object o = args[key];
		return o == null ? def : System.Convert.ToSingle(o, CultureInfo.InvariantCulture);
	}
}
