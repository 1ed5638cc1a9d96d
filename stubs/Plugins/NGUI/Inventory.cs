// Stand-in for NGUI 2.x inventory example: InvBaseItem, InvGameItem, InvDatabase, InvEquipment, UIItemSlot.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

[System.Serializable]
public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }

	[SerializeField] int mBaseItemID = 0;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public int baseItemID { get { return mBaseItemID; } }

	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
			return mBaseItem;
		}
	}
}

public class InvDatabase : MonoBehaviour
{
	static List<InvDatabase> mList = new List<InvDatabase>();

	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	// Enabled databases, in the order they were enabled.
	public static InvDatabase[] list { get { return mList.ToArray(); } }

	void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }

	void OnDisable() { mList.Remove(this); }

	InvBaseItem GetItem(int id16)
	{
		foreach (InvBaseItem item in items)
			if (item.id16 == id16) return item;
		return null;
	}

	// The upper 16 bits pick the database, the lower 16 the item in it.
	public static InvBaseItem FindByID(int id32)
	{
		int dbID = id32 >> 16;
		foreach (InvDatabase db in mList)
			if (db.databaseID == dbID) return db.GetItem(id32 & 0xFFFF);
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems;

	public InvGameItem Equip(InvGameItem item)
	{
		if (item != null)
		{
			InvBaseItem baseItem = item.baseItem;
			if (baseItem != null) return Replace(baseItem.slot, item);
			Debug.LogWarning("Can't resolve the item ID of " + item.baseItemID);
		}
		return item;
	}

	// Puts the item in the slot and returns what was there; an item of another slot is handed back.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem baseItem = (item != null) ? item.baseItem : null;
		if (slot != InvBaseItem.Slot.None)
		{
			if (baseItem != null && baseItem.slot != slot) return item;
			if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
			InvGameItem prev = mItems[(int)slot - 1];
			mItems[(int)slot - 1] = item;
			return prev;
		}
		if (item != null) Debug.LogWarning("Can't equip \"" + (baseItem != null ? baseItem.name : "") + "\" because it doesn't specify an item slot");
		return item;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if (slot != InvBaseItem.Slot.None)
		{
			int index = (int)slot - 1;
			if (mItems != null && index < mItems.Length) return mItems[index];
		}
		return null;
	}
}

// A slot showing one item; clicking picks its item up, clicking another slot puts it down there.
public abstract class UIItemSlot : MonoBehaviour
{
	static InvGameItem mDraggedItem;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		if (mDraggedItem != null) OnDrop(null);
		else if (observedItem != null) mDraggedItem = Replace(null);
	}

	void OnDrop(GameObject go)
	{
		InvGameItem item = Replace(mDraggedItem);
		if (item != mDraggedItem) mDraggedItem = item;
	}
}
