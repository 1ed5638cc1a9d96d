// Stand-in for Unity's AssetBundle: a downloaded bundle file; its contents (art, levels) are not here.
namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects) { Engine.DestroyNow(this); }
	}
}
