/*
 * Runs the startup download sequence once and keeps downloaded asset bundles in a static
 * name-to-container table that other code can poll. Start authorizes with one cache key and then
 * switches Globals.cacheKey to the other. It then initializes the arena manager and downloads
 * bundles in a fixed order, loading the arena scene additively once its bundle is in.
 * DownloadBundle registers a container before its request starts, so the static queries can report
 * progress mid-download. The surviving singleton unloads the bundles when it is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetCache : MonoBehaviour
{
	/// <summary>
	/// Only the first AssetCache to start takes this slot and persists across scene loads;
	/// DownloadBundle reads the download location through it.
	/// </summary>
	private static AssetCache instance = null;
    public UseCache useCache;
    public ArenaManager arenaManager;

    public string cacheKeyA;
    public string cacheKeyB;

    static Dictionary<string, AssetBundleContainer> stringToAssetBundleContainer = new Dictionary<string, AssetBundleContainer>();

    /// <summary>
    /// Per-bundle state: req is set while downloading and cleared afterwards, and loaded becomes
    /// true only on success.
    /// </summary>
    class AssetBundleContainer
    {
		public AssetBundle assetBundle;
		public bool loaded;
		public WWW req;
	};

	IEnumerator Start ()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);

			// Authorize runs while cacheKeyB is current; the key is switched to cacheKeyA before
			// any bundle download starts.
			Globals.cacheKey = cacheKeyB;
			useCache.Authorize();

			Globals.cacheKey = cacheKeyA;

			yield return StartCoroutine(arenaManager.Initialize());
			yield return StartCoroutine(DownloadBundle("MainMenu_NGUI", 26));

			// This is not awaited: the arena download runs alongside, and the loop below polls
			// every 0.1 s until ArenaManager reports initialized before the remaining bundles
			// load.
			StartCoroutine(arenaManager.Download());

			while(ArenaManager.initialized == false)
	        	yield return new WaitForSeconds(0.1f);

			yield return StartCoroutine(DownloadBundle("Players", 46));
			yield return StartCoroutine(DownloadBundle("Weapons", 46));
			yield return StartCoroutine(DownloadBundle("InitializeArena", 107));

			/* For the next scene, we'll want to load it additively such that the stuff 
			 * stays in memory.
			 */
			Application.LoadLevelAdditive("InitializeArena");
		}
	}

	void ClearOldCache()
	{
		//If we're changing major version numbers, clear the cache
		string lastVersion = PlayerPrefs.GetString("LastVersion");

		// Only the first three characters are compared, e.g. "1.2.5" against "1.3.0" gives "1.2"
		// vs "1.3" and cleans the cache; a value shorter than three characters also cleans it.
		if (lastVersion.Length < 3 || Globals.gameStartedAt.Length < 3 || lastVersion.Substring(0, 3) != Globals.gameStartedAt.Substring(0, 3))
		{
			Caching.CleanCache();
		}

		PlayerPrefs.SetString("LastVersion", Globals.gameStartedAt);
	}

    void OnDestroy()
    {
        // Only the singleton unloads, because the bundle table is static and shared.
        if (instance != this)
            return;

		UnloadBundles();
    }

	public static bool CanStreamedLevelBeLoaded(string levelName)
    {
        if (!stringToAssetBundleContainer.ContainsKey(levelName))
            return false;

        AssetBundleContainer assetBundleContainer = stringToAssetBundleContainer[levelName];
        return assetBundleContainer.loaded;
    }

    public static float GetStreamProgressForLevel(string levelName)
    {
        float progress = 0;

        if (stringToAssetBundleContainer.ContainsKey(levelName))
        {
            AssetBundleContainer assetBundleContainer = stringToAssetBundleContainer[levelName];
            // Returns 1 once loaded and the request's own fraction while downloading. It returns 0
            // for unknown names or failed downloads, since their req has been cleared.
            if (assetBundleContainer.loaded)
                progress = 1;
            else if (assetBundleContainer.req != null)
                progress = assetBundleContainer.req.progress;
        }

        return progress;
    }

    string GetAssetDownloadLocation()
    {
		if(Application.isEditor)
			return "file://" + Application.dataPath + "/../Dist/staging/Common/";
		return Application.dataPath + "/Common/";
    }

    public static string loggingKey;

    static IEnumerator DownloadBundle(string levelName, int revision)
    {
        string url = instance.GetAssetDownloadLocation() + levelName + ".asset";

        // Outside the editor and off localhost, the revision is appended as a query string, e.g.
        // Players.asset?v=46; the same revision is the cache version passed below.
        if (!Application.isEditor && DomainHelper.GetDomain(Application.absoluteURL) != "localhost")
        {
            url += "?v=" + revision;
        }

        AssetBundleContainer assetBundleContainer = new AssetBundleContainer();
        // Add throws if the name is already registered, so each bundle name can be downloaded once
        // until UnloadBundles clears the table.
        stringToAssetBundleContainer.Add(levelName, assetBundleContainer);
        assetBundleContainer.req = WWW.LoadFromCacheOrDownload(url, revision);
        
        yield return assetBundleContainer.req;

        if (assetBundleContainer.req.error == null)
        {
            assetBundleContainer.assetBundle = assetBundleContainer.req.assetBundle;
            assetBundleContainer.loaded = true;
            assetBundleContainer.req.Dispose();
            assetBundleContainer.req = null;
        }
        else
        {
            // On failure the container stays registered with loaded false, so
            // CanStreamedLevelBeLoaded keeps returning false for that name.
            Debug.LogError("AssetCache Error: " + assetBundleContainer.req.error);
            assetBundleContainer.req.Dispose();
            assetBundleContainer.req = null;
        }
    }

    void UnloadBundles()
    {
        foreach(KeyValuePair<string, AssetBundleContainer> keyValuePair in stringToAssetBundleContainer)
        {
            AssetBundleContainer assetBundleContainer = keyValuePair.Value;
            // Unload(true) also destroys objects already loaded from the bundle.
            if (assetBundleContainer.assetBundle != null)
                assetBundleContainer.assetBundle.Unload(true);
        }

        stringToAssetBundleContainer.Clear();
    }
}
