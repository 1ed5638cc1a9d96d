// Stand-in for Unity's MonoBehaviour: the script base, with coroutines and InvokeRepeating.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.CallNamed(this, methodName, value) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation(this, methodName, time, repeatRate)); }

	}
}
