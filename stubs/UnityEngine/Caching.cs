// Stand-in for Unity's Caching: the web player's download cache; authorisation always granted, nothing is cached.
namespace UnityEngine
{
	public static class Caching
	{
		public static bool Authorize(string name, string domain, long size, int expiration, string signature) { return true; }
		public static bool CleanCache() { return true; }
	}
}
