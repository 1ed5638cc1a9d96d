// Stand-in for Unity's TextAsset: a text file of the project (its text is settable here so that the host and tests can load data files).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; set; }
	}
}
