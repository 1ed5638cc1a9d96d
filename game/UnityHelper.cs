/*
 * Static helpers for Unity objects: recursive layer and transform copying, child lookup, string
 * joining, countdown formatting, and paired functions that store integers and floats in an encoded
 * form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class UnityHelper
{
    public static void SetLayerRecursively(GameObject pObject, int pLayerId)
    {
        pObject.layer = pLayerId;
 
        // Iterating a Transform yields its direct children, so the recursion reaches every
        // descendant.
        foreach (Transform iTransform in pObject.transform)
        {
            SetLayerRecursively(iTransform.gameObject, pLayerId);
        }
    }

    public static string Implode(List<string> pList, string pGlue)
    {
        string lString = string.Empty;

        foreach (string lElement in pList)
        {
            // Glue is skipped while the result is still empty, so leading empty strings add none:
            // "" then "a" joined with "," gives "a".
            if (lString != string.Empty)
            {
                lString += pGlue;
            }

            lString += lElement;
        }

        return lString;
    }

    public static void CopyTransformRecursive(Transform pSource, Transform pDest)
    {
        // Copy transform
        pDest.localPosition = pSource.localPosition;
        pDest.localRotation = pSource.localRotation;

        // Walks the destination's children and matches each by name among the source's direct
        // children; destination children without a match keep their values.
        foreach (Transform childTransform in pDest)
        {
            Transform match = pSource.Find(childTransform.name);
            if (match)
            {
                CopyTransformRecursive(match, childTransform);
            }
        }
    }

    public static int MemoryGetter(int pCurrentValue, int pRealContent, int pObsToUn)
    {
        int lRealValue = (pObsToUn ^ pCurrentValue) - pRealContent;

        if (pRealContent == pObsToUn)
        {
            int rr = UnityEngine.Random.Range(0, 10);
        }

        return lRealValue;
    }

    /// <summary>
    /// Setter and getter invert each other, and + binds before ^: value 5, content 3, key 6 stores
    /// (5+3)^6 = 14, and the getter gives (6^14)-3 = 5.
    /// </summary>
    public static int MemorySetter(int pRealValue, int pRealContent, int pObsToUn)
    {
        int lCurrentValue = pRealValue + pRealContent ^ pObsToUn;

        if (pRealContent == pObsToUn)
        {
            int rr = UnityEngine.Random.Range(0, 10);
        }

        return lCurrentValue;
    }

    public static float MemoryGetter(float pCurrentValue, int pRealContent, int pObsToUn)
    {
        int lCurrentValue = (pObsToUn ^ (int)pCurrentValue) - pRealContent;
        return (float)lCurrentValue / 10000f;
    }

    /// <summary>
    /// Floats are kept as whole ten-thousandths, so 1.23456 comes back as 1.2345.
    /// </summary>
    public static float MemorySetter(float pRealValue, int pRealContent, int pObsToUn)
    {
        int lRealValue = (int)(pRealValue * 10000f);
        return lRealValue + pRealContent ^ pObsToUn;
    }

    public static string FormatCountdown(float pCountdown)
    {
        int wholeSeconds = (int) Mathf.Floor(pCountdown);
        int minutes = wholeSeconds / 60;
        int seconds = wholeSeconds - minutes * 60;
        int fraction = (int) ((pCountdown - Mathf.Floor(pCountdown)) * 100);

        string text = string.Empty;

        // From 10 seconds up the text is m:ss, so 75.5 gives 1:15; below that it is seconds with
        // two decimals, so 7.5 gives 7.50.
        if (pCountdown >= 10f)
        {
            text = minutes.ToString("0") + ":" + seconds.ToString("00");
        }
        else
        {
            text = seconds + "." + fraction.ToString("00");
        }

        return text;
    }

    public static Transform FindChildRecursive(Transform pTransformBase, string pName)
    {
        // The array includes pTransformBase itself, so a base with that name is returned first;
        // inactive children are left out.
        Transform[] children = pTransformBase.GetComponentsInChildren<Transform>();

        foreach (Transform child in children)
        {
            if (child.gameObject.name == pName)
            {
                return child;
            }
        }

        return null;
    }
}
