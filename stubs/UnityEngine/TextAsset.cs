// Stand-in for Unity's TextAsset: a text file of the project (its text is settable here so that the host and tests can load data files).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; set; }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text ?? ""); } }
	}
}
