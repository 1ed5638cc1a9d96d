/*
 * Lays the menu panels out on a grid of screen-sized slots and slides between them. The static
 * _normalizedOffset eases each frame toward the active panel's slot. PanelRect, GetPanelOffset,
 * GetNormalizedPanelOffset and GetCameraOffset turn that offset into positions for GUI rects,
 * transforms and the camera. SetActivePanel records the previous panel, so both stay visible
 * during a slide while isPanelActive lets only the new one take input. Awake must run before any
 * static member reads _panelSetup.
 */
using UnityEngine;

public class GuiPanels : MonoBehaviour
{
    public enum Panel
    {
        MainMenu,
        ServerBrowser,
        Error,
        JoiningGame,
        Profile,
        Options
    };

    static Vector3 _normalizedOffset = Vector3.zero;
    static Panel _activePanel = Panel.Error;
    static Panel _lastActivePanel = Panel.Error;

    /// <summary>
    /// Slot of each panel in screen units, indexed by the enum value, with x growing right and y
    /// growing up; Awake fills it.
    /// </summary>
    static Vector3[] _panelSetup;

    public void Awake()
    {
		// Defaulting to unlocked
        Screen.lockCursor = false;

        _panelSetup = new Vector3[6];

        _panelSetup[(int)Panel.MainMenu] = new Vector3(0, 0, 0);
        _panelSetup[(int)Panel.ServerBrowser] = new Vector3(1, 0, 0);
        _panelSetup[(int)Panel.Error] = new Vector3(1, -1, 0);
        _panelSetup[(int)Panel.JoiningGame] = new Vector3(2, 0, 0);
        _panelSetup[(int)Panel.Profile] = new Vector3(-1, 0, 0);
        _panelSetup[(int)Panel.Options] = new Vector3(0, -1, 0);

        // On start, Move to the active panel.
        if (!PlayerModel.HasLocalSavedProfile())
        {
            _activePanel = Panel.Profile;
        }
        else if (GuiError.errorMessage != string.Empty)
        {
            _activePanel = Panel.Error;
        }
        else
        {
            _activePanel = Panel.MainMenu;
        }

        // Making last active equal to active and snapping the offset means only one panel is
        // visible and no slide plays at startup.
        _lastActivePanel = _activePanel;
        _normalizedOffset = _panelSetup[(int)_activePanel];
    }

    public static Rect PanelRect(Panel panel, Rect rect)
    {
        Rect newRect = rect;
        Vector2 panelOffset = GetPanelOffset(panel);
        newRect.x += panelOffset.x;
        newRect.y += panelOffset.y;
        return newRect;
    }

    public static Vector2 GetPanelOffset(Panel panel)
    {
        Vector2 panelOffset = new Vector2();
        // Pixel shift is the panel's slot minus the current offset. With MainMenu on a 1024x768
        // screen, ServerBrowser gets x 1024 and Options gets y 768, below the screen because GUI y
        // grows downward.
        panelOffset.x = _normalizedOffset.x * -Screen.width + _panelSetup[(int)panel].x * Screen.width;
        panelOffset.y = _normalizedOffset.y * Screen.height - _panelSetup[(int)panel].y * Screen.height;
        return panelOffset;
    }

    public static Vector2 GetNormalizedPanelOffset(Panel panel)
    {
        Vector2 panelOffset = new Vector2();
        // The same difference, unscaled and with y kept upward; for example ServerBrowser gives
        // (1, 0) while MainMenu is on screen.
        panelOffset.x = _panelSetup[(int)panel].x - _normalizedOffset.x;
        panelOffset.y = _panelSetup[(int)panel].y - _normalizedOffset.y;
        return panelOffset;
    }

    public static Vector3 GetCameraOffset()
    {
        float cameraSnap = 10;
        // Ten world units per slot: an offset of (1, -1) gives (10, -10, 0).
        return new Vector3(_normalizedOffset.x * cameraSnap, _normalizedOffset.y * cameraSnap, 0);
    }

    public static void SetActivePanel(Panel panel)
    {
        // Selecting the panel that is already active changes nothing, so _lastActivePanel still
        // holds the panel that was left.
        if (_activePanel != panel)
        {
            _lastActivePanel = _activePanel;
            _activePanel = panel;

            // broadcast event that panel has changed
            EventPanels e = new EventPanels(panel);
        }
    }

    public static bool isPanelVisible(Panel panel)
    {
        // True at both ends of a slide, so the outgoing panel keeps drawing while it moves away.
        return panel == _activePanel || panel == _lastActivePanel;
    }

    public static bool isPanelActive(Panel panel)
    {
        return _activePanel == panel;
    }

    void Update()
    {
        // Each frame closes deltaTime times 6 of the remaining gap, about a tenth at 60 frames per
        // second; a frame longer than 1/6 second snaps straight to the slot because Lerp clamps t
        // to 1.
        _normalizedOffset = Vector3.Lerp(_normalizedOffset, _panelSetup[(int)_activePanel], Time.deltaTime * 6);
    }
}
