using UnityEngine;

public class SabotageUseProgress : MonoBehaviour {

	//procedurally builds the mesh for the sabotage use progress icon
	public BuildCircleMesh circle;
	
	bool m_sabotageUseEnabled = false;
	
	float m_timer = 0.0f;
	
	float m_timerMax;
	
	float m_displayDistance = 2.0f;

	void Start () {
		EventManager eventManager = EventManagerFactory.GetLocalPlayerEventManager();
		
		eventManager.AddListener<LocalEventSabotageUsage>(OnLocalEventSabotageUsage);
	}
	
	void Update () {
		
		if(!m_sabotageUseEnabled)
			return;
		
		m_timer += Time.deltaTime;
		
		//draw a 360 degree circle (from 0-1) over the course of the sabotage duration
		circle.endAngle = m_timer * 360f/m_timerMax;
		
		if(m_timer >= m_timerMax)
		{
			m_sabotageUseEnabled = false;
		}
	}
	
	// have the progress bar look at the camera
	void LateUpdate()
	{
		// skip while there is no main camera
		if(!Camera.main) return;
		
		transform.position = Camera.main.transform.position + Camera.main.transform.forward * m_displayDistance;
		transform.LookAt(Camera.main.transform);
	}
	
	void OnLocalEventSabotageUsage(LocalEventSabotageUsage e)
	{
		if(e.isActivate) 
		{
			m_sabotageUseEnabled = true;
			// Defusing uses neutralizationTime, planting uses bombPlantTime. Each activation
			// restarts the timer.
			m_timerMax = SabotageMode.GetIsBombPlanted() ? GameSettingsManager.neutralizationTime : GameSettingsManager.bombPlantTime;
		}
		else
		{
			m_sabotageUseEnabled = false;
		}
		
		m_timer = 0;
		circle.endAngle = 0;
	}
}
