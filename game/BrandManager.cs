/*
 * Works out which host site and brand the game runs under, then loads that brand's logo and
 * settings from a per-brand properties folder. Awake chooses one of three paths. On the portal it
 * runs page JavaScript that calls back OnIFrameFramed and OnIFrameLoaded, with a one-second
 * fallback. On other known domains it matches the player URL directly, and in the editor it
 * simulates a portal load. Any path that ends with a domain other than Unknown starts
 * LoadBrandLogo, which also starts LoadBrandSettings. Results live in static fields and stay null
 * or Uninitialized until loading finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrandManager : MonoBehaviour
{
	public enum PlayerDomain : byte
	{
		NPlay,
		Kongregate,
		MiniJuegos,
		Unknown,
		Uninitialized
	}

	/// <summary>
	/// Stays Uninitialized until a detection path runs. ArenaManager reads it to decide whether a
	/// failed config fetch aborts arena loading.
	/// </summary>
	private static PlayerDomain playerDomain = PlayerDomain.Uninitialized;
	private List<string> knownDomains;
	private static bool isFramed;
	private static Texture2D brandLogo;
	private static BrandSettings brandSettings;
	/// <summary>
	/// Empty until detection; it forms part of GetBrandName and of the properties subfolder path.
	/// </summary>
	private static string brand = string.Empty;

	public BrandManager()
	{
		List<string> list = new List<string>();
		list.Add("portal.example");
		list.Add("localhost");
		list.Add("kongregate.com");
		list.Add("minijuegosgratis.com");
		knownDomains = list;
	}

	public static PlayerDomain GetPlayerDomain()
	{
		return playerDomain;
	}

	public static string GetBrandName()
	{
		return playerDomain.ToString() + " - " + brand;
	}

	public static bool IsLite()
	{
		// True for every brand except one, including the empty default before detection.
		return brand != "BeGone";
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		string domain = DomainHelper.GetDomain(Application.absoluteURL);
		// On the portal, the injected script first reports whether reading the top frame's
		// document throws, then sends the page URL. SendMessage targets a GameObject named
		// BrandManager, so this object must carry that name.
		if (domain == "portal.example" || domain == "113.10")
		{
			Application.ExternalEval("var unity = GetUnity();try{if( top.document.domain != self.document.domain );}catch(e){unity.SendMessage(\"BrandManager\", \"OnIFrameFramed\", \"1\");}unity.SendMessage(\"BrandManager\", \"OnIFrameLoaded\", document.URL);");
			// Runs alongside the script so a page that never answers still ends up with a domain
			// and brand after one second.
			StartCoroutine(CheckIFrameFailedToRespond());
		}
		else if (knownDomains.Contains(domain))
		{
			OnWebPlayerLoaded(domain);
		}
		else if (Application.isEditor)
		{
			OnIFrameLoaded("http://www.portal.example/BeGone/");
		}
	}

	private void OnWebPlayerLoaded(string domain)
	{
		List<string> list;
		// On localhost, only a URL whose MD5 is in the list gets a domain and brand, and the hash
		// is logged. Any other localhost URL ends as Unknown.
		if (domain == "localhost")
		{
			list = new List<string>();
			list.Add("77f041b8669ca5de8e1ac5890751cdd8");
			list.Add("266d980f7dd62a90fa369d37c0f7d310");
			list.Add("2d82956fbf009c83d8d50a84b1ec7d88");
			list.Add("41970856d060d470d15534beb9477a96");
			List<string> list2 = list;
			Debug.Log(Md5.Md5Sum(Application.absoluteURL));
			if (list2.Contains(Md5.Md5Sum(Application.absoluteURL)))
			{
				playerDomain = PlayerDomain.NPlay;
				brand = "Guerra";
			}
		}
		else if (domain == "kongregate.com")
		{
			playerDomain = PlayerDomain.Kongregate;
			string text = Application.absoluteURL.ToLower();
			// The query string is dropped and both sides are lower-cased, so matching ignores case
			// and parameters. An unlisted URL still sets the domain, with an empty brand.
			string[] array = text.Split("?"[0]);
			text = array[0];
			if (text == "http://chat.kongregate.com/gamez/0012/1096/live/BeGone.unity3d".ToLower())
			{
				brand = "Guerra";
			}
			else if (text == "http://chat.kongregate.com/gamez/0012/1096/preview/BeGone.unity3d".ToLower())
			{
				brand = "Guerra";
			}
			else if (text == "http://chat.kongregate.com/gamez/0015/4682/live/BeGone.unity3d".ToLower())
			{
				brand = "LastStand";
			}
			else if (text == "http://chat.kongregate.com/gamez/0015/4682/preview/BeGone.unity3d".ToLower())
			{
				brand = "LastStand";
			}
		}
		else if (domain == "minijuegosgratis.com")
		{
			playerDomain = PlayerDomain.MiniJuegos;
			// Here the query string is part of the comparison, so it selects the brand. An
			// unmatched URL keeps the domain with an empty brand.
			string text2 = Application.absoluteURL.ToLower();
			if (text2 == "http://www.minijuegosgratis.com/nplay/BeGone/BeGone.unity3d".ToLower())
			{
				brand = "Guerra";
			}
			else if (text2 == "http://www.minijuegosgratis.com/nplay/BeGone/BeGone.unity3d?b=Guerra".ToLower())
			{
				brand = "Guerra";
			}
			else if (text2 == "http://www.minijuegosgratis.com/nplay/BeGone/BeGone.unity3d?b=LastStand".ToLower())
			{
				brand = "LastStand";
			}
		}
		if (playerDomain == PlayerDomain.Uninitialized)
		{
			playerDomain = PlayerDomain.Unknown;
		}
		else
		{
			StartCoroutine(LoadBrandLogo());
		}
	}

	private void OnIFrameFramed(string a)
	{
		isFramed = true;
	}

	private void OnIFrameLoaded(string url)
	{
		// One trailing slash is removed before the domain and prefix checks.
		if (url.EndsWith("/"))
		{
			url = url.Substring(0, url.Length - 1);
		}
		string domain = DomainHelper.GetDomain(url);
		// Any page outside the portal gets the default domain and brand. On the portal, the
		// upper-cased URL prefix picks the branch.
		if (domain.ToLower() != "portal.example" && domain != "113.10")
		{
			playerDomain = PlayerDomain.NPlay;
			brand = "Guerra";
		}
		else if (url.ToUpper().StartsWith("HTTP://WWW.PORTAL.EXAMPLE/BEGONE/KONGREGATE/"))
		{
			playerDomain = PlayerDomain.Kongregate;
			// The brand is the first path segment after the prefix; a remainder of "Foo/play"
			// gives brand "Foo".
			string text = url.Remove(0, "HTTP://WWW.PORTAL.EXAMPLE/BEGONE/KONGREGATE/".Length);
			string[] array = text.Split("/"[0]);
			brand = array[0];
		}
		else if (url.ToUpper().StartsWith("HTTP://WWW.PORTAL.EXAMPLE/BEGONE/NPLAY/GUERRA") || url.ToUpper().StartsWith("HTTP://PORTAL.EXAMPLE/BEGONE/NPLAY/GUERRA"))
		{
			playerDomain = PlayerDomain.NPlay;
			brand = "Guerra";
		}
		else if (url.ToUpper().StartsWith("HTTP://WWW.PORTAL.EXAMPLE/BEGONE/NPLAY/LASTSTAND") || url.ToUpper().StartsWith("HTTP://PORTAL.EXAMPLE/BEGONE/NPLAY/LASTSTAND"))
		{
			playerDomain = PlayerDomain.NPlay;
			brand = "LastStand";
		}
		else if (isFramed)
		{
			playerDomain = PlayerDomain.NPlay;
			brand = "Guerra";
		}
		else
		{
			playerDomain = PlayerDomain.NPlay;
			brand = "BeGone";
		}
		if (playerDomain == PlayerDomain.Uninitialized)
		{
			playerDomain = PlayerDomain.Unknown;
		}
		else
		{
			StartCoroutine(LoadBrandLogo());
		}
		Debug.Log(string.Format("{0} {1}", playerDomain.ToString(), brand.ToString()));
	}

	private IEnumerator CheckIFrameFailedToRespond()
	{
		yield return new WaitForSeconds(1f);
		// Acts only if no callback has set the domain yet. A later OnIFrameLoaded can still
		// overwrite the result and start another logo load.
		if (playerDomain == PlayerDomain.Uninitialized)
		{
			playerDomain = PlayerDomain.NPlay;
			brand = "Guerra";
			StartCoroutine(LoadBrandLogo());
		}
	}

	private IEnumerator LoadBrandLogo()
	{
		// Settings load in parallel and are not awaited, so GetBrandSettings can still return null
		// after the logo arrives.
		StartCoroutine(LoadBrandSettings());
		WWW www = new WWW(GetBrandPropertiesLocation() + "BrandLogo.png");
		yield return www;
		if (www.error == null)
		{
			brandLogo = www.texture;
		}
		else
		{
			Debug.Log(www.error);
		}
		www.Dispose();
	}

	public static Texture2D GetBrandLogo()
	{
		return brandLogo;
	}

	private static string GetBrandPropertiesSubFolder()
	{
		// For domain NPlay and brand "X" this gives "NPlay/X/"; with an empty brand it gives
		// "NPlay//".
		return playerDomain.ToString() + "/" + brand + "/";
	}

	private string GetBrandPropertiesLocation()
	{
		string text = string.Empty;
		if (Application.isEditor)
		{
			text = "file://" + Application.dataPath + "/../Dist/staging/Properties/";
		}
		else
		{
			text = Application.dataPath + "/Properties/";
		}
		return text + GetBrandPropertiesSubFolder();
	}

	public static BrandSettings GetBrandSettings()
	{
		return brandSettings;
	}

	private IEnumerator LoadBrandSettings()
	{
		WWW www = new WWW(GetBrandPropertiesLocation() + "Settings.json");
		yield return www;
		// On failure brandSettings stays null, and ArenaManager reads brandId from it while
		// filtering arenas.
		if (www.error == null)
		{
			brandSettings = new BrandSettings(new JSONObject(www.text));
		}
		else
		{
			Debug.LogError("Could not load BrandSettings: " + www.error);
		}
		www.Dispose();
	}
}
