// Stand-in for Unity's yield instructions: YieldInstruction, WaitForSeconds, WaitForFixedUpdate, Coroutine.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal int readyFrame;
		internal float readyTime;
		internal bool waitFixed;
		internal Coroutine waiter;

		internal Coroutine() { }
	}
}
