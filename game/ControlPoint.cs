/*
 * Holds a control point behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ControlPoint : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
