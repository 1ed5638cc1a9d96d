/*
 * Shows a small version label and, when the update check or the domain check fails, a pulsing box
 * that tells the player to reload. Start runs the domain check first and starts the CheckForUpdate
 * coroutine only if that check passes. A failure on either path hides mainMenuParentGO and clears
 * isUpToDate, which OnGUI reads to decide whether to draw the box.
 */
using UnityEngine;
using System.Collections;

public class GuiVersion : MonoBehaviour
{	
	public GameObject mainMenuParentGO;
	public GUISkin guiSkin;
	public Texture2D versionIcon;	
	
	public readonly GuiPanels.Panel panel;						
	
	private string latestVersion = null;
	private GUIContent versionContent = null;
	private bool isPirated = false;
	
	public bool isUpToDate = true;
	private float versionAlpha = 0.5f;
		
	private void Start()
	{						
		versionContent = new GUIContent();
		versionContent.text = "Version: " + Globals.gameStartedAt;
		// The tooltip works as a marker: OnGUI compares GUI.tooltip against it to tell when the
		// label is hovered.
		versionContent.tooltip = "VERSION";
		CheckIsPirated();
		if (!isPirated)
			{
			StartCoroutine(CheckForUpdate());		
			}
	}
	
	private void OnGUI()
	{
		GUI.skin = guiSkin;
		
		
		if (!isUpToDate || isPirated)
		{
			Rect boxRect = new Rect(Screen.width/2 - 130, Screen.height/2 - 70, 260, 170);
			boxRect = GuiPanels.PanelRect(panel, boxRect);
			
			// Subtle pulsing effect!
			GUIUtility.ScaleAroundPivot(new Vector2(1,1) + new Vector2(0.05f,0.05f) * Mathf.Sin(Time.time * 5f), new Vector2(boxRect.x + (boxRect.width / 2), boxRect.y + (boxRect.height / 2)));
			
			// The pulse scale set above ranges from 0.95 to 1.05 around the box centre, with a
			// period of about 1.26 seconds.
			GUILayout.BeginArea(boxRect, string.Empty, (GUIStyle)"box");
			GUILayout.Label(new GUIContent("A new version has been released!\n\nPlease refresh your browser to be updated to version " + latestVersion, versionIcon), (GUIStyle)"h1");
			GUILayout.Space(5);
			
			if (GUILayout.Button("Click here to visit\nwww.gameportal.example"))
			{
				Application.ExternalEval("top.location.href = 'http://www.gameportal.example/BeGone/'");	
			}
			
			GUILayout.EndArea();		
		}
		
		// Clears the pulse scaling so the version label below is drawn at normal size.
		GUI.matrix = Matrix4x4.identity;
		GUI.color = new Color(1,1,1,versionAlpha);
		Rect versionRect = new Rect(0, Screen.height - 20, 130, 20);
		versionRect = GuiPanels.PanelRect(panel, versionRect);
		GUI.Box(versionRect, string.Empty);
			
		versionRect.x += 10;
		GUI.Button(versionRect, versionContent, new GUIStyle());
		
		if (Event.current.type == EventType.Repaint)
		{
			// Set during Repaint and applied through GUI.color on the next frame: fully opaque
			// while the label is hovered, half transparent otherwise.
			versionAlpha = GUI.tooltip == "VERSION" ? 1 : .5f;
		}
	}
	
	private IEnumerator CheckForUpdate()
    {
		string versionFilename = string.Empty;
		if (Application.isEditor)
		{
			versionFilename = "file://" + Application.dataPath + "/../Dist/staging/Version.txt";
		}
		else
		{
			versionFilename = Application.dataPath + "/Version.txt";
		}
		string url = DomainHelper.MakeUrlUnique(versionFilename);
		WWW www = new WWW(url);
	    yield return www;		
		if (www.error == null)
		{
			latestVersion = www.text;
			Debug.Log("Latest version: " + latestVersion + ", current version: " + Globals.gameStartedAt);
			// Any difference in the text, including extra whitespace, counts as a new version. An
			// empty file or a failed request leaves isUpToDate true.
			if (latestVersion != string.Empty && latestVersion != Globals.gameStartedAt)
			{
				isUpToDate = false;
				mainMenuParentGO.SetActiveRecursively(false);
				Console.Warning("New Version Available!");
			}
		}
		else
		{
			Debug.Log(www.error);
		}
    }
	
	private void CheckIsPirated()
	{
		isPirated = (BrandManager.GetPlayerDomain() == BrandManager.PlayerDomain.Unknown)  ? true : false;
		if (isPirated)
		{
			mainMenuParentGO.SetActiveRecursively(false);
			isUpToDate = false;
		}
	}
}
