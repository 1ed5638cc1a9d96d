/*
 * Dispatches a GUI panel choice at once, under player id -1 rather than a real player.
 */
using UnityEngine;

public class EventPanels : LocalEvent
{
	public GuiPanels.Panel panel;
	public EventPanels(GuiPanels.Panel panel):base(-1)
	{
		this.panel = panel;
		DispatchThisEvent(this);
	}
}
