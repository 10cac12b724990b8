using UnityEngine;

/// <summary>
/// One of several trigger volumes under a Spawn_Script; characters spawn when the first one is
/// entered and are removed when the last one is left.
/// </summary>
public class CompoundTrigger : MonoBehaviour {
	
	//Bool, Tells if player is within the compoundSpawnRadius
	public bool inTrigger;
	//Local Game Objects
	//SpawnScript componenet
	private Spawn_Script spawnScript;
	// Use this for initialization
	void Start () {
		//Finds the spawn script on the parent
		spawnScript = transform.parent.GetComponent<Spawn_Script>();
		// Spawn_Script checks this flag on all triggers to see whether anyone is still inside.
		inTrigger = false;
	}
	
	/*Void OnTriggerEnter
	 * 
	 * Happens upon Trigger activation, calls the spawn method if no one was in a trigger yet
	 * 
	 */
	private void OnTriggerEnter () {
		// The check runs before this trigger sets its own flag, so it sees only the other
		// triggers.
		if (!spawnScript.InCompoundTrigger ()) {
			// Spawns only on entering the first occupied trigger; moving between overlapping
			// triggers does not spawn again.
			spawnScript.SpawnGameObjects ();
		}
		// On exit the flag is cleared before the check, so this trigger does not count itself as
		// occupied.
		inTrigger = true;
	}
	
	/*Void OnTriggerExit
	 * 
	 * Happens upon trigger deactivation
	 * 
	 */
	private void OnTriggerExit () {
		//Bool, Sets local variable to false when exit trigger
		inTrigger = false;
		//if no one is in trigger
		if (!spawnScript.InCompoundTrigger()) {
			//Calls method to destroy gameObjects.
			spawnScript.DestroyGameObjects ();
		}
	}
}
