using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This simple script is simply an example of how to equip items into a player's inventory.
/// </summary>

public class EquipItems : MonoBehaviour
{
  public int[] itemIDs;

  void Start()
  {
    if (itemIDs != null && itemIDs.Length > 0)
    {
      InvEquipment eq = GetComponent<InvEquipment>();
      // The InvEquipment component is added if the object lacks one.
      if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

      // The int form of Random.Range excludes its upper bound, so quality is 0 to 11.
      int qualityCount = (int)InvGameItem.Quality._LastDoNotUse;

      for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
      {
        int index = itemIDs[i];
        // IDs that do not resolve are logged and skipped; the rest are still equipped.
        InvBaseItem bi = InvDatabase.FindByID(index);

        if (bi != null)
        {
          InvGameItem item = new InvGameItem(index, bi);
          item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
          item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
          eq.Equip(item);
        }
        else Debug.LogWarning("Can't resolve the item ID of " + index);
      }
    }

    // This component is not needed anymore
    Destroy(this);
  }

}

/// <summary>
/// Attach this script to a button. When the button is clicked, a random item
/// from the first database is equipped.
/// </summary>

public class EquipRandomItem : MonoBehaviour
{
  public InvEquipment equipment;

  void OnClick()
  {
    if (equipment == null) return;
    // Only the first database is used. An empty item list does nothing.
    List<InvBaseItem> items = InvDatabase.list[0].items;
    if (items.Count == 0) return;

    int qualityCount = (int)InvGameItem.Quality._LastDoNotUse;
    // The upper bound is excluded, so every list position can be picked.
    int itemIndex = Random.Range(0, items.Count);
    InvBaseItem bi = items[itemIndex];
    InvGameItem item = new InvGameItem(itemIndex, bi);
    item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
    item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
    equipment.Equip(item);
  }
}
