using System.Collections;
using UnityEngine;

/// <summary>
/// Holds power-up tunables. Fields keep their defaults for any entry that is absent, filtered out,
/// or fails to load.
/// </summary>
public class GameSettingsManager : MonoBehaviour
{
	private static bool propertiesLoaded;
	public static float powerupSpawnIntervalMin = 5f;
	public static float powerupSpawnIntervalMax = 10f;
	public static float powerupLifetime = 5f;
	public static int powerupCap = 10;
	public static float powerupDuration = 120f;
	public static int secondaryPowerupCap = 10;
	public static float secondaryPowerupDuration = 120f;
	public static float secondaryPowerupLifetime = 30f;
	public static float tertiaryPowerupLifetime = 5f;
	public static float powerupDuplicateLifetime = 5f;
	public static int powerupDuplicateCap = 10;
	public static float powerupDamageBoosterLifetime = 60f;
	public static float powerupShieldLifetime = 30f;

	/// <summary>
	/// Returns true once loading has finished, despite the name. It stays false if the fetch fails.
	/// </summary>
	public static bool LoadingProperties()
	{
		return propertiesLoaded;
	}

	public static IEnumerator LoadProperties()
	{
		string url = GetGameConfigLocation();
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.LogError("Could not load GameSettings.");
			yield break;
		}
		string text = www.text;
		JSONObject settings = new JSONObject(text);
		foreach (JSONObject setting in settings)
		{
			string variableName;
			setting.GetField(out variableName, "variableName", string.Empty);
			if (setting.HasField("platform"))
			{
				string platform;
				setting.GetField(out platform, "platform", "all");
				// Entries are kept for "all" and "web", and for "apple" only on iPhone. Other
				// platform values are skipped.
				if (platform != "all" && platform != "web" && !(platform == "apple" && Application.platform == RuntimePlatform.IPhonePlayer))
				{
					continue;
				}
			}
			if (setting.HasField("domainFilters"))
			{
				JSONObject field = setting.GetField("domainFilters");
				if (field.type != JSONObject.Type.NULL)
				{
					if (!field.list.Contains(new JSONObject("all")))
					{
						if (!field.list.Contains(new JSONObject(DomainHelper.GetDomain(Application.absoluteURL))))
						{
							continue;
						}
					}
				}
			}
			// Unknown variable names are ignored. When several entries match, the later one wins.
			switch (variableName)
			{
			case "POWERUP_SPAWN_INTERVAL_MIN":
				setting.GetField(out powerupSpawnIntervalMin, "variableValue", powerupSpawnIntervalMin);
				break;
			case "POWERUP_SPAWN_INTERVAL_MAX":
				setting.GetField(out powerupSpawnIntervalMax, "variableValue", powerupSpawnIntervalMax);
				break;
			case "POWERUP_DUPLICATE_LIFETIME":
				setting.GetField(out powerupDuplicateLifetime, "variableValue", powerupDuplicateLifetime);
				break;
			case "POWERUP_DUPLICATE_CAP":
				setting.GetField(out powerupDuplicateCap, "variableValue", powerupDuplicateCap);
				break;
			case "POWERUP_DAMAGE_BOOSTER_LIFETIME":
				setting.GetField(out powerupDamageBoosterLifetime, "variableValue", powerupDamageBoosterLifetime);
				break;
			case "POWERUP_SHIELD_LIFETIME":
				setting.GetField(out powerupShieldLifetime, "variableValue", powerupShieldLifetime);
				break;
			}
		}
		propertiesLoaded = true;
	}

	private static string GetGameConfigLocation()
	{
		if (Application.isEditor)
		{
			return "file://" + Application.dataPath + "/../Dist/staging/Properties/GameSettings.json";
		}
		return Application.dataPath + "/Properties/GameSettings.json";
	}
}
