/*
 * Shared opaque colors, each written as 0–255 channel values divided by 255 to fit Unity's 0–1
 * Color range.
 */
using UnityEngine;

public class ColorHelper
{
	public static Color blue = new Color(109f/255f, 167f/255f, 203f/255f, 255f/255f);
	public static Color green = new Color(146f/255f, 189f/255f, 137f/255f, 255f/255f);
	public static Color red = new Color(255f/255f, 62f/255f, 62f/255f, 255f/255f);
	public static Color gray = new Color(100f/255f, 100f/255f, 100f/255f, 255f/255f);

	public static Color malibu = new Color(96f / 255f, 162f / 255f, 56f / 255f, 255f / 255f);
	public static Color holly = new Color(162f / 255f, 56f / 255f, 56f / 255f, 255f / 255f);

	// Selected buttons and rows, and caption backgrounds.
	public static Color yellow = new Color(255f/255f, 204f/255f, 0f/255f, 255f/255f);
	/// <summary>
	/// For example, 60/255 gives about 0.235 on each channel, a dark gray.
	/// </summary>
	public static Color hilight = new Color(60f/255f, 60f/255f, 60f/255f, 255f/255f);
}
