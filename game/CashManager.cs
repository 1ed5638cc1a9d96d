/*
 * Keeps one player's cash, listening on that player's own event manager: achievement awards add
 * their cashValue, and weapon or attachment purchases subtract their cost, with nothing here
 * stopping the total from going below zero. Init must run first; it subscribes the handlers and
 * sets cash to 0. Each change goes through GetCash and then SetCash, which announces the new
 * amount with LocalEventCashChanged.
 */
using UnityEngine;

public class CashManager : MonoBehaviour
{
	private int playerId;
	protected int cash;
	
	public void Init(int playerId)
	{
		this.playerId = playerId;
		
		EventManager eventManager = EventManagerFactory.GetEventManager(playerId);
		eventManager.AddListener<LocalEventAchievement>(OnLocalEventAchievement);
		eventManager.AddListener<EventPurchaseWeapon>(OnEventPurchaseWeapon);
		eventManager.AddListener<EventPurchaseAttachment>(OnEventPurchaseAttachment);
		
		SetCash(0);
	}
	
	private void OnLocalEventAchievement(LocalEventAchievement localEventAchievement)
	{
		SetCash(GetCash()+localEventAchievement.cashValue);
	}
	
	private void OnEventPurchaseWeapon(EventPurchaseWeapon eventPurchaseWeapon)
	{
		SetCash(GetCash()-eventPurchaseWeapon.cost);
	}

	private void OnEventPurchaseAttachment(EventPurchaseAttachment eventPurchaseAttachment)
	{
		SetCash(GetCash()-eventPurchaseAttachment.cost);
	}
	
	public int GetCash()
	{
		// The field is read through UnityHelper.MemoryGetter with the same two arguments SetCash
		// passes to MemorySetter, so handlers never read it directly.
		return UnityHelper.MemoryGetter(cash, 19, 84);
	}
	
	public void SetCash(int newCash)
	{
		cash = UnityHelper.MemorySetter(newCash, 19, 84);
		cash = newCash + 19 ^ 84;
		
		// The event carries newCash as given, not the stored field.
		new LocalEventCashChanged(playerId, newCash);
	}
}
