using System.Collections.Generic;
using UnityEngine;
public class BrandSettings
{
	private JSONObject json;
	
	public BrandSettings(JSONObject json)
	{
		this.json = json;
	}
	
	public bool HasMapFilter
	{
		get
		{
			return MapFilter.Count > 0;
		}
	}
	
	// The brand's id from Settings.json; Arenas.json "brands" lists the ids an arena is shown to.
	public string brandId
	{
		get
		{
			string id;
			json.GetField(out id, "brandId", string.Empty);
			return id;
		}
	}
	
	private List<string> _filter;
    /// <summary>
    /// Read once from the "MapFilter" array and cached; later changes to the JSON are not seen.
    /// </summary>
    public List<string> MapFilter
	{
		get
		{
			if(_filter == null)
			{
				_filter = new List<string>();
				foreach(JSONObject o in json["MapFilter"])
				{
					_filter.Add(o.str);
				}
			}
			return _filter;
		}
	}
}
