using UnityEngine;

public class CreateDummyLabels : MonoBehaviour {

	public GameObject labelPrefab; // Drag and Drop LabelName Template 
	public int dummyCount = 20;
	public bool tryReposition = true;
	
	// Use this for initialization
	void Start () {
		// Labels are made outside the grid, then parented with their scale kept, because parenting
		// would otherwise change it.
		for(int i = 0; i < dummyCount; i++){
			GameObject label = (GameObject) Instantiate(labelPrefab);
			UILabel llabel = label.GetComponent<UILabel>();
			
			// Safetyfirst :>
			if(llabel == null){
				// Only logs; the code continues and will throw on the next line.
				Debug.LogError("CreateDummyLabels.cs: Label Prefab is null");
			}
			
			// fix bug of Label.prefab transform
			Vector3 lscale = llabel.transform.localScale;
			llabel.transform.parent = transform;
			llabel.transform.localScale = lscale;
			
			llabel.text = "Dummy Label " + i; 
			
			// Synchronize with grid 
			UIDragObject dragComp = label.GetComponent<UIDragObject>();
			// Dragging a label moves the whole grid and not the single label.
			dragComp.target = transform;
		}
		
		if(tryReposition)
		{
			// Maybe it's already timely reposition by the title script... anyway try this
			// On android this seems to be too early...
			UIGrid grid = GetComponent<UIGrid>();
			
			if(grid != null)
			{
				grid.Reposition();
			}
		}
	}
}
