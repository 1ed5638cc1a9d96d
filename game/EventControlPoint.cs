/*
 * Carries a control point update (event type, point, capturing team and timer) as a byte-keyed
 * Hashtable with keys 0 to 3. Building it from values dispatches it immediately; building it from
 * a table leaves that to the base.
 */
using System.Collections;
using UnityEngine;

public class EventControlPoint : NetworkEvent
{
	public ControlPointMode.ControlPointEventType eventType;
	public byte controlPointID;
	public byte captureTeam;
	public float timer;

	public EventControlPoint(int playerId, Hashtable info) : base(playerId, info) { }

	public EventControlPoint (int playerId, ControlPointMode.ControlPointEventType eventType, byte controlPointID, byte captureTeam, float timer) : base(playerId)
	{
		this.eventType = eventType;
		this.controlPointID = controlPointID;
		this.captureTeam = captureTeam;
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
		s.Add((byte)1, controlPointID);
		s.Add((byte)2, captureTeam);
		s.Add((byte)3, timer);
		return s;
	}

	public override void SetInfo(Hashtable newInfo)
	{
		// Each entry is unboxed with the exact type GetInfo stored: byte for the enum and ids,
		// float for the timer. Any other boxed type throws InvalidCastException.
		eventType = (ControlPointMode.ControlPointEventType)((byte)newInfo[(byte)0]);
		controlPointID = (byte)newInfo[(byte)1];
		captureTeam = (byte)newInfo[(byte)2];
		timer = (float)newInfo[(byte)3];
	}
}
