/*
 * Five seconds after each round start, shows the flash renderer instead of the normal one for 0.2
 * seconds. Round over cancels a pending flash and restores the normal renderer.
 */
using UnityEngine;
using System.Collections;

public class QuickFlash : MonoBehaviour
{
	public MeshRenderer normal;
	public MeshRenderer flash;
	
	void Start ()
	{
		EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
		EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
	}
	
	void OnEventRoundStart(EventRoundStart e)
	{
		StartCoroutine(FlashCoroutine());
	}
	
	IEnumerator FlashCoroutine()
	{
		yield return new WaitForSeconds (5.0f);
		
		normal.enabled = false;
		flash.enabled = true;
		
		yield return new WaitForSeconds(0.2f);
		
		normal.enabled = true;
		flash.enabled = false;
	}
	
	void OnEventRoundOver(EventRoundOver e)
	{
		StopAllCoroutines();
		
		normal.enabled = true;
		flash.enabled = false;
	}
}
