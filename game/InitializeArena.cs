/*
 * Turns the marked objects of each loaded arena into working game objects. It survives scene loads
 * and, on Awake and on every later level load, finds the __RequiredGameElements root. It adds
 * BuyZone, AmmoSupply and SabotageSpot components to children at fixed paths, hands them the
 * inspector-assigned skin, anchors and prefabs, then spawns requiredEntitiesPrefab at the origin.
 */
using UnityEngine;

public class InitializeArena : MonoBehaviour
{
    public GUISkin guiSkin;
    public Transform requiredEntitiesPrefab;
    public Transform sabotageSpotUsagePrefab;
    public Transform sabotageSpotExplosionPrefab;

    void Awake()
    {
        // Without this, the component would be destroyed with the first scene, and
        // OnLevelWasLoaded would not run for later levels.
        DontDestroyOnLoad(gameObject);
        DoInitializeArena();
    }

    void OnLevelWasLoaded(int level)
    {
        DoInitializeArena();
    }

    void DoInitializeArena()
    {
        GameObject requiredGameElementsGameObject = GameObject.Find("__RequiredGameElements");
        // Scenes without this root get no components and no required entities.
        if (requiredGameElementsGameObject == null)
        {
            return;
        }

        // Buyzones
        Transform buyZone = requiredGameElementsGameObject.transform.FindChild("BuyZones/BuyZone Militia");
        BuyZone buyZoneScript = buyZone.gameObject.AddComponent<BuyZone>();
        buyZoneScript.guiSkin = guiSkin;
        buyZoneScript.team = GameLogicTeam.Team.Militia;

        buyZone = requiredGameElementsGameObject.transform.FindChild("BuyZones/BuyZone SWAT");
        buyZoneScript = buyZone.gameObject.AddComponent<BuyZone>();
        buyZoneScript.guiSkin = guiSkin;
        buyZoneScript.team = GameLogicTeam.Team.SWAT;

        // Ammo supplies
        Transform ammoSupplies = requiredGameElementsGameObject.transform.FindChild("AmmoSupplies");
        // Each AmmoSupplies child needs a TriggerArea child, which gets the script, and a
        // ToolTipLocation child.
        foreach (Transform ammoSupply in ammoSupplies)
        {
            Transform triggerArea = ammoSupply.FindChild("TriggerArea");
            AmmoSupply ammoSupplyScript = triggerArea.gameObject.AddComponent<AmmoSupply>();
            ammoSupplyScript.guiSkin = guiSkin;
            ammoSupplyScript.toolTipLocation = ammoSupply.FindChild("ToolTipLocation");
        }

        SabotageSpot.ResetUniqueBombSpotID(); // Different levels restart each time the level is entered

        // SabotageSpots
        Transform sabotageSpots = requiredGameElementsGameObject.transform.FindChild("SabotageSpots");
        if (sabotageSpots != null)
        {
            foreach (Transform sabotageSpot in sabotageSpots)
            {
                Transform triggerArea = sabotageSpot.FindChild("TriggerArea");
                SabotageSpot sabotageSpotScript = triggerArea.gameObject.AddComponent<SabotageSpot>();
                sabotageSpotScript.guiSkin = guiSkin;
                sabotageSpotScript.toolTipLocation = sabotageSpot.FindChild("ToolTipLocation");
                sabotageSpotScript.sabotageSpotUsageLocation = sabotageSpot.FindChild("SabotageSpotUsageLocation");
                sabotageSpotScript.sabotageSpotUsagePrefab = sabotageSpotUsagePrefab;
                sabotageSpotScript.explosionPrefab = sabotageSpotExplosionPrefab;
            }
        }
        // Spawned once per initialization, after the scene components are set up.
        Instantiate(requiredEntitiesPrefab, Vector3.zero, Quaternion.identity);
    }
}
