// Stand-in for UFPS's vp_Timer: In(delay, callback) calls back after delay seconds of scaled time
// (repeated when iterations are asked for). Each timer is a component on a hidden object of the
// scene, so timers end with the scene; Cancel stops one before it fires.
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();

	Callback callback;
	float dueTime;
	float interval;
	int iterations;
	bool cancelled;

	const string HolderName = "[vp_Timer]";

	/// <summary>Calls callback after delay seconds; iterations above 1 repeat it every interval (delay when negative), 0 repeats forever.</summary>
	public static vp_Timer In(float delay, Callback callback, int iterations = 1, float interval = -1f)
	{
		GameObject holder = GameObject.Find(HolderName);
		if (holder == null)
			holder = new GameObject(HolderName);
		vp_Timer timer = holder.AddComponent<vp_Timer>();
		timer.callback = callback;
		timer.dueTime = Time.time + delay;
		timer.iterations = iterations;
		timer.interval = interval < 0f ? delay : interval;
		return timer;
	}

	public bool Active { get { return !cancelled && this != null; } }

	public void Cancel()
	{
		if (cancelled)
			return;
		cancelled = true;
		Destroy(this);
	}

	void Update()
	{
		while (!cancelled && Time.time >= dueTime)
		{
			if (iterations != 1)
			{
				if (iterations > 1) iterations--;
				dueTime += Mathf.Max(interval, 0.0001f);
			}
			else
				Cancel();
			if (callback != null)
				callback();
		}
	}
}
