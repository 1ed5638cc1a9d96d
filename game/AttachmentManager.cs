/*
 * Builds weapon attachments by name and switches them on or off. A static table maps each
 * attachment type to a base name, and prefabPrefix is prepended to it to find both the prefab in
 * attachmentPrefabs and the mount Transform under attachmentPointParent. Initialize places one
 * copy of each prefab it finds under its mount. Refresh then activates or deactivates mounts from
 * a weapon's hasAttachment flags. Iron sights use no mount; they are handled by swapping renderers
 * between the ironSightsOn and ironSightsOff sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttachmentManager : MonoBehaviour
{
    public string prefabPrefix = string.Empty;

    public GameObject[] attachmentPrefabs;
    public Transform attachmentPointParent;

    public GameObject[] ironSightsOn;
    public GameObject[] ironSightsOff;

    /// <summary>
    /// Types missing from this table have no prefab or mount, so both lookups return null and the
    /// type is skipped.
    /// </summary>
    private static Dictionary<AttachmentModel.AttachmentType, string> prefabNames;
    static AttachmentManager()
    {
        prefabNames = new Dictionary<AttachmentModel.AttachmentType, string>();
        prefabNames.Add(AttachmentModel.AttachmentType.AmmoCounter, "DISPLAY_COUNTER");
        prefabNames.Add(AttachmentModel.AttachmentType.OpticCMOR, "OPTIC_CMOR");
        prefabNames.Add(AttachmentModel.AttachmentType.OpticCCO, "OPTIC_CCO");
        prefabNames.Add(AttachmentModel.AttachmentType.OpticSniper, "OPTIC_SNIPER");
        prefabNames.Add(AttachmentModel.AttachmentType.OpticACOG, "OPTIC_TA01_BODY");
        prefabNames.Add(AttachmentModel.AttachmentType.OpticPistol, "OPTIC_PSCOPE");
        prefabNames.Add(AttachmentModel.AttachmentType.Irons, "IRONS");
        prefabNames.Add(AttachmentModel.AttachmentType.Laser, "ACC_LAM");
        prefabNames.Add(AttachmentModel.AttachmentType.Flashlight, "ACC_TLR");
        prefabNames.Add(AttachmentModel.AttachmentType.Silencer, "SILENCER_ASSAULT");
        prefabNames.Add(AttachmentModel.AttachmentType.SilencerMP7, "SILENCER_PDW");
        prefabNames.Add(AttachmentModel.AttachmentType.SilencerPistol, "SILENCER_PISTOL");
    }

    public void Initialize()
    {
        foreach (KeyValuePair<AttachmentModel.AttachmentType, string> pair in prefabNames)
        {
            AttachmentModel.AttachmentType type = pair.Key;
            GameObject prefab = GetPrefab(type);
            if (prefab == null)
            {
                continue;
            }

            Transform point = GetAttachmentPoint(type);
            if (point == null)
            {
                continue;
            }

            // Types lacking a prefab or a mount were skipped above. The copy is parented to the
            // mount and its local position, rotation and scale are reset so it sits exactly on the
            // mount.
            GameObject obj = Instantiate(prefab) as GameObject;
            obj.transform.parent = point;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
        }
    }

    public void Refresh(WeaponModel model)
    {
        // Iron sights start hidden, so they show only when the Irons flag is set in this call.
        HideIronSight();
        for (int i = 0; i < model.hasAttachment.Length; ++i)
        {

            // The array index is cast straight to the enum, so hasAttachment must follow the
            // enum's numeric order.
            AttachmentModel.AttachmentType type = (AttachmentModel.AttachmentType)i;
            bool use = model.hasAttachment[i];
            // A set Irons flag never toggles a mount. An unset one falls through and deactivates
            // any IRONS mount, like other types.
            if (use == true && type == AttachmentModel.AttachmentType.Irons)
            {
                ShowIronSight();
                continue;
            }

            Transform point = GetAttachmentPoint(type);
            if (point == null)
            {
                continue;
            }

            // Activating the mount recursively also toggles the copy that Initialize placed under
            // it.
            point.gameObject.SetActiveRecursively(use);
        }
    }

    GameObject GetPrefab(AttachmentModel.AttachmentType attachment)
    {
        if (!prefabNames.ContainsKey(attachment))
        {
            return null;
        }

        string prefabName = prefabPrefix + prefabNames[attachment];

        // Compares this GameObject's own name. Only on that object is the assault silencer prefab
        // name swapped for the sniper one, while the mount is still looked up under the assault
        // name.
        if(name == "M110_HUD")
        {
            prefabName = prefabName.Replace("SILENCER_ASSAULT", "SILENCER_SNIPER");
        }

        foreach (GameObject prefab in attachmentPrefabs)
        {
            if (prefab.name == prefabName)
            {
                return prefab;
            }
        }

        return null;
    }

    Transform GetAttachmentPoint(AttachmentModel.AttachmentType attachment)
    {
        if (!prefabNames.ContainsKey(attachment))
        {
            return null;
        }
        // Passing true includes inactive children, so mounts that Refresh disabled are still
        // found.
        Transform[] points = attachmentPointParent.GetComponentsInChildren<Transform>(true);
        string prefabName = prefabNames[attachment];
        foreach (Transform point in points)
        {
            if (point.name == prefabPrefix + prefabName)
            {
                return point;
            }
        }

        return null;
    }

    void HideIronSight()
    {
        // An empty ironSightsOn list skips both loops, which leaves ironSightsOff untouched as
        // well.
        if (ironSightsOn.Length == 0)
        {
            return;
        }
        foreach (GameObject ironSight in ironSightsOn)
        {
            ironSight.renderer.enabled = false;
        }
        foreach (GameObject ironSight in ironSightsOff)
        {
            ironSight.renderer.enabled = true;
        }
    }

    void ShowIronSight()
    {
        if (ironSightsOn.Length == 0)
        {
            return;
        }
        foreach (GameObject ironSight in ironSightsOn)
        {
            ironSight.renderer.enabled = true;
        }
        foreach (GameObject ironSight in ironSightsOff)
        {
            ironSight.renderer.enabled = false;
        }
    }
}
