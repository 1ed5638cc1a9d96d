/*
 * Describes one arena: display name, selection weight, asset and level names, preview state, level
 * and platform limits, and optional cycles of scheduled items, each with its own level range and
 * platform flags. The (name, weight, assetName) constructor sets only those three fields. The JSON
 * constructor sets only name and weight, using an empty string and 0 when a field is missing.
 * Every other field is public and starts at its type default.
 */
using System.Collections.Generic;
using UnityEngine;
using com.nplay.helpers;

public class ArenaModel
{
    public struct PlatformCondition
    {
        public bool osx;
        public bool windows;
        public bool linux;
        public bool android;
        public bool ios;
    }

    public class Cycle
    {
        public struct Item
        {
            public string id;
            public string schedule;
            public int minLevel;
            public int maxLevel;
            public PlatformCondition platforms;
        }

        public string name;
        public List<Item> items = new List<Item>();
    }

    public string name;
    public int weight;
    public string assetName;
    public Texture2D preview;
    public bool previewLoaded;

    public AssetBundle arenaAsset;
    public WWW arenaDownload;

    public string internalName;
    public string levelName;
    public int changelist;
    public int[] thumb;
    public string description;
    public bool supportsBots;
    public int minLevel;
    public int maxLevel;
    public PlatformCondition platforms;
    /// <summary>
    /// Null until assigned, since neither constructor creates it; Cycle.items, by contrast, starts
    /// as an empty list.
    /// </summary>
    public List<Cycle> customCycles;
    public bool isLoaded;

    public ArenaModel(string name, int weight, string assetName)
    {
        this.name = name;
        this.weight = weight;
        this.assetName = assetName;
    }

    // The display name and weight of one Arenas.json entry; ArenaManager reads the other fields.
    public ArenaModel(JSONObject json)
    {
        json.GetField(out name, "name", string.Empty);
        json.GetField(out weight, "weight", 0);
    }
}
