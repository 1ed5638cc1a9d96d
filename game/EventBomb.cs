/*
 * Carries a bomb update for sabotage play (event type, planted flag, spot and timer) as a
 * Hashtable keyed by bytes 0 to 3. The value constructor dispatches at once, while the Hashtable
 * constructor only hands the table to the base. GetInfo and SetInfo must agree on keys and boxed
 * types.
 */
using System.Collections;
using UnityEngine;

public class EventBomb : NetworkEvent
{
	public SabotageMode.BombEventType eventType;
	public bool isBombPlanted;
	public byte sabotageSpotID;
	public float timer;

	public EventBomb(int playerId, Hashtable info) : base(playerId, info) { }

	public EventBomb (int playerId, SabotageMode.BombEventType eventType, bool isBombPlanted, byte sabotageSpotID, float timer) : base(playerId)
	{
		this.eventType = eventType;
		this.isBombPlanted = isBombPlanted;
		this.sabotageSpotID = sabotageSpotID;
		this.timer = timer;

		DispatchThisEvent(this);
	}

	public override void Dispatch()
	{
		DispatchThisEvent(this);
	}

	public override Hashtable GetInfo()
	{
		Hashtable s = new Hashtable();
		s.Add((byte)0, (byte)eventType);
		s.Add((byte)1, (byte)(isBombPlanted ? 1 : 0));
		s.Add((byte)2, sabotageSpotID);
		s.Add((byte)3, timer);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		eventType = (SabotageMode.BombEventType)((byte)newInfo[(byte)0]);
		// Only a stored 1 reads as planted; any other byte gives false.
		isBombPlanted = (byte)newInfo[(byte)1] == (byte)1;
		sabotageSpotID = (byte)newInfo[(byte)2];
		timer = (float)newInfo[(byte)3];
	}
}
