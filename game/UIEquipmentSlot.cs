using UnityEngine;

/// <summary>
/// Actual equipment slot that's capable of replacing items in other item sockets of the equipment.
/// </summary>

public class UIEquipmentSlot : UIItemSlot
{
  public InvEquipment equipment;
  public InvBaseItem.Slot slot;

  protected override InvGameItem observedItem
  {
    get
    {
      // With no equipment assigned, the slot shows no item.
      return (equipment != null) ? equipment.GetItem(slot) : null;
    }
  }

  /// <summary>
  /// Ask the container to replace the item.
  /// </summary>

  protected override InvGameItem Replace(InvGameItem item)
  {
    // Without equipment the offered item is handed back unchanged, so nothing is swapped.
    return (equipment != null) ? equipment.Replace(slot, item) : item;
  }
}
