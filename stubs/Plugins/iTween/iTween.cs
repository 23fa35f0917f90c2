// Stand-in for iTween: MoveTo, ColorTo and ValueTo with Hashtable arguments. Each call adds an iTween
// component to the target that moves, colours or computes a value over scaled time (after "delay",
// for "time" seconds, eased by "easetype", repeated by "looptype"), sends "onupdate" each frame and
// "oncomplete" (with "oncompleteparams") at the end, to their targets or to the tweened object.
// Argument names are read without regard to case.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch
	}
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Color, Value }

	Kind kind;
	Hashtable args;
	float time = 1f, delay, elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	bool launched, reverse, stopped;
	bool isLocal, includeChildren = true;
	object fromValue, toValue;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.Color, args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null)
			return;
		Hashtable clean = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args)
			clean[e.Key.ToString()] = e.Value;
		// A new tween of the same kind replaces the running one (value tweens only when they report
		// to the same method).
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind && (kind != Kind.Value || Equals(old.args["onupdate"], clean["onupdate"])))
				old.Stop();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = clean;
		if (clean.Contains("time")) tween.time = Convert.ToSingle(clean["time"]);
		if (clean.Contains("delay")) tween.delay = Convert.ToSingle(clean["delay"]);
		if (clean.Contains("easetype")) tween.easeType = clean["easetype"] is string s ? (EaseType)Enum.Parse(typeof(EaseType), s, true) : (EaseType)clean["easetype"];
		if (clean.Contains("looptype")) tween.loopType = clean["looptype"] is string l ? (LoopType)Enum.Parse(typeof(LoopType), l, true) : (LoopType)clean["looptype"];
		if (clean.Contains("islocal")) tween.isLocal = (bool)clean["islocal"];
		if (clean.Contains("includechildren")) tween.includeChildren = (bool)clean["includechildren"];
	}

	void Stop()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped || args == null)
			return;
		// Only scaled time drives the tween here: the "ignoretimescale", "speed" and "onstart"
		// arguments that iTween accepts are not read.
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!launched)
		{
			launched = true;
			TakeEnds();
		}
		float p = time > 0f ? (elapsed - delay) / time : 1f;
		bool cycleDone = p >= 1f;
		p = Mathf.Clamp01(p);
		Apply(Ease(reverse ? 1f - p : p));
		if (!cycleDone)
			return;
		if (loopType == LoopType.none)
		{
			stopped = true;
			Send("oncomplete", "oncompletetarget", args.Contains("oncompleteparams") ? args["oncompleteparams"] : null, args.Contains("oncompleteparams"));
			Destroy(this);
			return;
		}
		elapsed = delay;
		if (loopType == LoopType.pingPong)
			reverse = !reverse;
	}

	// The start and end values are taken when the tween starts moving, after its delay.
	void TakeEnds()
	{
		switch (kind)
		{
			case Kind.Move:
				fromValue = isLocal ? transform.localPosition : transform.position;
				object pos = args["position"];
				if (pos is Transform t) toValue = t.position;
				else if (pos is Vector3 v) toValue = v;
				else
				{
					Vector3 p = (Vector3)fromValue;
					if (args.Contains("x")) p.x = Convert.ToSingle(args["x"]);
					if (args.Contains("y")) p.y = Convert.ToSingle(args["y"]);
					if (args.Contains("z")) p.z = Convert.ToSingle(args["z"]);
					toValue = p;
				}
				break;
			case Kind.Color:
				fromValue = CurrentColor();
				// Only a "color" argument sets the end colour here; iTween also accepts separate
				// "r", "g", "b" and "a" values.
				toValue = args.Contains("color") ? (Color)args["color"] : (Color)fromValue;
				break;
			case Kind.Value:
				fromValue = args["from"];
				toValue = args["to"];
				break;
		}
	}

	void Apply(float e)
	{
		switch (kind)
		{
			case Kind.Move:
				Vector3 a = (Vector3)fromValue, b = (Vector3)toValue;
				Vector3 p = a + (b - a) * e;
				if (isLocal) transform.localPosition = p; else transform.position = p;
				Send("onupdate", "onupdatetarget", args["onupdateparams"], args.Contains("onupdateparams"));
				break;
			case Kind.Color:
				SetColor(Lerp((Color)fromValue, (Color)toValue, e));
				Send("onupdate", "onupdatetarget", args["onupdateparams"], args.Contains("onupdateparams"));
				break;
			case Kind.Value:
				Send("onupdate", "onupdatetarget", LerpValue(fromValue, toValue, e), true);
				break;
		}
	}

	void Send(string methodKey, string targetKey, object value, bool hasValue)
	{
		string method = args[methodKey] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject receiver = args[targetKey] as GameObject;
		if (receiver == null)
			receiver = gameObject;
		if (hasValue)
			receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		else
			receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only a renderer and a GUITexture give and take the colour here, while iTween also tweens a
	/// GUIText's colour.
	/// </summary>
	Color CurrentColor()
	{
		if (renderer != null) return renderer.material.color;
		if (guiTexture != null) return guiTexture.color;
		return Color.white;
	}

	void SetColor(Color c)
	{
		if (renderer != null) renderer.material.color = c;
		if (guiTexture != null) guiTexture.color = c;
		if (includeChildren)
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
				if (r.gameObject != gameObject)
					r.material.color = c;
	}

	static Color Lerp(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}

	static object LerpValue(object from, object to, float t)
	{
		if (from is Vector3 v3) { Vector3 e = (Vector3)to; return v3 + (e - v3) * t; }
		if (from is Vector2 v2) { Vector2 e = (Vector2)to; return v2 + (e - v2) * t; }
		if (from is Color c) return Lerp(c, (Color)to, t);
		if (from is Rect r)
		{
			Rect e = (Rect)to;
			return new Rect(r.x + (e.x - r.x) * t, r.y + (e.y - r.y) * t, r.width + (e.width - r.width) * t, r.height + (e.height - r.height) * t);
		}
		float f = Convert.ToSingle(from);
		return f + (Convert.ToSingle(to) - f) * t;
	}

	// Eases 0..1 progress; the In/Out/InOut forms are built from one "in" curve per family.
	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.linear: return t;
			case EaseType.spring: return 1f - Mathf.Pow(1f - t, 2f) * Mathf.Cos(t * Mathf.PI * 4.5f);
			case EaseType.punch: return Mathf.Sin(t * Mathf.PI * 3f) * (1f - t);
		}
		string name = easeType.ToString();
		string family = name.Replace("easeInOut", "").Replace("easeIn", "").Replace("easeOut", "");
		Func<float, float> curve = In(family);
		if (name.StartsWith("easeInOut")) return t < 0.5f ? curve(t * 2f) * 0.5f : 1f - curve(2f - t * 2f) * 0.5f;
		if (name.StartsWith("easeOut")) return 1f - curve(1f - t);
		return curve(t);
	}

	static Func<float, float> In(string family)
	{
		switch (family)
		{
			case "Quad": return t => t * t;
			case "Cubic": return t => t * t * t;
			case "Quart": return t => t * t * t * t;
			case "Quint": return t => t * t * t * t * t;
			case "Sine": return t => 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case "Expo": return t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case "Circ": return t => 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
			case "Back": return t => t * t * (2.70158f * t - 1.70158f);
			case "Bounce": return t => 1f - Bounce(1f - t);
			case "Elastic": return t => t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
		}
		return t => t;
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
