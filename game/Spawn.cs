using UnityEngine;
 
/// <summary>
/// Editor-only marker: a two-unit line shows the facing, and a sphere one unit above the point
/// marks it, blue normally and yellow when selected.
/// </summary>
public class Spawn : MonoBehaviour
{
	//these assets will only be rendered in editor
	public GameLogicTeam.Team team;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		
		//draw the orientation
		Gizmos.DrawLine(transform.position, transform.position + (transform.forward * 2.0f));
		
		
		// Draw a blue sphere at the transform's position
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(transform.position + new Vector3(0,1,0), 1f); 
		
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		
		//draw the orientation
		Gizmos.DrawLine(transform.position, transform.position + (transform.forward * 2.0f));
		
		
		// Draw a yellow sphere at the transform's position
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(transform.position + new Vector3(0,1,0), 1f); 
		
	}
}
