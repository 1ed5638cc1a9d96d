/*
 * Each frame moves this transform to its panel's slot relative to the current slide offset, so it
 * reaches the origin when its panel is on screen.
 */
using UnityEngine;

public class GuiPanel : MonoBehaviour
{
    public GuiPanels.Panel panel;

    void Update()
    {
        transform.localPosition = GuiPanels.GetNormalizedPanelOffset(panel);
    }
}
