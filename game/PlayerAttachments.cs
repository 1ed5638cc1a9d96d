/*
 * Tracks which weapon attachments a player has unlocked and which are attached, as strings in the
 * form "WeaponType_AttachmentType", for example "M4A1_Irons". Unlocking and attaching are
 * independent lists, and toggling does not check the unlocked list. SetupWeaponModel writes the
 * attached state into a weapon model and applies stat changes. SetWeaponAttachments copies a
 * model's flags back into the attached list.
 */
using System.Collections.Generic;

public class PlayerAttachments {

	List<string> unlockedList = new List<string>();
	List<string> attachedList = new List<string>();
	
	/// <summary>
	/// After a reset, iron sights are the only entries: unlocked and attached on the M4A1 and the
	/// Sniper.
	/// </summary>
	public void Reset()
	{
		unlockedList.Clear();
		attachedList.Clear();
		
		UnlockAttachment ( WeaponModel.WeaponType.M4A1 , AttachmentModel.AttachmentType.Irons );
		ToggleAttachment ( WeaponModel.WeaponType.M4A1 , AttachmentModel.AttachmentType.Irons );

		UnlockAttachment ( WeaponModel.WeaponType.Sniper , AttachmentModel.AttachmentType.Irons );
		ToggleAttachment ( WeaponModel.WeaponType.Sniper , AttachmentModel.AttachmentType.Irons );			
	}
	
	public void SetupWeaponModel ( WeaponModel weaponModel )
	{
		// Loops over every attachment type index, so hasAttachment must have at least
		// AttachmentType.Count entries.
		for ( int i = 0 ; i < (int)AttachmentModel.AttachmentType.Count ; ++i )
		{
			AttachmentModel.AttachmentType attachmentType = (AttachmentModel.AttachmentType)i;
			string key = WeaponAttachmentKey ( weaponModel.weaponType , attachmentType );
			
			bool hasAttachment = attachedList.Contains ( key );
			weaponModel.hasAttachment[i] = hasAttachment;
			
			if ( hasAttachment )
			{
				AttachmentModel attachmentModel = AttachmentModel.GetAttachment ( attachmentType );
				
				foreach ( KeyValuePair<WeaponModel.AttributeType, float> kvp in attachmentModel.attributeChanges[weaponModel.weaponType] )
				{
					// Deltas are added to the model's current values, so calling this twice on the
					// same model applies each attached attachment twice.
					weaponModel.attributes[kvp.Key] += kvp.Value;
				}
			}
		}
	}
	
	public void UnlockAttachment ( WeaponModel.WeaponType weaponType , AttachmentModel.AttachmentType attachmentType )
	{
		string key = WeaponAttachmentKey ( weaponType , attachmentType );
		// The check keeps each key in the list only once.
		if ( !unlockedList.Contains ( key ) )
		{	
			unlockedList.Add(key);
		}
	}
	
	public bool IsAttachmentUnlocked ( WeaponModel.WeaponType weaponType , AttachmentModel.AttachmentType attachmentType )
	{
		string key = WeaponAttachmentKey ( weaponType , attachmentType );
		return unlockedList.Contains ( key );
	}
	
	public void ToggleAttachment ( WeaponModel.WeaponType weaponType , AttachmentModel.AttachmentType attachmentType )
	{
		
		string key = WeaponAttachmentKey ( weaponType , attachmentType );
		
		// Attaching first removes any attached member of this attachment's exclusive group on the
		// same weapon. Toggling an attached key removes it.
		if ( !attachedList.Contains ( key ) )
		{
			List<AttachmentModel.AttachmentType> excList = AttachmentModel.GetExclusiveGroup( attachmentType );
			
			foreach ( AttachmentModel.AttachmentType exc in excList )
			{
				string excKey = WeaponAttachmentKey ( weaponType , exc );
				if ( attachedList.Contains ( excKey ) )
				{
					attachedList.Remove( excKey );
				}
			}
			
			attachedList.Add(key);
		}
		else
		{
			attachedList.Remove(key);
		}
	}
	
	public bool IsAttachmentAttached ( WeaponModel.WeaponType weaponType , AttachmentModel.AttachmentType attachmentType )
	{
		string key = WeaponAttachmentKey ( weaponType , attachmentType );
		return attachedList.Contains ( key );
	}
		
	/// <summary>
	/// Mirrors the model's flags into the attached list without enforcing exclusive groups, and
	/// applies no attribute changes.
	/// </summary>
	public void SetWeaponAttachments ( WeaponModel weaponModel )
	{
		for ( int i = 0 ; i < weaponModel.hasAttachment.Length ; ++i )
		{
			bool hasAttachment = weaponModel.hasAttachment[i];
			string key = WeaponAttachmentKey ( weaponModel.weaponType , (AttachmentModel.AttachmentType)i );
			
			if ( hasAttachment )
			{
				if ( !attachedList.Contains ( key ) )
				{ 
					attachedList.Add( key ); 
				}
			}
			else
			{
				if ( attachedList.Contains ( key ) )
				{
					attachedList.Remove ( key );
				}
			}
		}
	}
	
	private string WeaponAttachmentKey ( WeaponModel.WeaponType weaponType , AttachmentModel.AttachmentType attachmentType )
	{
		return string.Format ( "{0}_{1}", weaponType.ToString() , attachmentType.ToString() );
	}
}
