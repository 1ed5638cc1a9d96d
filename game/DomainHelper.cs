/*
 * Reduces a URL to the last two labels of its host, with file URLs reported as localhost and
 * non-HTTP schemes as unknown; MakeUrlUnique uses that result to decide whether to append the game
 * version.
 */
using System;
using UnityEngine;

public class DomainHelper : UnityEngine.MonoBehaviour
{
	public DomainHelper () : base()
	{
	}

	public static string GetDomain(string url)
	{
		if (url.StartsWith("file://"))
			return "localhost";
		else if (!url.StartsWith("http://") && !url.StartsWith("https://"))
			return "unknown";

		// Lowercasing happens after the scheme checks, so those checks match only lowercase
		// schemes.
		url = url.ToLower();

		if (url.StartsWith("http://"))
		{
			url = url.Remove(0, 7);
		}
		else if (url.StartsWith("https://"))
		{
			url = url.Remove(0, 8);
		}

		// The path is cut first, then the port, leaving only the host.
		int removeIndex = url.IndexOf("/");
		if (removeIndex != -1)
		{
			url = url.Remove(removeIndex, url.Length - removeIndex);
		}

		removeIndex = url.IndexOf(":");
		if (removeIndex != -1)
		{
			url = url.Remove(removeIndex, url.Length - removeIndex);
		}

		// For example "a.b.c" becomes "b.c", and a host with one dot or none is returned
		// unchanged.
		removeIndex = url.IndexOf(".");
		// Drops the leading label while at least two dots remain.
		while (removeIndex != -1)
		{
			string next = url.Remove(0, removeIndex + 1);
			removeIndex = next.IndexOf(".");
			if (removeIndex != -1)
			{
				url = next;
			}
		}

		return url;
	}

	public static void GetDomainTest()
	{
	}

	public static void AssertEqual(string actual, string expected)
	{
		if (actual == expected)
			Debug.Log(string.Format("PASSED: {0} == {1}", actual, expected));
		else
			Debug.LogError(string.Format("FAILED: {0} != {1}", actual, expected));
	}

	public static string MakeUrlUnique(string url)
	{
		if (Application.isEditor || GetDomain(Application.absoluteURL) == "localhost")
		{
			return url;
		}

		// Appending the version changes the URL each release, so copies cached under older
		// versions are not reused.
		return url + "?" + Globals.gameStartedAt;
	}
}
