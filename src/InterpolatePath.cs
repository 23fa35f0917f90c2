using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A mob path through the points placed in the scene (pathToInterpolate, in walking order). It
/// can add smooth Catmull-Rom nodes between the points; AIMotor walks the nodes one by one.
/// </summary>
public class InterpolatePath : MonoBehaviour
{
	public Transform[] pathToInterpolate;
	/// <summary>
	/// Extra nodes inserted between two points; 0 walks the points as they are.
	/// </summary>
	public int nodesBetweenPoints = 0;

	/// <summary>
	/// Number of nodes getModulePath yields.
	/// </summary>
	public int getNodeCount()
	{
		int points = pathToInterpolate.Length;
		if (points < 2)
			return points;
		return points + (points - 1) * nodesBetweenPoints;
	}

	/// <summary>
	/// Every node of the path, from the first point to the last.
	/// </summary>
	public IEnumerable<Vector3> getModulePath()
	{
		int points = pathToInterpolate.Length;
		for (int i = 0; i < points; i++)
		{
			yield return pathToInterpolate[i].position;
			if (i + 1 >= points)
				break;
			Vector3 p0 = pathToInterpolate[Mathf.Max(i - 1, 0)].position;
			Vector3 p1 = pathToInterpolate[i].position;
			Vector3 p2 = pathToInterpolate[i + 1].position;
			Vector3 p3 = pathToInterpolate[Mathf.Min(i + 2, points - 1)].position;
			for (int j = 1; j <= nodesBetweenPoints; j++)
			{
				yield return catmullRom(p0, p1, p2, p3, (float)j / (nodesBetweenPoints + 1));
			}
		}
	}

	private static Vector3 catmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
