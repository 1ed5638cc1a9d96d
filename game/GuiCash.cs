/*
 * Shows the player's cash total and a floating message for each cash change. It listens on the
 * local player's event manager for achievements, weapon and attachment purchases and cash updates,
 * and on the global manager for the HUD toggle. The total text changes only on
 * LocalEventCashChanged. Achievements and purchases instead flash the highlight, play a sound and
 * add a GuiCashMessage child, after pushing the older messages upward.
 */
using System.Collections;
using UnityEngine;
 
public class GuiCash : MonoBehaviour
{
	public GUISkin guiSkin;
	public GUIText cashGuiText;
	public GUIText cashGuiTextShadow;
	
	protected Rect cashRect;
	protected string cashString = "$0";
	
	/// <summary>
	/// Seconds each spawned message stays up before its fade-out starts.
	/// </summary>
	private const float MAX_TIME_TO_LIVE = 8;
	/// <summary>
	/// The tween in UpdateCashDisplay names this field by string, so the field name and that key
	/// must stay the same.
	/// </summary>
	private float cashHighlightAlpha = 0.5f;
	
	private void Start()
	{
		
		EventManager em = EventManagerFactory.GetLocalPlayerEventManager();
		em.AddListener<EventPurchaseWeapon>(this.OnEventPurchaseWeapon);
		em.AddListener<LocalEventAchievement>(this.OnLocalEventAchievement);
		em.AddListener<LocalEventCashChanged>(this.OnLocalEventCashChanged);
		em.AddListener<EventPurchaseAttachment>(this.OnEventPurchaseAttachment);
		
		EventManagerFactory.GetEventManager().AddListener<EventGameplayOption>(this.OnEventGameplayOption);
		
		this.cashGuiTextShadow.material.color = Color.black;
	}
	
	private void OnLocalEventAchievement(LocalEventAchievement e)
	{
		this.UpdateCashDisplay(e.cashValue, e.message);
	}
	
	private void OnEventPurchaseWeapon(EventPurchaseWeapon e)
	{
		// The cost is negated so a purchase shows as a loss, e.g. cost 500 gives "-$500 Purchased
		// Weapon".
		this.UpdateCashDisplay(- e.cost, "Purchased Weapon");
	}
	
	private void OnEventPurchaseAttachment(EventPurchaseAttachment e)
	{
		this.UpdateCashDisplay(- e.cost, "Purchased Attachment");
	}
	
	private void OnLocalEventCashChanged(LocalEventCashChanged e)
	{
		this.UpdateCashString(e.newCash);
	}
	
	private void OnEventGameplayOption(EventGameplayOption e)
	{
		if(e.key == "ShowHud")
		{
			// The option value is compared with true.ToString(), that is "True"; any other string
			// hides the parent object holding both cash texts.
			this.cashGuiText.transform.parent.gameObject.SetActive(e.value == true.ToString());
		}
	}
	
	private void UpdateCashDisplay(int amount, string cashChangeMessage)
	{
		// A zero change gives no flash, sound or message.
		if(amount == 0)
			return;
		
		// The highlight jumps to 1, then eases back to 0.5 over half a second.
		this.cashHighlightAlpha = 1;
		Hashtable aniMateHashtable = new Hashtable();
		aniMateHashtable.Add("cashHighlightAlpha", 0.5f);
		aniMateHashtable.Add("easing", typeof(QuadraticEasing));
		aniMateHashtable.Add("direction", EasingType.InOut);
		Ani.Mate.To(this, 0.5f, aniMateHashtable);
		
		// Update cash message for GuiCashMessage display.
		this.audio.Play();
		// Reaches this object and its children, so every existing GuiCashMessage moves up before
		// the new one appears at the bottom row.
		this.BroadcastMessage("IncreaseMessageOffset", SendMessageOptions.DontRequireReceiver);
		
		GameObject instantiatedObject = new GameObject("CashMessage");
		instantiatedObject.transform.parent = this.gameObject.transform;
		GuiCashMessage instantiatedObjectScript = (GuiCashMessage) instantiatedObject.AddComponent(typeof(GuiCashMessage));
		instantiatedObjectScript.guiSkin = guiSkin;
		instantiatedObjectScript.timeToLive = MAX_TIME_TO_LIVE;
		instantiatedObjectScript.message = "";
		
		// The "#,##0" format groups thousands, e.g. -1500 becomes "-$1,500".
		if (amount > 0)
			instantiatedObjectScript.message = instantiatedObjectScript.message + "+$" + amount.ToString("#,##0");
		else
			instantiatedObjectScript.message = instantiatedObjectScript.message + "-$" + (-amount).ToString("#,##0");
			
		instantiatedObjectScript.message = instantiatedObjectScript.message + " " + cashChangeMessage;
	}	
	
	/// <summary>
	/// The total is replaced outright with the given value, e.g. 12000 shows "$12,000" in both the
	/// text and its shadow.
	/// </summary>
	private void UpdateCashString(int newCash)
	{
		this.cashString = "$" + newCash.ToString("#,##0");
		this.cashGuiText.text = this.cashString;
		this.cashGuiTextShadow.text = this.cashString;
	}
}
