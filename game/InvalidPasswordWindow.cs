/*
 * Each time the object is enabled, its elements fade in, stay for aliveTime, fade out, and the
 * object then deactivates itself. With the defaults it is gone 2.5 seconds after enabling.
 */
using System.Collections;
using UnityEngine;

public class InvalidPasswordWindow : MonoBehaviour {
	
	public GameObject[] fadeOutElements;
	public float fadeInTime = 0.5f;
	public float aliveTime = 2f;
	public float fadeOutTime = 0.5f;
	
	public void OnEnable()
	{
		StartCoroutine(FadeOut());
	}
	
	IEnumerator FadeOut()
	{
		foreach(GameObject element in fadeOutElements)
		{
			TweenAlpha.Begin(element, fadeInTime, 0f, 1f);
		}
		
		yield return new WaitForSeconds(aliveTime);
		
		foreach(GameObject element in fadeOutElements)
		{
			TweenAlpha.Begin(element, fadeOutTime, 1f, 0f);
		}
		
		yield return new WaitForSeconds(fadeOutTime);
		
		gameObject.SetActive(false);
	}
}
