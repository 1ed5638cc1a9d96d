using UnityEngine;
using com.nplay.helpers;

/// <summary>
/// Holds one arena's listing data; the asset bundle and preview are filled in later by other code.
/// </summary>
public class ArenaModel
{
    public string name;
    public int weight;
    public string assetName;
    public Texture2D preview;
    public bool previewLoaded;

    public AssetBundle arenaAsset;
    public WWW ARENA;

    public ArenaModel(string name, int weight, string assetName)
    {
        this.name = name;
        this.weight = weight;
        this.assetName = assetName;
    }
}
