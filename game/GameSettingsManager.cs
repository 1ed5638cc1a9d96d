/*
 * Reads GameSettings.json as a JSON array of entries and copies each kept entry's variableValue
 * into the static field named by its variableName. Entries are filtered first by an optional
 * platform field and then by an optional domainFilters list, and both must pass. LoadProperties
 * sets the loading flag while it waits on the request and clears it on error or once every entry
 * is applied, so callers can poll LoadingProperties before reading the fields.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds round, bomb and power-up tunables. Fields keep their defaults for any entry that is absent, filtered out,
/// or fails to load.
/// </summary>
public class GameSettingsManager : MonoBehaviour
{
	/// <summary>
	/// Starts false, so before the first call it reads the same as after a finished load.
	/// </summary>
	private static bool loadingProperties;
	// Rounds a team must win for the match (scoreToWin) and round lengths in seconds, per mode.
	public static int EliminateRoundsToWin = 10;
	public static int SabotageRoundsToWin = 10;
	public static int ControlPointRoundsToWin = 10;
	public static float eliminateRoundTime = 120f;
	public static float sabotageRoundTime = 120f;
	public static float controlPointRoundTime = 180f;
	// Pre-round countdown, pause after a round and pause after a match, in seconds.
	public static float roundStartTime = 5f;
	public static float mapEndTime = 5f;
	public static float mapCycle = 15f;
	// Bomb countdown once planted, and the time it takes to plant and to defuse.
	public static float BombTimer = 45f;
	public static float bombPlantTime = 3f;
	public static float neutralizationTime = 5f;
	public static float powerupSpawnIntervalMin = 5f;
	public static float powerupSpawnIntervalMax = 10f;
	/// <summary>
	/// The switch in LoadProperties has no case for this field or the other powerup fields up to
	/// powerupShieldLifetime except the duplicate, damage booster and shield ones, so those keep
	/// these defaults.
	/// </summary>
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
	/// True while LoadProperties is running.
	/// </summary>
	public static bool LoadingProperties()
	{
		return loadingProperties;
	}

	/// <summary>
	/// Being a static IEnumerator, it only runs when some MonoBehaviour passes it to
	/// StartCoroutine. Each run writes over the current values, so a second run starts from
	/// whatever the first left.
	/// </summary>
	public static IEnumerator LoadProperties()
	{
		loadingProperties = true;
		string url = GetGameConfigLocation();
		WWW www = new WWW(url);
		yield return www;
		// On a failed request no field is touched, so all keep their current values.
		if (www.error != null)
		{
			Debug.LogError("Could not load GameSettings.");
			loadingProperties = false;
			yield break;
		}
		JSONObject settings = new JSONObject(www.text);
		foreach (JSONObject setting in settings)
		{
			string variableName;
			// With no variableName the empty default matches no case, so the entry changes
			// nothing.
			setting.GetField(out variableName, "variableName", string.Empty);
			if (setting.HasField("platform"))
			{
				string platform;
				setting.GetField(out platform, "platform", "all");
				// Entries are kept for "all" and "web", and for "apple" only on iPhone. Other
				// platform values are skipped.
				if (platform != "all" && platform != "web" && !(platform == "apple" && Application.platform == RuntimePlatform.IPhonePlayer))
				{
					// Entries without a platform field skip this check and are kept. Example:
					// platform "apple" on Android is skipped.
					continue;
				}
			}
			if (setting.HasField("domainFilters"))
			{
				JSONObject domainFilters = setting.GetField("domainFilters");
				// A null domainFilters value means no domain filter. Unlike the arena filter, the
				// raw page domain is compared, with no editor or localhost substitution.
				if (domainFilters.type != JSONObject.Type.NULL)
				{
					if (!domainFilters.list.Contains(new JSONObject("all")))
					{
						if (!domainFilters.list.Contains(new JSONObject(DomainHelper.GetDomain(Application.absoluteURL))))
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
				// The current value is passed as the default, so an entry lacking variableValue
				// leaves the field as it was. Example: ROUND_START_TIME with no value keeps 5.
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
			case "ELIMINATE_ROUNDS_TO_WIN":
				setting.GetField(out EliminateRoundsToWin, "variableValue", EliminateRoundsToWin);
				break;
			case "SABOTAGE_ROUNDS_TO_WIN":
				setting.GetField(out SabotageRoundsToWin, "variableValue", SabotageRoundsToWin);
				break;
			case "CONTROL_POINT_ROUNDS_TO_WIN":
				setting.GetField(out ControlPointRoundsToWin, "variableValue", ControlPointRoundsToWin);
				break;
			case "ELIMINATE_ROUND_TIME":
				setting.GetField(out eliminateRoundTime, "variableValue", eliminateRoundTime);
				break;
			case "SABOTAGE_ROUND_TIME":
				setting.GetField(out sabotageRoundTime, "variableValue", sabotageRoundTime);
				break;
			case "CONTROL_POINT_ROUND_TIME":
				setting.GetField(out controlPointRoundTime, "variableValue", controlPointRoundTime);
				break;
			case "ROUND_START_TIME":
				setting.GetField(out roundStartTime, "variableValue", roundStartTime);
				break;
			case "MAP_END_TIME":
				setting.GetField(out mapEndTime, "variableValue", mapEndTime);
				break;
			case "MAP_CYCLE":
				setting.GetField(out mapCycle, "variableValue", mapCycle);
				break;
			case "BOMB_TIMER":
				setting.GetField(out BombTimer, "variableValue", BombTimer);
				break;
			case "PLANT_BOMB_TIMER":
				setting.GetField(out bombPlantTime, "variableValue", bombPlantTime);
				break;
			case "DEFUSE_BOMB_TIMER":
				setting.GetField(out neutralizationTime, "variableValue", neutralizationTime);
				break;
			}
		}
		// Cleared only after the loop, so pollers see true until every entry has been applied.
		loadingProperties = false;
	}

	/// <summary>
	/// Points at the same Properties folder as the arena config: a file URL into the staging copy
	/// in the editor, and a path under the data path in builds.
	/// </summary>
	private static string GetGameConfigLocation()
	{
		if (Application.isEditor)
		{
			return "file://" + Application.dataPath + "/../Dist/staging/Properties/GameSettings.json";
		}
		return Application.dataPath + "/Properties/GameSettings.json";
	}
}
