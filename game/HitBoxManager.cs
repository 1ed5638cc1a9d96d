/*
 * Static registry of HitBox components, matched by the player id each reports, used to switch
 * their colliders on or off as a group and to move one player's boxes.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitBoxManager : MonoBehaviour
{
    private static List<HitBox> hitBoxes = new List<HitBox>();
    #region publics
    /// <summary>
    /// Enables every registered collider except those of exceptPlayerId; it never disables any.
    /// </summary>
    public static void TurnOnAllExcept(int exceptPlayerId)
    {
        foreach (HitBox hitBox in hitBoxes)
        {
            if (hitBox.GetPlayerId() != exceptPlayerId)
            {
                hitBox.collider.enabled = true;
            }
        }
    }

    public static void TurnOffAll()
    {
        foreach (HitBox hitBox in hitBoxes)
        {
            hitBox.collider.enabled = false;
        }
    }

    /// <summary>
    /// Duplicates are not checked, and each Remove call takes out one entry; registering or
    /// unregistering while one of these loops runs throws InvalidOperationException.
    /// </summary>
    public static void RegisterHitBox(HitBox hitBox)
    {
        hitBoxes.Add(hitBox);
    }

    public static void UnregisterHitBox(HitBox hitBox)
    {
        hitBoxes.Remove(hitBox);
    }

    public static void UpdateHitBoxPositions(int playerId)
    {
        foreach (HitBox hitBox in hitBoxes)
        {
            if (hitBox.GetPlayerId() == playerId)
            {
                hitBox.UpdatePosition();
            }
        }
    }
    #endregion
}
