/*
 * Loads the arena list from a JSON config file and filters it by domain, brand and editor flag. It
 * then fetches each arena's thumbnail and asset bundle and exposes the results through static
 * lookups. Initialize must run first so that arenaModels is filled. Download then starts every
 * thumbnail fetch at once, waits for all of them and for CreateRooms.isRefreshing to clear, and
 * loads the bundles one after another. The static helpers read through the instance set in Start.
 * Loading progress for an arena blends its own bundle download with three shared levels tracked by
 * AssetCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaManager : MonoBehaviour
{
	/// <summary>
	/// Set by DownloadThumbnails once every thumbnail coroutine has returned, whether each fetch
	/// succeeded or failed; Download waits on it.
	/// </summary>
	public static bool thumbnailsDownloaded;
	/// <summary>
	/// Becomes true as soon as CheckForArenas ends, including when it stops early after a failed
	/// config fetch.
	/// </summary>
	public static bool initialized = false;
	/// <summary>
	/// Assigned in Start; the static lookups dereference it, so calling them before Start has run
	/// throws a NullReferenceException.
	/// </summary>
	private static ArenaManager instance;
	public List<ArenaModel> arenaModels = new List<ArenaModel>();
	/// <summary>
	/// Number of thumbnail coroutines started but not yet finished; DownloadThumbnails polls until
	/// it returns to zero.
	/// </summary>
	private int pendingThumbnails;

	private void Start()
	{
		instance = this;
	}

	public IEnumerator Initialize()
	{
		yield return StartCoroutine(CheckForArenas());
		initialized = true;
	}

	public IEnumerator Download()
	{
		yield return StartCoroutine(DownloadThumbnails());
		// Polls every 0.1 s. thumbnailsDownloaded is normally already true after the previous
		// yield, so this mostly waits for room refreshing to end before bundle downloads begin.
		while (!thumbnailsDownloaded || CreateRooms.isRefreshing)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return StartCoroutine(DownloadArenas());
	}

	public static List<ArenaModel> GetArenas()
	{
		return instance.arenaModels;
	}

	public static ArenaModel GetArenaByName(string internalName)
	{
		// Linear search with an exact, case-sensitive comparison; the first match wins and null
		// means no arena has that internal name.
		foreach (ArenaModel arenaModel in instance.arenaModels)
		{
			if (arenaModel.internalName == internalName)
			{
				return arenaModel;
			}
		}
		return null;
	}

	public static bool CanStreamedLevelBeLoaded(ArenaModel arena)
	{
		return arena != null && arena.isLoaded;
	}

	public static float GetStreamProgressForArena(ArenaModel a)
	{
		if (a == null)
		{
			return 0f;
		}
		float arenaProgress = 0f;
		float playersProgress = AssetCache.GetStreamProgressForLevel("Players");
		float weaponsProgress = AssetCache.GetStreamProgressForLevel("Weapons");
		float initializeArenaProgress = AssetCache.GetStreamProgressForLevel("InitializeArena");
		// Shared progress weights the three common levels 50/35/15 and is capped at 1. For
		// example, players 1.0, weapons 0.5 and InitializeArena 0 give 0.5 + 0.175 + 0 = 0.675.
		float sharedProgress = Mathf.Min(1f, playersProgress * 0.5f + weaponsProgress * 0.35f + initializeArenaProgress * 0.15f);
		if (a != null)
		{
			// A loaded arena counts as complete. If it is neither loaded nor downloading (not
			// started yet, or failed, since DownloadArena clears arenaDownload), its share stays
			// 0.
			if (a.isLoaded)
			{
				arenaProgress = 1f;
			}
			else if (a.arenaDownload != null)
			{
				arenaProgress = a.arenaDownload.progress;
			}
		}
		// The arena's own download counts for 75% and the shared levels for 25%. Continuing the
		// example with the arena at 0.4: 0.3 + 0.16875 = 0.46875.
		return arenaProgress * 0.75f + sharedProgress * 0.25f;
	}

	private IEnumerator CheckForArenas()
	{
		string url = GetArenaConfigLocation();
		WWW www = new WWW(url);
		yield return www;
		// A failed fetch is logged. On the NPlay domain the method stops with no arenas. On any
		// other domain it carries on with an empty array, which also adds nothing.
		if (www.error != null)
		{
			Debug.LogError(url);
			Debug.LogError(www.error);
			BrandManager.PlayerDomain playerDomain = BrandManager.GetPlayerDomain();
			if (playerDomain == BrandManager.PlayerDomain.NPlay)
			{
				www.Dispose();
				yield break;
			}
		}
		BrandSettings brandSettings = BrandManager.GetBrandSettings();
		string domain = DomainHelper.GetDomain(Application.absoluteURL);
		// The editor and localhost are mapped to the fixed portal domain, so the domain filter
		// below behaves as it would on the live site.
		if (Application.isEditor || domain == "localhost")
		{
			domain = "portal.example";
		}
		JSONObject arenasJson;
		if (www.error != null)
		{
			arenasJson = new JSONObject(JSONObject.Type.ARRAY);
		}
		else
		{
			arenasJson = new JSONObject(www.text);
		}
		www.Dispose();
		foreach (JSONObject arenaJson in arenasJson)
		{
			ArenaModel arena = new ArenaModel(arenaJson);
			// A non-null domains list keeps the arena only if it contains "all" or the current
			// domain; a missing or null field keeps it.
			if (arenaJson.HasField("domains"))
			{
				JSONObject domainsJson = arenaJson.GetField("domains");
				if (domainsJson.type != JSONObject.Type.NULL)
				{
					if (!domainsJson.list.Contains(new JSONObject("all")))
					{
						if (!domainsJson.list.Contains(new JSONObject(domain)))
						{
							continue;
						}
					}
				}
			}
			// A non-null brands list must contain the current brand id taken from BrandManager's
			// loaded settings, or the arena is skipped.
			if (arenaJson.HasField("brands"))
			{
				JSONObject brandsJson = arenaJson.GetField("brands");
				if (brandsJson.type != JSONObject.Type.NULL)
				{
					if (!brandsJson.list.Contains(new JSONObject(brandSettings.brandId)))
					{
						continue;
					}
				}
			}
			// This flag filters only when running in the editor and its value is true.
			if (arenaJson.HasField("hideFromEditor"))
			{
				JSONObject hideFromEditorJson = arenaJson.GetField("hideFromEditor");
				if (hideFromEditorJson.type != JSONObject.Type.NULL)
				{
					if (Application.isEditor)
					{
						if (hideFromEditorJson.b)
						{
							continue;
						}
					}
				}
			}
			// Each call passes the model's current value as the fallback for a missing key.
			arenaJson.GetField(out arena.assetName, "assetName", arena.assetName);
			arenaJson.GetField(out arena.levelName, "levelName", arena.levelName);
			arenaJson.GetField(out arena.internalName, "internalName", arena.internalName);
			arenaJson.GetField(out arena.changelist, "changelist", arena.changelist);
			if (arenaJson.HasField("thumb"))
			{
				JSONObject thumbJson = arenaJson.GetField("thumb");
				if (thumbJson.type != JSONObject.Type.NULL)
				{
					// Allocated with two slots and filled in order from the JSON array's numbers.
					arena.thumb = new int[2];
					for (int i = 0; i < thumbJson.list.Count; i++)
					{
						arena.thumb[i] = (int)thumbJson.list[i].n;
					}
				}
			}
			// Unlike the neighbouring fields, description is read without a fallback value.
			arenaJson.GetField(out arena.description, "description");
			arenaJson.GetField(out arena.supportsBots, "supports_bots", arena.supportsBots);
			if (arenaJson.HasField("host_conditions"))
			{
				JSONObject hostConditionsJson = arenaJson.GetField("host_conditions");
				if (hostConditionsJson.type != JSONObject.Type.NULL)
				{
					if (hostConditionsJson.HasField("min_level"))
					{
						hostConditionsJson.GetField(out arena.minLevel, "min_level", arena.minLevel);
					}
					if (hostConditionsJson.HasField("max_level"))
					{
						hostConditionsJson.GetField(out arena.maxLevel, "max_level", arena.maxLevel);
					}
					if (hostConditionsJson.HasField("platforms"))
					{
						JSONObject platformsJson = hostConditionsJson.GetField("platforms");
						// Resetting to default clears every flag, so only the listed platforms end
						// up true. Names match case-insensitively and unrecognised ones are
						// ignored.
						arena.platforms = default(ArenaModel.PlatformCondition);

						foreach (JSONObject platformJson in platformsJson.list)
						{
							string platform = platformJson.str;
							if (platform != null)
							{
								switch (platform.ToLower())
								{
								case "osx":
									arena.platforms.osx = true;
									break;
								case "windows":
									arena.platforms.windows = true;
									break;
								case "linux":
									arena.platforms.linux = true;
									break;
								case "android":
									arena.platforms.android = true;
									break;
								case "ios":
									arena.platforms.ios = true;
									break;
								}
							}
						}
					}
				}
			}
			if (arenaJson.HasField("custom_cycles"))
			{
				JSONObject customCyclesJson = arenaJson.GetField("custom_cycles");
				if (customCyclesJson.type != JSONObject.Type.NULL)
				{
					// Sized from the JSON count. If no cycles result, the list is set back to null
					// below, so consumers see null for both a missing and an empty list.
					arena.customCycles = new List<ArenaModel.Cycle>(customCyclesJson.list.Count);

					foreach (JSONObject cycleJson in customCyclesJson.list)
					{
						ArenaModel.Cycle cycle = new ArenaModel.Cycle();
						cycleJson.GetField(out cycle.name, "name", cycle.name);
						if (cycleJson.HasField("items"))
						{
							JSONObject itemsJson = cycleJson.GetField("items");
							foreach (JSONObject itemJson in itemsJson.list)
							{
								// Starts from default, so any host condition absent from the JSON
								// keeps the struct's default value; id and schedule are read
								// without a fallback.
								ArenaModel.Cycle.Item item = default(ArenaModel.Cycle.Item);
								itemJson.GetField(out item.id, "id");
								itemJson.GetField(out item.schedule, "schedule");

								if (itemJson.HasField("host_conditions"))
								{
									JSONObject hostConditionsJson = itemJson.GetField("host_conditions");
									if (hostConditionsJson.type != JSONObject.Type.NULL)
									{
										if (hostConditionsJson.HasField("min_level"))
										{
											hostConditionsJson.GetField(out item.minLevel, "min_level", item.minLevel);
										}
										if (hostConditionsJson.HasField("max_level"))
										{
											hostConditionsJson.GetField(out item.maxLevel, "max_level", item.maxLevel);
										}
										if (hostConditionsJson.HasField("platforms"))
										{
											JSONObject itemPlatformsJson = hostConditionsJson.GetField("platforms");
											// Same reset-then-set rule as the arena-level
											// platforms.
											item.platforms = default(ArenaModel.PlatformCondition);
											foreach (JSONObject platformJson in itemPlatformsJson.list)
											{
												string platform = platformJson.str;
												if (platform != null)
												{
													switch (platform.ToLower())
													{
													case "osx":
														item.platforms.osx = true;
														break;
													case "windows":
														item.platforms.windows = true;
														break;
													case "linux":
														item.platforms.linux = true;
														break;
													case "android":
														item.platforms.android = true;
														break;
													case "ios":
														item.platforms.ios = true;
														break;
													}
												}
											}
										}
									}
								}

								cycle.items.Add(item);
							}
						}
						arena.customCycles.Add(cycle);
					}
					if (arena.customCycles.Count <= 0)
					{
						arena.customCycles = null;
					}
				}
			}
			// Only arenas that passed every filter are added, in the order they appear in the
			// file.
			arenaModels.Add(arena);
		}
	}

	private IEnumerator DownloadThumbnails()
	{
		// Every request starts at once. The counter is raised before each start and lowered in
		// DownloadThumbnail in both outcomes, so the wait ends once all requests have returned.
		// With no arenas the flag is set immediately.
		foreach (ArenaModel arenaModel in arenaModels)
		{
			pendingThumbnails++;
			StartCoroutine(DownloadThumbnail(arenaModel));
		}

		while (pendingThumbnails != 0)
		{
			yield return new WaitForSeconds(0.1f);
		}
		thumbnailsDownloaded = true;
	}

	private IEnumerator DownloadThumbnail(ArenaModel arena)
	{
		// Thumbnails and bundles share one base folder and are named after assetName with .jpg or
		// .asset. On error, preview keeps whatever it held.
		string url = GetArenaDownloadLocation() + arena.assetName + ".jpg";
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			arena.preview = www.texture;
		}
		else
		{
			Debug.LogError("Thumbnail Error: " + www.error);
		}
		www.Dispose();
		pendingThumbnails--;
	}

	private IEnumerator DownloadArenas()
	{
		// Bundles load strictly one at a time, in list order.
		foreach (ArenaModel arena in arenaModels)
		{
			yield return StartCoroutine(DownloadArena(arena));
		}
	}

	private IEnumerator DownloadArena(ArenaModel arena)
	{
		string url = GetArenaDownloadLocation() + arena.assetName + ".asset";
		// Outside the editor and localhost, the changelist is appended as a query string so the
		// URL changes along with it.
		if (!Application.isEditor && DomainHelper.GetDomain(Application.absoluteURL) != "localhost")
		{
			url = string.Concat(url, "?v=", arena.changelist);
		}
		// changelist also serves as the cache version, so a new value forces a fresh download
		// while an unchanged one can be served from Unity's cache.
		arena.arenaDownload = WWW.LoadFromCacheOrDownload(url, arena.changelist);
		yield return arena.arenaDownload;
		// arenaDownload stays set while in flight so progress can be read from it, and it is
		// cleared in both outcomes. On failure isLoaded stays false.
		if (arena.arenaDownload.error == null)
		{
			arena.arenaAsset = arena.arenaDownload.assetBundle;
			arena.isLoaded = true;
			arena.arenaDownload.Dispose();
			arena.arenaDownload = null;
		}
		else
		{
			Debug.LogError("AssetCache Error: " + arena.arenaDownload.error);
			arena.arenaDownload.Dispose();
			arena.arenaDownload = null;
		}
	}

	private string GetArenaConfigLocation()
	{
		string propertiesLocation = string.Empty;
		if (Application.isEditor)
		{
			propertiesLocation = "file://" + Application.dataPath + "/../Dist/staging/Properties/";
		}
		else
		{
			propertiesLocation = Application.dataPath + "/Properties/";
		}
		return propertiesLocation + "Arenas.json";
	}

	private string GetArenaDownloadLocation()
	{
		if (Application.isEditor)
		{
			return "file://" + Application.dataPath + "/../Dist/staging/Arenas/";
		}
		return Application.dataPath + "/Arenas/";
	}
}
