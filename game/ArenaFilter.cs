/*
 * Builds the scrolling list of arena rows for choosing an arena. Start runs as a coroutine: it
 * empties the grid, waits frame by frame until ArenaManager reports thumbnails downloaded, then
 * adds one row per arena. Each row gets its own material showing the arena preview, the arena
 * name, the parent drag panel and this transform as its checkbox radio group. The static
 * currentArenaModel starts as the first arena, and ArenaFilterRow overwrites it when a row is
 * chosen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArenaFilter : MonoBehaviour {

	#region INSPECTOR
	public ServerRoomManager serverRoomManager;
	public static ArenaModel currentArenaModel;
	public GameObject arenaFilterRowPrefab;
	#endregion

	#region PRIVATE
	private UIGrid myGrid;
	private UIDraggablePanel draggablePanel;
	#endregion

	// Use this for initialization
	IEnumerator Start () {
		this.myGrid = GetComponent<UIGrid>();

		this.draggablePanel = transform.parent.GetComponent<UIDraggablePanel> ();

		this.ClearList ();

		while (!ArenaManager.thumbnailsDownloaded) {
			// Yielding 0 resumes the coroutine on the next frame.
			yield return 0;
		}

		this.PopulateList ();
	}

	private void ClearList() {
		// Clearing the list
		while (transform.childCount > 0) {
			Transform child = transform.GetChild(0);
			// Destroy only takes effect at the end of the frame, so the child is detached first;
			// otherwise childCount would not drop and the loop would never end.
			child.parent = null;
			Destroy(child.gameObject);
		}
	}

	private void PopulateList () {
		List<ArenaModel> arenaModels = ArenaManager.GetArenas ();

		// An empty arena list makes this index throw.
		currentArenaModel = arenaModels [0];

		foreach (ArenaModel arenaModel in arenaModels) {
			// Setup prefab
			GameObject arenaFilterRow = NGUITools.AddChild (this.gameObject, arenaFilterRowPrefab);

			// Setting up Texture (UITextture)
			UITexture uiTexture = arenaFilterRow.GetComponentInChildren<UITexture> ();
			// Each row gets its own material copy, so setting its preview texture leaves the other
			// rows unchanged.
			Material newUiTextureMaterial = new Material (uiTexture.material);
			newUiTextureMaterial.mainTexture = arenaModel.preview;
			uiTexture.material = newUiTextureMaterial;

			// Setting up Label (UILabel)
			UILabel uiLabel = arenaFilterRow.GetComponentInChildren<UILabel> ();
			uiLabel.text = arenaModel.name;

			// Setting up Draggable Contents
			UIDragPanelContents[] dragPanelContentsArray = arenaFilterRow.GetComponentsInChildren<UIDragPanelContents>();
			foreach (UIDragPanelContents dragPanelContents in dragPanelContentsArray) {
				dragPanelContents.draggablePanel = this.draggablePanel;
			}

			// Settings Up Checkbox
			UICheckbox checkBox = arenaFilterRow.GetComponentInChildren<UICheckbox>();
			checkBox.radioButtonRoot = this.transform;

			// Copying ArenaModel to ArenaFilterRow
			ArenaFilterRow arenaFilterRowComponent = arenaFilterRow.GetComponent<ArenaFilterRow> ();
			arenaFilterRowComponent.arenaModel = arenaModel;
			arenaFilterRowComponent.serverRoomManager = this.serverRoomManager;
		}

		// Need to reset the grid layout
		this.myGrid.Reposition ();

	}
}
