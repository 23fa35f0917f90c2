// Stand-in for NGUI's tween components: TweenScale, TweenPosition and TweenRotation move the
// transform (local values), TweenColor and TweenAlpha change the widget (or renderer) colour.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f, bool isFinished)
	{
		transform.localScale = from * (1f - f) + to * f;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f, bool isFinished)
	{
		transform.localPosition = from * (1f - f) + to * f;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f, bool isFinished)
	{
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), f);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float f, bool isFinished)
	{
		Color c = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = c;
		else if (renderer != null)
			renderer.material.color = c;
	}
}

/// <summary>Fades the widget on its object, or every widget below it when the object has none (a panel).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f, bool isFinished)
	{
		float a = from + (to - from) * f;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.alpha = a;
		else
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
				w.alpha = a;
	}
}
