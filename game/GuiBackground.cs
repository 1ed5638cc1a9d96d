/*
 * Draws backgroundImage stretched over the whole screen at GUI depth 200, so GUI drawn with a
 * lower depth appears on top of it.
 */
using UnityEngine;

public class GuiBackground : MonoBehaviour
{
    public Texture2D backgroundImage;

    void OnGUI()
    {
        GUI.depth = 200;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundImage);
    }
}
