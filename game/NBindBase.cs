using UnityEngine;

public abstract class NBindBase : MonoBehaviour {
	
	protected OptionManager _dataManager;
	
	public string optionName;
	
	/// <summary>
	/// The manager is told to call SetValue on this object whenever the option changes; Initialize
	/// then fetches the control.
	/// </summary>
	private void Start(){
		_dataManager = OptionManager.GetInstance();
		_dataManager.AttachFunction(optionName, gameObject, "SetValue");
		Initialize();
	}

	public abstract void Initialize();
}
