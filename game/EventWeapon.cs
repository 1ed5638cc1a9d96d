/*
 * Groups the networked weapon and attachment events: adding, buying and toggling attachments,
 * buying weapons, sending a slot's full weapon state, spawning a physics grenade and syncing
 * magazine ammo. Each class stores its fields under byte keys in GetInfo and reads them back in
 * SetInfo. Each value constructor dispatches the event as soon as its fields are set. SetInfo
 * unboxes enum entries as byte before casting them to the enum.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Adds an attachment to a weapon type; both enums are narrowed to bytes under keys 0 and 1.
/// </summary>
public class EventAddAttachment : NetworkEvent
{
	public WeaponModel.WeaponType weaponType;
	public AttachmentModel.AttachmentType attachmentType;

	public EventAddAttachment(int playerId, Hashtable info) : base(playerId, info) { }

	public EventAddAttachment (int playerId, WeaponModel.WeaponType weaponType, AttachmentModel.AttachmentType attachmentType) : base(playerId)
	{
		this.weaponType = weaponType;
		this.attachmentType = attachmentType;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, (byte)weaponType);
		s.Add((byte)1, (byte)attachmentType);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		weaponType = (WeaponModel.WeaponType)((byte)newInfo[(byte)0]);
		attachmentType = (AttachmentModel.AttachmentType)((byte)newInfo[(byte)1]);
	}
}

/// <summary>
/// Buying an attachment: weapon type, attachment type and an int cost under keys 0 to 2.
/// </summary>
public class EventPurchaseAttachment : NetworkEvent
{
	public WeaponModel.WeaponType weaponType;
	public AttachmentModel.AttachmentType attachmentType;
	public int cost;

	public EventPurchaseAttachment(int playerId, Hashtable info) : base(playerId, info) { }

	public EventPurchaseAttachment (int playerId, WeaponModel.WeaponType weaponType, AttachmentModel.AttachmentType attachmentType, int cost) : base(playerId)
	{
		this.weaponType = weaponType;
		this.attachmentType = attachmentType;
		this.cost = cost;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, weaponType);
		s.Add((byte)1, attachmentType);
		s.Add((byte)2, cost);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		weaponType = (WeaponModel.WeaponType)((byte)newInfo[(byte)0]);
		attachmentType = (AttachmentModel.AttachmentType)((byte)newInfo[(byte)1]);
		// The cost stays an int on both sides, so no narrowing applies to it.
		cost = (int)newInfo[(byte)2];
	}
}

/// <summary>
/// Buying a weapon for a slot: slot index and cost are kept as int, with the weapon type under key
/// 1.
/// </summary>
public class EventPurchaseWeapon : NetworkEvent
{
	public int slotIndex;
	public WeaponModel.WeaponType weaponType;
	public int cost;

	public EventPurchaseWeapon(int playerId, Hashtable info) : base(playerId, info) { }

	public EventPurchaseWeapon (int playerId, int slotIndex, WeaponModel.WeaponType weaponType, int cost) : base(playerId)
	{
		this.slotIndex = slotIndex;
		this.weaponType = weaponType;
		this.cost = cost;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, slotIndex);
		s.Add((byte)1, weaponType);
		s.Add((byte)2, cost);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		slotIndex = (int)newInfo[(byte)0];
		weaponType = (WeaponModel.WeaponType)((byte)newInfo[(byte)1]);
		cost = (int)newInfo[(byte)2];
	}
}

/// <summary>
/// Sends the full state of the weapon in one slot by reusing the WeaponModel's own table and
/// appending the slot index after its entries.
/// </summary>
public class EventSlotWeaponInfo : NetworkEvent
{
	public int slotIndex;
	public WeaponModel weaponModel;

	public EventSlotWeaponInfo(int playerId, Hashtable info) : base(playerId, info) { }

	public EventSlotWeaponInfo (int playerId, int slotIndex, WeaponModel weaponModel) : base(playerId)
	{
		this.weaponModel = weaponModel;
		this.slotIndex = slotIndex;
		this.weaponModel = weaponModel;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		// The slot index is added under key Count, the first key after the weapon's entries; with
		// five entries already present it lands at key 5.
		Hashtable s = weaponModel.GetInfo();
		s.Add((byte)s.Count, slotIndex);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		// A throwaway model reads the table only to learn the weapon type. That type selects the
		// default weapon, and the same table is then applied to it.
		WeaponModel _weaponModel = new WeaponModel();
		_weaponModel.SetInfo(newInfo);

		// Reads the last key, Count-1, which matches GetInfo only while the weapon's keys run 0 to
		// Count-1 without gaps; six entries give key 5.
		slotIndex = (int)newInfo[(byte)(newInfo.Count-1)];
		weaponModel = WeaponManager.GetDefaultWeapon(_weaponModel.weaponType);
		weaponModel.SetInfo(newInfo);
	}
}

/// <summary>
/// Spawns a thrown grenade: position and velocity are flattened into six floats under keys 0 to 5,
/// with fuse time under 6.
/// </summary>
public class EventSpawnPhysicsNade : NetworkEvent
{
	public Vector3 position;
	public Vector3 velocity;
	public float fuseTime;

	public EventSpawnPhysicsNade(int playerId, Hashtable info) : base(playerId, info) { }

	public EventSpawnPhysicsNade (int playerId, Vector3 position, Vector3 velocity, float fuseTime) : base(playerId)
	{
		this.position = position;
		this.velocity = velocity;
		this.fuseTime = fuseTime;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, position.x);
		s.Add((byte)1, position.y);
		s.Add((byte)2, position.z);
		s.Add((byte)3, velocity.x);
		s.Add((byte)4, velocity.y);
		s.Add((byte)5, velocity.z);
		s.Add((byte)6, fuseTime);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		// Vector3 is a struct held in a field, so its components can be set in place without
		// rebuilding the vector.
		position.x = (float)newInfo[(byte)0];
		position.y = (float)newInfo[(byte)1];
		position.z = (float)newInfo[(byte)2];
		velocity.x = (float)newInfo[(byte)3];
		velocity.y = (float)newInfo[(byte)4];
		velocity.z = (float)newInfo[(byte)5];
		fuseTime = (float)newInfo[(byte)6];
	}
}

/// <summary>
/// Syncs the rounds left in the magazine as a single int under key 0.
/// </summary>
public class EventSyncAmmo : NetworkEvent
{
	public int magazineAmmoRemaining;

	public EventSyncAmmo(int playerId, Hashtable info) : base(playerId, info) { }

	public EventSyncAmmo (int playerId, int magazineAmmoRemaining) : base(playerId)
	{
		this.magazineAmmoRemaining = magazineAmmoRemaining;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, magazineAmmoRemaining);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		magazineAmmoRemaining = (int)newInfo[(byte)0];
	}
}

/// <summary>
/// Toggles an attachment on a weapon type, using the same two keys as the add event.
/// </summary>
public class EventToggleAttachment : NetworkEvent
{
	public WeaponModel.WeaponType weaponType;
	public AttachmentModel.AttachmentType attachmentType;

	public EventToggleAttachment(int playerId, Hashtable info) : base(playerId, info) { }

	public EventToggleAttachment (int playerId, WeaponModel.WeaponType weaponType, AttachmentModel.AttachmentType attachmentType) : base(playerId)
	{
		this.weaponType = weaponType;
		this.attachmentType = attachmentType;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, weaponType);
		s.Add((byte)1, attachmentType);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		weaponType = (WeaponModel.WeaponType)((byte)newInfo[(byte)0]);
		attachmentType = (AttachmentModel.AttachmentType)((byte)newInfo[(byte)1]);
	}
}
