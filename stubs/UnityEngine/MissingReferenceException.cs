// Stand-in for Unity's MissingReferenceException: thrown when a script reaches through a destroyed object.
using System;

namespace UnityEngine
{
	public class MissingReferenceException : SystemException
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
