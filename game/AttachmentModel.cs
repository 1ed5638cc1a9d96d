using System;
using System.Collections.Generic;
using UnityEngine;

public class AttachmentModel
{
	/// <summary>
	/// One model per attachment type; LoadAttachmentProperties throws on a duplicate Type in the
	/// JSON.
	/// </summary>
	private static Dictionary<AttachmentModel.AttachmentType, AttachmentModel> attachments;
	
	private AttachmentModel.AttachmentType attachmentType;
	private AttachmentModel.AttachmentCategory attachmentCategory;
	private int cost = 0;
	public string name = string.Empty;
	
	public Dictionary<WeaponModel.WeaponType, Dictionary<WeaponModel.AttributeType, float>> attributeChanges;

	//Contains a list of lists with non stackable attachments
	//List zero is only one slot
	//List one is only one ammo
	private static List<AttachmentModel.AttachmentType> [] mutuallyExclusive;
	
	static AttachmentModel()
	{
		attachments = new Dictionary<AttachmentModel.AttachmentType, AttachmentModel>();
		mutuallyExclusive = new List<AttachmentModel.AttachmentType>[2];
		//case 0 standard irons
		mutuallyExclusive[0] = new List<AttachmentType>{AttachmentType.Irons, AttachmentType.OpticACOG,
			AttachmentType.OpticCCO, AttachmentType.OpticCMOR, AttachmentType.OpticSniper, AttachmentType.OpticPistol};
		//case 1 ammo
		mutuallyExclusive[1] = new List<AttachmentType> { AttachmentType.IncendiaryAmmo,
			AttachmentType.ExplosiveAmmo };
	}
	
	public AttachmentModel.AttachmentType Type
	{
		get
		{
			return attachmentType;
		}
		private set
		{
			attachmentType = value;
		}
	}
	
	public AttachmentModel.AttachmentCategory Category
	{
		get
		{
			return attachmentCategory;
		}
		private set
		{
			attachmentCategory = value;
		}
	}
	
	public int Cost {
		get{
			return cost;
		}
		private set{
			cost = value;
		}
	}
	
	public static void LoadAttachmentProperties(string json)
	{
		// Replaces all models; a parse failure partway leaves only the models read so far.
		attachments.Clear();
		JSONObject j = new JSONObject (json);
		
		foreach(JSONObject a in j["Attachments"]){
			AttachmentModel am = new AttachmentModel();
			am.Type = (AttachmentModel.AttachmentType)Enum.Parse(typeof(AttachmentModel.AttachmentType), a["Type"].str);
			am.name = a["Name"].str;
			am.Category = (AttachmentModel.AttachmentCategory)Enum.Parse(typeof(AttachmentModel.AttachmentCategory),a["Category"].str);
			am.Cost = (int)a["Cost"].n;
			am.attributeChanges = new Dictionary<WeaponModel.WeaponType, Dictionary<WeaponModel.AttributeType, float>> ();
			// Every attachment gets an empty change table for weapon types 0 to 9, so lookups by
			// those types never miss.
			for(int i = 0; i < (int)WeaponModel.WeaponType.Count; ++i){
				WeaponModel.WeaponType w = (WeaponModel.WeaponType)i;
				am.attributeChanges.Add(w, new Dictionary<WeaponModel.AttributeType, float>());
			}
			
			//attributes affect all weapons in the same way
			JSONObject attributes = a["Attributes"];
			foreach(string at in attributes.keys){
				// Unknown attribute names in the JSON are ignored rather than failing.
				if(Enum.IsDefined(typeof(WeaponModel.AttributeType), at)){//make sure it's an attribute
					WeaponModel.AttributeType attr = (WeaponModel.AttributeType)Enum.Parse(typeof(WeaponModel.AttributeType),at);
					for(int i = 1; i < (int)WeaponModel.WeaponType.Count; ++i){//iterate through all weapon types but None, which has no default weapon
						WeaponModel.WeaponType wt = (WeaponModel.WeaponType)i;
						//only add this attribute if the weapon has this attribute!
						if (WeaponManager.GetDefaultWeapon(wt).attributes.ContainsKey(attr))
						{
							// Add throws if the Attributes object repeats an attribute name.
							am.attributeChanges[wt].Add(attr, attributes[at].n);
						}
					}
				}
			}
			
			
			JSONObject customAttributes = a["CustomAttributes"];
			if(customAttributes != null){
				foreach(string w in customAttributes.keys){
					if(Enum.IsDefined(typeof(WeaponModel.WeaponType), w)){//make sure it's a weapon
						WeaponModel.WeaponType wt = (WeaponModel.WeaponType)Enum.Parse(typeof(WeaponModel.WeaponType),w);
						JSONObject weaponAttribute = customAttributes[w];
						foreach(string t in weaponAttribute.keys){
							if(Enum.IsDefined(typeof(WeaponModel.AttributeType), t)){//make sure it's an attribute
								WeaponModel.AttributeType attr = (WeaponModel.AttributeType)Enum.Parse(typeof(WeaponModel.AttributeType),t);
								// Per-weapon values overwrite the shared ones, and may add
								// attributes the weapon's default lacks.
								am.attributeChanges[wt][attr] = weaponAttribute[t].n;
							}
						}
					}
				}
			}
			//Add the newly-made model to the list of attachments
			attachments.Add(am.Type, am);
		}
	}

	public static AttachmentModel GetAttachment(AttachmentType type)
	{
		if (attachments.ContainsKey(type))
		{
			return attachments[type];
		}
		Debug.LogWarning("Could not find an attachmentmodel for: " + type.ToString());
		// A missing type yields a placeholder with zero cost and no attribute table, not null.
		return new AttachmentModel
		{
			Type = type,
			name = type.ToString()
		};
	}

	/// <summary>
	/// Get's the exclusive group of the AttachmentType given
	/// </summary>
	/// <param name="type"></param>
	/// <returns>An emnpty list if no group is found</returns>
	public static List<AttachmentModel.AttachmentType> GetExclusiveGroup(AttachmentType type)
	{
		foreach (List<AttachmentType> l in mutuallyExclusive)
		{
			if (l.Contains(type)) return l;
		}
		// A new empty list each time; matching groups are returned as the shared list itself, so
		// callers must not change it.
		return new List<AttachmentType>();
	}
	
	/// <summary>
	/// Numeric values order the attachment rows, so renumbering changes the UI order.
	/// </summary>
	public enum AttachmentType : byte
	{
		//Order is USED TO MAKE ATTACHMENT ROW ORDER
		AmmoCounter = 0,
		OpticCMOR = 1,
		OpticCCO = 2,
		OpticSniper = 3,
		OpticACOG = 4,
		OpticPistol = 5,
		Irons = 6,
		Laser = 7,
		Flashlight = 8,
		Silencer = 9,
		SilencerMP7 = 10,
		SilencerPistol = 11,
		ExtendedClip = 12,
		ReducedRecoil = 13,
		StandardAmmo = 14,
		ExplosiveAmmo = 15,
		IncendiaryAmmo = 16,
		ExtraNade = 17,
		HighExplosive = 18,
		Count = 19
	}
	
	public enum AttachmentCategory : byte
	{
		//Order is used to make attachment row
		Optics = 0,
		Tactical = 1,
		Mods = 2,
		Ammo = 3,
		Display = 4
	}
}
