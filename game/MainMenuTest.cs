/*
 * Component with an empty Start; adding it changes nothing.
 */
using UnityEngine;

public class MainMenuTest : MonoBehaviour
{			
	void Start()
	{					
	}	
}
