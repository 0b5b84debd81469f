// Stand-in for the iTween library (pixelplacement): Hash and ValueTo, a value tween driven by a component on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	float elapsed;
	bool started;
	bool done;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
	}

	public virtual void Update()
	{
		if (done || args == null)
			return;
		elapsed += Time.deltaTime;
		if (!started) {
			float delay = Number("delay", 0);
			if (elapsed < delay)
				return;
			started = true;
			elapsed -= delay;
			Call("onstart", null);
		}
		float time = Number("time", 1);
		float from = Number("from", 0);
		float to = Number("to", 0);
		if (elapsed < time) {
			Call("onupdate", Ease(from, to, elapsed / time));
			return;
		}
		done = true;
		Call("onupdate", to);
		Call("oncomplete", null);
		Destroy(this);
	}

	float Number(string key, float otherwise)
	{
		object value = args[key];
		return value == null ? otherwise : Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	void Call(string key, object value)
	{
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method))
			return;
		if (value == null)
			gameObject.SendMessage(method);
		else
			gameObject.SendMessage(method, value);
	}

	float Ease(float from, float to, float t)
	{
		float change = to - from;
		switch (args["easetype"] as string) {
			case "easeOutQuad":
				return from + change * t * (2 - t);
			case "easeOutElastic":
				if (t <= 0)
					return from;
				float period = 0.3f;
				return from + change * (MathF.Pow(2, -10 * t) * MathF.Sin((t - period / 4) * 2 * MathF.PI / period) + 1);
			// An easetype not matched here falls back to linear. iTween's own default curve is
			// easeOutExpo, and iTween offers many more curves than these two.
			default:
				return from + change * t;
		}
	}
}
