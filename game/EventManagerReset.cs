/*
 * Resets the shared event managers through EventManagerFactory.Reset in Awake, which Unity calls
 * when this object loads and before Start runs on it.
 */
using UnityEngine;

public class EventManagerReset : MonoBehaviour
{
	private void Awake()
	{
		EventManagerFactory.Reset();
	}
}
