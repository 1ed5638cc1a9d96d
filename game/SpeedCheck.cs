using System;
using UnityEngine;
 
public class SpeedCheck : MonoBehaviour {
	
	private DateTime lastTime;
	
	private bool first = true;
	
	/// <summary>
	/// Expected seconds between checks.
	/// </summary>
	private readonly int SECONDS = 10;
	
	private void Start() 
	{
		this.InvokeRepeating("DoCheck", 10f, this.SECONDS);
		
		//registers events
		EventManagerFactory.GetEventManager().AddListener<LocalEventDoorClosed>(this.OnLocalEventDoorClosed);
	}
	
	public void Init()
	{
		Start();
		
		DoCheck();
		
		OnLocalEventDoorClosed(null);
	}
	
	private void DoCheck()
	{
		//ignore the first round due to asset loading, etc.
		if(this.first == true) { this.lastTime = DateTime.Now; this.first = false; return; }
		
		DateTime now = DateTime.Now;
		
		// If fewer than SECONDS - 1 wall-clock seconds passed between two repeats, the game clock
		// is running faster than real time; 8 s elapsed fails the check.
		double diff = (now - this.lastTime).TotalSeconds ;
		
		// if time modification > something sec
		if ( (diff + 1) < SECONDS && PhotonHelper.IsMasterPlayer())
		{
			// suicide
			EventDeath e = new EventDeath(PhotonHelper.LocalPlayerId, PhotonHelper.LocalPlayerId, EventPlayerDamage.DamageTypes.Suicide, WeaponModel.WeaponType.None);
		}
		
		this.lastTime = now;
	}
	
	private void OnLocalEventDoorClosed(LocalEventDoorClosed e) 
	{
		// Init passes null, so a null event only returns.
		if(e == null) return; //it was a manual invoke
		
		GuiError.errorMessage = "An error occured while playing the game";
		
		// go back to main menu
		Application.LoadLevel("MainMenu_NGUI");
		
	}
}
