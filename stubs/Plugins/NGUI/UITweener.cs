// Stand-in for NGUI's UITweener: the base of the Tween* components. The tween runs in Update over
// real time (scaled time when ignoreTimeScale is off) from factor 0 to 1 (or back when played in
// reverse), eased by method, once, looped or ping-ponged by style. When a "once" tween reaches an
// end it sends callWhenFinished to eventReceiver and turns itself off, unless that call started it
// again.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	/// <summary>As NGUI: on by default, so tweens run while the game is paused (Time.timeScale 0).</summary>
	public bool ignoreTimeScale = true;

	float factorValue;
	float direction = 1f;
	bool started;
	float startTime;

	/// <summary>Where the tween is, from 0 (from) to 1 (to).</summary>
	public float factor { get { return factorValue; } }

	void Update()
	{
		float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!started)
		{
			started = true;
			startTime = now + delay;
		}
		if (now < startTime)
			return;

		factorValue += (duration > 0f ? (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / duration : 1f) * direction;

		if (style == Style.Loop)
		{
			if (factorValue > 1f)
				factorValue -= Mathf.Floor(factorValue);
		}
		else if (style == Style.PingPong)
		{
			if (factorValue > 1f)
			{
				factorValue = 1f - (factorValue - Mathf.Floor(factorValue));
				direction = -direction;
			}
			else if (factorValue < 0f)
			{
				factorValue = -factorValue;
				factorValue -= Mathf.Floor(factorValue);
				direction = -direction;
			}
		}

		if (style == Style.Once && (factorValue > 1f || factorValue < 0f))
		{
			factorValue = Mathf.Clamp01(factorValue);
			Sample(factorValue, true);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			// The callback may have played the tween again; it stays on in that case.
			if ((factorValue == 1f && direction > 0f) || (factorValue == 0f && direction < 0f))
				enabled = false;
		}
		else
			Sample(factorValue, false);
	}

	/// <summary>Plays forward (true) or in reverse (false) from where the tween is now.</summary>
	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Reverses the direction and plays.</summary>
	public void Toggle()
	{
		direction = -direction;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction and waits for the delay again.</summary>
	public void Reset()
	{
		started = false;
		factorValue = direction < 0f ? 1f : 0f;
		Sample(factorValue, false);
	}

	/// <summary>Applies the eased value at the given factor.</summary>
	public void Sample(float f, bool isFinished)
	{
		float v = Mathf.Clamp01(f);
		switch (method)
		{
			case Method.EaseIn: v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v)); break;
			case Method.EaseOut: v = Mathf.Sin(0.5f * Mathf.PI * v); break;
			case Method.EaseInOut: v = v - Mathf.Sin(v * 2f * Mathf.PI) / (2f * Mathf.PI); break;
		}
		OnUpdate(v, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
