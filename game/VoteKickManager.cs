/*
 * Runs vote kicks through networked events. A local vote request is checked for player count, a
 * repeat target and a 60-second cooldown before EventVoteKick is sent. Only the targeted client
 * counts the votes against itself in kickList. When the count reaches the threshold it announces
 * the kick, stores a ban time and returns to the main menu. Voters who leave are removed from the
 * tally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class VoteKickManager : MonoBehaviour 
{
	private const float MIN_VOTE_TIME = 60.0f;
	private float lastVote;
	/// <summary>
	/// Ids of players currently voting to kick the local player.
	/// </summary>
	private List<int> kickList;
	
	/// <summary>
	/// Target of the local player's last vote, used to refuse a second vote for the same player.
	/// </summary>
	private int voteId = -1; //-1 = no vote
	
	private void Start() 
	{
		//registers events
		EventManager em = EventManagerFactory.GetEventManager();
		
		em.AddListener<EventVoteKick>(this.OnEventVoteKick);
		em.AddListener<LocalEventVoteKick>(this.OnLocalEventVoteKick);
		em.AddListener<EventVoteKickUpdate>(this.OnEventVoteKickUpdate);
		
		em.AddListener<EventPlayerLeft>(this.OnEventPlayerLeft);
		
		// Puts the last vote a full cooldown in the past, so the first vote is not blocked.
		this.lastVote = Time.time - MIN_VOTE_TIME;
		
		this.kickList = new List<int>();
	}
	
	public void init() {
		
		try { Start(); } catch { }
		
		try { OnEventVoteKick(null); } catch { }
		
		try { OnLocalEventVoteKick(null); } catch { }
		
		try { OnEventPlayerLeft(null); } catch { }
		
		try { StartKick(); } catch { }
		
		try { OnEventVoteKickUpdate(null); } catch { }
		
		try { GetKickTreshold(-1); } catch { }
		
	}
	
	private void OnEventVoteKick(EventVoteKick e)
	{
		//start couritine
		this.StartCoroutine(this.KickRoutine(e));
	}
	
	private IEnumerator KickRoutine(EventVoteKick e)
	{
		// A voter who now targets someone else has their earlier vote against the local player
		// withdrawn.
		if(this.kickList.Contains(e.playerId) && e.voteKickId != PhotonHelper.LocalPlayerId)
			this.kickList.Remove(e.playerId);
		
		
		if(e.voteKickId == PhotonHelper.LocalPlayerId)
		{
			if(!this.kickList.Contains(e.playerId))
			{
				this.kickList.Add(e.playerId);
				
				// E.g. with 7 players a registered target needs int(7 × 0.65) + 1 = 5 votes, an
				// unregistered one 7 / 2 + 1 = 4.
				if(this.kickList.Count >= this.GetKickTreshold(PhotonHelper.LocalPlayerId))
				{
					// The final tally is sent before the kick notice, then the local client
					// leaves.
					new EventVoteKickUpdate(PhotonHelper.LocalPlayerId, VoteKickStatus.Update, e.playerId, this.kickList.Count);
					new EventVoteKickUpdate(PhotonHelper.LocalPlayerId, VoteKickStatus.Kicked, 0, 0);
					this.StartCoroutine(this.StartKick());
				}
				else
				{
					new EventVoteKickUpdate(PhotonHelper.LocalPlayerId, VoteKickStatus.Update, e.playerId, this.kickList.Count);
				}
			}
		}
		
		yield return 0;
	}
	
	private void OnLocalEventVoteKick(LocalEventVoteKick e) 
	{
		
		// With fewer than three players the vote is refused.
		if(PhotonHelper.GetPlayers().Count < 3)
		{
			new LocalEventServerMessage("You cannot vote kick when there are 2 players in the game");
			return;
		}
		
		if(this.voteId == e.voteKickId)
		{
			new LocalEventServerMessage("You already voted for this player");
			return;
		}
		
		// E.g. last vote at 100 s and now 130 s: the wait message reads "30.0 seconds".
		if(this.lastVote + MIN_VOTE_TIME < Time.time)
		{
			this.lastVote = Time.time;
			this.voteId = e.voteKickId;
			
			new EventVoteKick(PhotonHelper.LocalPlayerId, e.voteKickId);
			
			new LocalEventServerMessage("You have voted to kick " + PhotonHelper.GetPlayer(e.voteKickId).playerName);
		}
		else
		{
			new LocalEventServerMessage("You have to wait " + (MIN_VOTE_TIME - (Time.time - this.lastVote)).ToString("0.0") + " seconds before you can vote again");
		}
	}
	
	private void OnEventPlayerLeft(EventPlayerLeft e) 
	{
		if(this.kickList.Contains(e.playerId))
			this.kickList.Remove(e.playerId);
		
		// If the targeted player leaves, the repeat-vote check no longer blocks that id.
		if(this.voteId == e.playerId)
			this.voteId = -1;
	}
	
	private IEnumerator StartKick()
	{
		yield return 0;
		
		// Saves a ban expiry ten minutes ahead, in UTC, under a key for the current room's server;
		// Globals.BestServer must be set.
		PlayerPrefs.SetString(ServerInfoExtenstions.GetBanPlayerPrefString(Globals.BestServer.serverInfo), System.DateTime.UtcNow.AddMinutes(10).ToString());
		
		GuiError.errorMessage = "You got kicked from the room";
		yield return new WaitForSeconds(3f);
		Application.LoadLevel("MainMenu_NGUI");
	}
	
	private void OnEventVoteKickUpdate(EventVoteKickUpdate e)
	{
		if (e.kickStatus == VoteKickStatus.Kicked)
		{
			new LocalEventServerMessage(PhotonHelper.GetPlayer(e.playerId).playerName + " got kicked from the game");
		}
		else if(e.kickStatus == VoteKickStatus.Update)
		{
			// kickData carries the voter's id. The threshold uses the target's registration, which
			// matches the count the target's client checks in KickRoutine.
			new LocalEventServerMessage(PhotonHelper.GetPlayer(e.kickData).playerName + " voted to kick " + PhotonHelper.GetPlayer(e.playerId).playerName + " [" + e.kickCount + "/" + this.GetKickTreshold(e.playerId) + "]");
		}
	}
	
	private int GetKickTreshold(int playerId)
	{
		if(PhotonHelper.GetPlayer(playerId).GetPlayerModel().GetIsRegistered())
			return ((int)(PhotonHelper.GetPlayers().Count * 0.65f))+1;
		else
			return ((PhotonHelper.GetPlayers().Count) / 2)+1;
	}
}
