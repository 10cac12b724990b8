using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps a flat blob shadow under a character's hips, either every frame or once after a short
/// delay for still characters.
/// </summary>
public class BlobShadow : MonoBehaviour {

	/// <summary>
	/// Must be set in the inspector; PositionShadow reads it with no null check.
	/// </summary>
	public Transform characterHips;
	/// <summary>
	/// When false, the shadow is placed only once, 0.1 seconds after Start.
	/// </summary>
	public bool movingCharacter;
	
	//Local Game Objects
	private Transform myTransform;

	// Use this for initialization
	void Start () {
		// Waiting 0.1 seconds lets the character's first pose settle before a still character's
		// shadow is placed.
		myTransform = transform;
		//Waits for seconds by calling a single instance of a courutine
		StartCoroutine (WaitForPositioning (0.1f));
	}
	
	// Update is called once per frame
	void Update () {
		//Bool for waiting until the character has stopped walking - in that, this will be a still image and not effected by animation state other than walking
		if (movingCharacter) {
			// The 2.5 offset is added to the hips height, and the 90 degree X rotation lays the
			// shadow flat, turned with the hips' yaw.
			PositionShadow();
		}
	}

	/*Void PositionShadow
	 * 
	 * Positions the blob shadow directly under character endlessly
	 * 
	 */
	private void PositionShadow () {
		//Vector 3 position
		Vector3 pelvis = new Vector3 (characterHips.position.x, characterHips.position.y + 2.5f,  characterHips.position.z);
		//Sets the shadow Euler Angle to the character Hips
		Vector3 shadowRotation = new Vector3 (90, characterHips.eulerAngles.y, 0);
		//Sets this objects position
		myTransform.position = pelvis;
		//Sets this objects' Euler Anlge
		myTransform.eulerAngles = shadowRotation;
	}

	/*IEnumeratorWaitFor
	 * 
	 * Waits for a set time before executing
	 * 
	 * @param time: wait time, float
	 * 
	 */
	private IEnumerator WaitForPositioning (float time) {
		//Yields for set amount of time
		yield return new WaitForSeconds (time);
		//Then positions the shadow
		PositionShadow ();
	}
}
