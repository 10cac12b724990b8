using UnityEngine;

/// <summary>
/// Turns its sibling Button script on only while something is inside this trigger.
/// </summary>
public class Button_Trigger : MonoBehaviour {
	
	//Local game objects (Objects instantiated from script)
	//Button script searched from parents children compnonents
	private Button buttonScript;
	//Ligh compnent sentched from parent childrem components
	private Light buttonLight;
	
	// Use this for initialization
	void Start () {
		//Local tranform
		Transform myTransform = transform;
		//For each parents children
		for (int iChild = 0; iChild < myTransform.parent.childCount; iChild++) {
			//If the parents child component is equal to Button
			if (myTransform.parent.GetChild (iChild).GetComponent <Button>()) {
				//Searches over the button component
				buttonScript = myTransform.parent.GetChild (iChild).GetComponent <Button>();
			}
			//If the parents child component is equal to Light
			else if (myTransform.parent.GetChild (iChild).GetComponent <Light> ()) {
				//Searches over the Light component
				buttonLight = myTransform.parent.GetChild (iChild).GetComponent <Light>();
			}
		}
		//Main Call, As triggers are initialized, turn the button script off
		EnableButtonElements (false);
	}

	/*Void OnTriggerEnter
	 * 
	 * Turns button elements back on
	 * 
	 */
	private void OnTriggerEnter () {
		//Calls method that enables the button script
		EnableButtonElements (true);
	}

	/*Void OnTriggerExit
	 * 
	 * Turns button elements back off
	 * 
	 */
	private void OnTriggerExit () {
		//Calls method that disables the button script
		EnableButtonElements (false);
	}
	
	/*Void EnableButtonElements
	 * 
	 * Enables the given Button to the condition provided
	 * 
	 * @param condition: the desired state, bool
	 * 
	 */
	private void EnableButtonElements (bool condition) {
		//Enables Button
		buttonScript.enabled = condition;
	}
}
