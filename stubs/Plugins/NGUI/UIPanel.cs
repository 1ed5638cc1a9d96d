// Stand-in for NGUI 2.x UIPanel, UIDraggablePanel, UIDragPanelContents, UIDragObject, UICamera (state only).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UIDraggablePanel : MonoBehaviour
{
	Vector3 mStartPos;
	bool mStarted;

	void Awake()
	{
		mStartPos = transform.localPosition;
		mStarted = true;
	}

	// Scrolls back to where the panel began (no clipping bounds here).
	public void ResetPosition()
	{
		if (mStarted) transform.localPosition = mStartPos;
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

public class UIDragObject : MonoBehaviour
{
	public Transform target;
}

public class UICamera : MonoBehaviour
{
	// -1 left mouse button, -2 right, -3 middle; touches count from 0.
	public static int currentTouchID = -1;
}
