/*
 * Spreads four GUITexture arms away from their start-time insets by half the current weapon's
 * combined accuracy, scaled by movementScale, every frame. Visibility comes from events: the
 * crosshair is hidden at start and on death. It is shown on spawn or when the crosshair-style
 * option matches this component's crosshairStyle, and the accuracy key toggles it. The
 * weaponManager captured at spawn gates Update, so nothing moves before the first spawn.
 */
using UnityEngine;

/// <summary>
/// Draws GUI Texture cross hairs, showing Warfare accuracy projected onto screen.
/// Attach this script to a game object, and assign GUITextures on fields.
/// </summary>
public class Crosshair : MonoBehaviour
{
    public int crosshairStyle;
    public GUITexture crosshair_top, crosshair_bottom, crosshair_left, crosshair_right;
    public GameObject redDotGO;
    public bool alwaysOn;
    public float movementScale = 1f;

    /// <summary>
    /// Start-time insets of each arm; Update adds offsets to these rather than to the current
    /// inset, so the spread never accumulates across frames.
    /// </summary>
    private float topInitial;
    private float bottomInitial;
    private float leftInitial;
    private float rightInitial;
    private bool zoom = false;
	
	private WeaponManager weaponManager;

    void Start()
    {
		EventManager eventManager = EventManagerFactory.GetLocalPlayerEventManager();
        eventManager.AddListener<LocalEventPlayerSpawned>(OnEventPlayerSpawned, true);
        eventManager.AddListener<EventDeath>(OnEventDeath);
        eventManager.AddListener<EventPlayerAction>(OnEventPlayerAction);
        EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(OnEventGameplayOption);

        if (crosshair_top)
        {
            topInitial = crosshair_top.pixelInset.y;
        }

        if (crosshair_bottom)
        {
            bottomInitial = crosshair_bottom.pixelInset.y;
        }

        if (crosshair_left)
        {
            leftInitial = crosshair_left.pixelInset.x;
        }

        if (crosshair_right)
        {
            rightInitial = crosshair_right.pixelInset.x;
        }

        // Starts hidden; the spawn listener re-enables it only when the selected style matches.
        gameObject.SetActiveRecursively(false);
        redDotGO.SetActiveRecursively(false);
    }

    void OnEventPlayerSpawned(LocalEventPlayerSpawned eventData)
    {
        weaponManager = PhotonHelper.LocalPlayer.GetWeaponManager();
        zoom = false;
        redDotGO.SetActiveRecursively(false);
        if (GuiGameplayOptionsTab.crosshairStyle == crosshairStyle)
        {
            gameObject.SetActiveRecursively(true);
        }
    }

    void OnEventDeath(EventDeath eventData)
    {
        gameObject.SetActiveRecursively(false);
    }

    void OnEventGameplayOption(EventGameplayOption eventData)
    {
        if (eventData.key == "CrosshairStyle")
        {
            // The option value is compared as a string, so a crosshairStyle of 2 is shown only for
            // the value "2" and hidden for any other style.
            gameObject.SetActiveRecursively(eventData.value == crosshairStyle.ToString());
        }
    }

    void OnEventPlayerAction(EventPlayerAction eventData)
    {
        // Actions are ignored unless this is the selected style, so only the visible crosshair
        // reacts to the accuracy key.
        if (GuiGameplayOptionsTab.crosshairStyle != crosshairStyle)
        {
            return;
        }

        if (eventData.actionId == EventPlayerAction.ActionTypes.Accuracy)
        {
            ToggleAccuracy(eventData.isKeyDown);
            zoom = eventData.isKeyDown;
        }
    }

    void Update()
    {
        if (weaponManager == null)
        {
            return;
        }
        
        WeaponModel weaponModel = weaponManager.GetCurrentWeapon();
        if (weaponModel == null)
        {
            return;
        }

        // Example: combined accuracy 20 with movementScale 1 gives an offset of 10. The top arm's
        // y rises by 10 and the bottom's falls by 10, the left arm's x drops by 10 and the right's
        // grows by 10, so opposite arms end up 20 pixels further apart.
        float accuracyOffset = weaponModel.GetCombinedAccuracy(zoom) * 0.5f * movementScale;
        Rect rect;
        
        if (crosshair_top)
        {
            rect = crosshair_top.pixelInset;
            rect.y = topInitial + accuracyOffset;
            crosshair_top.pixelInset = rect;
        }

        if (crosshair_bottom)
        {
            rect = crosshair_bottom.pixelInset;
            rect.y = bottomInitial - accuracyOffset;
            crosshair_bottom.pixelInset = rect;
        }

        if (crosshair_left)
        {
            rect = crosshair_left.pixelInset;
            rect.x = leftInitial - accuracyOffset;
            crosshair_left.pixelInset = rect;
        }

        if (crosshair_right)
        {
            rect = crosshair_right.pixelInset;
            rect.x = rightInitial + accuracyOffset;
            crosshair_right.pixelInset = rect;
        }
    }

    void ToggleAccuracy(bool zoom)
    {
        // Without alwaysOn, the children are hidden while the key is held and shown on release,
        // and the root object stays active either way.
        if (!alwaysOn)
        {
            gameObject.SetActiveRecursively(!zoom); // a bit of a hack because crosshairs chile object shares this script
            gameObject.active = true; // to allow for OnEventPlayerAction to reactivate
        }
		
        // The red dot is turned off in every case except holding the accuracy key with an M4A1;
        // nothing in this class turns it on.
        if(zoom && weaponManager.GetCurrentWeapon().weaponType == WeaponModel.WeaponType.M4A1)
        {
            //do nothing
        } else {
        	redDotGO.SetActiveRecursively(false);
        }
    }
}
