/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class CountGUI : MonoBehaviour
{

	private void Start()
	{
	}
	
	private void Update()
	{
	}
}
