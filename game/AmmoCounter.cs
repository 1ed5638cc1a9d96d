/*
 * Drives a two-digit seven-segment readout of the local player's magazine ammo. Start builds a
 * table listing, for each segment, the digits that light it. OnEnable takes the current weapon
 * from the local player. Update polls the rounds left, and only when the count changes it splits
 * the count into tens and units, tints the digit material by how full the magazine is, and lights
 * each segment through SetDigit.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmmoCounter : MonoBehaviour
{
    public Material digitMaterial;
    public Renderer[] digit1;
    public Renderer[] digit2;

    //for each of the 7 segments, the digits that light it
    List<int>[] digits = new List<int>[7];

    WeaponModel _currentWeaponModel;

    /// <summary>
    /// Last count drawn. Resetting it to -1 makes the next Update repaint for any non-negative
    /// count.
    /// </summary>
    int last = -1;

    void Start()
    {
        digits[0] = new List<int>();
        digits[1] = new List<int>();
        digits[2] = new List<int>();
        digits[3] = new List<int>();
        digits[4] = new List<int>();
        digits[5] = new List<int>();
        digits[6] = new List<int>();

        digits[0].AddRange(new int[] { 0, 2, 3, 5, 6, 7, 8, 9 });
        digits[1].AddRange(new int[] { 0, 4, 5, 6, 8, 9 });
        digits[2].AddRange(new int[] { 0, 1, 2, 3, 4, 7, 8, 9 });
        digits[3].AddRange(new int[] { 2, 3, 4, 5, 6, 8, 9 });
        digits[4].AddRange(new int[] { 0, 2, 6, 8 });
        digits[5].AddRange(new int[] { 0, 1, 3, 4, 5, 6, 7, 8, 9 });
        digits[6].AddRange(new int[] { 0, 2, 3, 5, 6, 8, 9 });

    }

    void OnEnable()
    {
        if (PhotonHelper.LocalPlayer == null)
            return;

        WeaponManager weaponManager = PhotonHelper.LocalPlayer.GetWeaponManager();
        if (weaponManager != null)
        {
            _currentWeaponModel = weaponManager.GetCurrentWeapon();
        }

        last = -1;
    }



    // Update is called once per frame
    void Update()
    {
        if (_currentWeaponModel == null)
            return;

        int ammoRemaining = _currentWeaponModel.GetMagazineAmmoRemaining();

        if (last == ammoRemaining)
            return;

        last = ammoRemaining;


        // Integer division already drops the units. The clamps cap counts above 99, so 123 shows
        // as 9 and 3, and negative counts show as 0 and 0.
        int fDigit = Mathf.Clamp(Mathf.FloorToInt(ammoRemaining / 10), 0, 9);
        int sDigit = Mathf.Clamp(Mathf.FloorToInt(ammoRemaining % 10), 0, 9);

        // This check comes first, so a full magazine is green even when capacity is 1. With
        // capacity 30, 3 or fewer rounds turn red and 4 to 29 turn yellow.
        if (ammoRemaining == _currentWeaponModel.GetMagazineAmmoCapacity())
        {
            digitMaterial.color = Color.green;
        }
        else if (ammoRemaining == 1 ||
            ammoRemaining <= (float)_currentWeaponModel.GetMagazineAmmoCapacity() * 0.1f)
        {
            digitMaterial.color = Color.red;
        }
        else
        {
            digitMaterial.color = Color.yellow;
        }

        SetDigit(digit1, fDigit);
        SetDigit(digit2, sDigit);
    }

    void SetDigit(Renderer[] digit, int digIndex)
    {
        // Each digit array needs at least 7 renderers, where element i is segment i of the table.
        for (int i = 0; i < 7; ++i)
        {
            digit[i].enabled = (digits[i].Contains(digIndex));
        }
    }
}
