/*
 * Base for option-bound controls: at Start it registers the subclass's SetValue under optionName,
 * then calls Initialize.
 */
using UnityEngine;

public abstract class NBindBase : MonoBehaviour {
	
	protected OptionManager _optionManager;
	
	public string optionName;
	
	private void Start(){
		_optionManager = OptionManager.GetInstance();
		_optionManager.AttachFunction(optionName, gameObject, "SetValue");
		Initialize();
	}

	public abstract void Initialize();
}
