/*
 * Downloads a text file of tips, one per line, shuffles them, then cycles them on a label while
 * the object is active, fading each in for tipChangeTime and out for tipFadeTime.
 */
using UnityEngine;
using System.Collections;

public class TipsWindow : MonoBehaviour
{
	private string[] strs;
	public UILabel tipsLabel;
	public Color disabledColor;
	public Color enabledColor;
	public float tipFadeTime = 0.5f;
	public float tipChangeTime = 10;
	
	private IEnumerator Start()
	{
		yield return StartCoroutine(LoadTipsCoroutine());
		// On a failed download strs stays null, so no tip is ever shown.
		if(strs != null && strs.Length > 0)
		{
			Shuffle(strs);
			
			// display
			int strIndex = 0;
			while(gameObject.activeSelf)
			{
				tipsLabel.text = strs[strIndex];
				// Wraps around, e.g. with 3 tips the index runs 0, 1, 2, 0.
				strIndex = (strIndex+1)%strs.Length;
				
				TweenColor.Begin(tipsLabel.gameObject, tipFadeTime, enabledColor);
				yield return new WaitForSeconds(tipChangeTime);
				
				TweenColor.Begin(tipsLabel.gameObject, tipFadeTime, disabledColor);
				yield return new WaitForSeconds(tipFadeTime);
			}
		}
	}
	
	private IEnumerator LoadTipsCoroutine()
	{
		string downloadLocation = DomainHelper.MakeUrlUnique(GetTipsDownloadLocation());
		
		WWW www = new WWW(downloadLocation);
		
		yield return www;
		
		if(www.error == null)
		{
			// Both separators are listed so Windows and Unix line endings split alike; blank lines
			// are dropped.
			strs = www.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		}
		else
		{
			Debug.Log("Hints could not be loaded");
		}
	}
	
	private static string GetTipsDownloadLocation()
	{
		if (Application.isEditor)
			return "file://" + Application.dataPath + "/../Dist/staging/Properties/Tips.txt";
		else
			return Application.dataPath + "/Properties/Tips.txt";
	}
	
	
    /// <summary>
    /// Fisher–Yates shuffle: Range gets the old n as its exclusive bound, so k may equal the
    /// decremented n, e.g. for length 3 the first swap puts any of indexes 0 to 2 at index 2.
    /// </summary>
    public static void Shuffle<T>(T[] array)
    {
        int n = array.Length;

        while (n > 1)
        {
            int k = Random.Range(0, n--);
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;   
        }
    }
}
