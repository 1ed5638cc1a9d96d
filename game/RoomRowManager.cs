/*
 * Pools row objects. GetRow takes the first free row and moves it under usedParent, first filling
 * an empty pool with 100 inactive prefab copies. RemoveRow returns a row to the end of the pool,
 * reparents it and deactivates it; GetRow never activates rows itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomRowManager : MonoBehaviour 
{

	public UIFont font;
	
	public GameObject rowPrefab;
	
	public Transform usedParent;
	
	public Transform availableParent;
	
	private List<GameObject> rowList = new List<GameObject>();

	public GameObject GetRow()
	{
		if(rowList.Count == 0)
		{
			for(int i = 0; i < 100; ++i)
			{
				GameObject newRow = NGUITools.AddChild(availableParent.gameObject, rowPrefab);
				newRow.SetActiveRecursively(false);
				rowList.Add(newRow);
			}
		}
		
		GameObject row = rowList[0];
		rowList.RemoveAt(0);
		
		row.transform.parent = usedParent;
		
		return row;
	}
	
	public void RemoveRow(GameObject rowToRemove)
	{
		rowList.Add(rowToRemove);
			
		rowToRemove.transform.parent = availableParent;
		rowToRemove.SetActiveRecursively(false);
		
	}
}
