using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a character along a named iTween path, stops and chats when a player-tagged collider is
/// ahead, and idles at the path end before turning back.
/// </summary>
public class FollowPath : MonoBehaviour {

	//Local Game Objects
	//Transform, this transform
	private Transform thisTransform;
	//Public, character model
	public Transform model;
	//Public, rigging of the character used as the origin of the rays
	public Transform modelRigg;

	//Strings
	//Public, Name of path to follow
	public string pathName;
	//Public, Loop type to use (loop path when animal or loopback when human)
	public string loopType;

	//Vector3 array, path nodes
	private Vector3[] path;

	//Floats
	//Public, Speed at which the animal and human travel
	public float walkingSpeed;
	//Public, constant rotation speed (relative to the walking speed in most cases)
	public float rotationSpeed;
	//Float, stored rotation speed for when looking at humans
	private float thisRotationSpeed;
	//Public, height above platform to correct feet to sit on platform
	public float feetHeightCorrection;

	//Bool, If the path is even
	public bool pathEven;

	//Int
	//Public, Platform level to use 
	public int platformLevel;

	//Animatiion
	//Animate script
	private Animate animate;

	//Private, Distrance to stop along the path if someone is in front of us
	private int stopDistance;
	//Private, bool if someones is in front, access to some if statemnets
	private bool someoneInFront;
	//Bool, healp to check if Coroutine is alredy in progress
	private bool conversationEnumRunning;
	
	/// <summary>
	/// Set in the inspector and not used in this class.
	/// </summary>
	public Transform characterHead;

	// Use this for initialization
	void Start () {
		//Searches the animate scrips in childern components
		animate = GetComponentInChildren <Animate>();
		//Animatino, Enables the given state 
		animate.State ("walking", true);
		// Evens the path perfectly linear always
		EvenPathNodes();
		// Scope rotation speed
		thisRotationSpeed = rotationSpeed;
		//Scope transform
		thisTransform = transform;
		//PATH - Gets the path by name
		path = iTweenPath.GetPath (pathName);
		//Modifies the nodes height to the platform height
		DefinePathNodesHeight (path);
		//Path - Stars the path call
		StartPath (path);
		//stopDistancee from start
		stopDistance = 3;
		//When we have starter path - nobody is in front (bool)
		someoneInFront = false;
		//Bool, conversation coroutine is not running
		conversationEnumRunning = false;

		// A small random playback speed keeps characters on the same clips from moving in step.
		model.GetChild (0).GetComponent <Animator>().speed = Random.Range (0.95f, 1.05f);
	}

	// Update is called once per frame
	void Update () {
		//Casts nearby raycasts to discover other characteris in front
		CheckSurroundings();
		//Checks the path of the gameObject to corrects feet and nodes
		if (!pathEven) {
			// Uneven paths are followed by a ground raycast each frame, since the nodes are all
			// set to one platform height.
			PutModelOnGround ();
		}
	}

	/*Void EvenPathNodes
	 * 
	 * Calulates the distance between path nodes and emphasises a straight path, which is concidered "Even"
	 * 
	 */
	private void EvenPathNodes () {
		//iTweenConstantSpeed componenet
		iTweenConstantSpeed constantSpeedManager = GetComponent <iTweenConstantSpeed>();
		//Sets the path names - which used the iTween named path
		constantSpeedManager.pathName = pathName;
		//Calls the public method call
		constantSpeedManager.EvenPathNodes ();
	}

	/*Void RotateCharacter
	 * 
	 * Rotates the character by 180 degrees
	 * 
	 */
	private void RotateCharacter () {
			//Vector3
			Vector3 rotationAxis = new Vector3 (0, 180, 0);
			//Turns the model by 180 degrees from existing rotation
			model.localEulerAngles += rotationAxis;
	}

	/*Void RepeatPath
	 * 
	 * Restarts the path from the start
	 * 
	 */
	private void RepeatPath () {
		//If we do not have a human infront
		if (!someoneInFront) {
			//Animation state to Idle 
			animate.State ("relax", false);
			//Animation state to static Idle 
			animate.State ("talk idles", false);
			//Animation state to walking
			animate.State ("stop walking", false);
			//Resumes walking for unity path follow
			iTween.Resume (gameObject);
			//Flips character 180 degrees
			RotateCharacter ();
		}
		//If a human is in front, try again in three seconds
		else {
			// Retries every 3 seconds until nobody is ahead, starting a new coroutine each time.
			StartCoroutine (WaitForAction ("RepeatPath", 3f));
		}
	}
	
	/*Void WaitForAction
	 * 
	 * Waits for a given action to happen
	 * 
	 * @param time: Time to wait, float
	 * @param actionMethod: method to call, string
	 * 
	 */
	private IEnumerator WaitForAction (string actionMethod, float waitTime) {
		//Yields for a specified amount of time
		yield return new WaitForSeconds (waitTime);
		//Call action
		gameObject.SendMessage (actionMethod);
	}

	/*Void RelaxIdles
	 * 
	 * Stays put and cycles through idles for a random amount of time
	 * 
	 */
	private void RelaxIdles () {
		//Uinty Path animation state off
		iTween.Pause (gameObject);
		//Trigger relax value
		animate.State ("relax", true);
		//Wait for an arbitrary amount of time in seconds
		StartCoroutine (WaitForAction ("RepeatPath", Random.Range (10,15)));
	}
	
	/*Void RelaxState
	 * 
	 * Relax idles upon no human in front
	 * 
	 */
	private void RelaxState () {
		//Switch back to non-conversation idles
		animate.State ("talk idles", false);
		//Turns stop walking state on
		animate.State ("stop walking", true);
		//No one is in front
		someoneInFront = false;
	}
	
	/*Hashtable PathParameters
	 * 
	 * Path start parameters
	 * 
	 */
	private Hashtable PathParameters () {
		//New hashtable
		Hashtable pathVariables = new Hashtable ();
		//Path, the path nodes to use, Vector3[]
		pathVariables.Add ("path" , path);
		//Speed of path, from public variable, float
		pathVariables.Add ("speed" , walkingSpeed);
		//Walking speed easy, string
		pathVariables.Add ("EaseType" , "linear");
		//Path distinguisher, string passed in from the inspector, string
		pathVariables.Add ("loopType" , loopType);
		//Orients the character along the path
		pathVariables.Add ("orienttopath" , true);
		//Sets the path rotation to the rotationSpeed variable, affects only the path rotation, float
		pathVariables.Add ("looktime" , rotationSpeed);
		//Prevents the character from snapping to begin the path, bool
		pathVariables.Add ("moveToPath" , false);
		//As long as the path is not set to loop, calls the relax idles call when path comes to an end
		if (loopType != "loop") {
			// iTween sends the oncomplete message to this object by name; loop paths never finish,
			// so they never get it.
			pathVariables.Add ("oncomplete" , "RelaxIdles");
		}
		// "EaseType" and "moveToPath" are passed in this case; iTween's own key names are
		// "easetype" and "movetopath".
		return pathVariables;
	}
	
	/*Void DefinePathNodeHeight
	 * 
	 * Sets the height of each passed in node to the height of the defined platform
	 * 
	 * @param path: passed in path nodes, Vector3[] 
	 * 
	 */
	private void DefinePathNodesHeight (Vector3[] path) {
		//Loops in an arraylength 
		for (int iNode = 0; iNode < path.Length; iNode++) {
			//Gets array entry as Vector3
			Vector3 node = path[iNode];
			//modified, sets the y position of the current node to the y position of the platform with a feet height correction
			node.y = World.platformHeights[platformLevel] + feetHeightCorrection;
			//Writes the modified node back to the iTweenPath component
			GetComponent <iTweenPath>().nodes[iNode] = node;
			//Comited - defines the given hight
			path[iNode] = node;
		}
	}
	
	/*Void StartPath
	 * 
	 * Push the parameters into move to path function to intiate the path
	 * 
	 * @param path: path to start, Vector3[]
	 * 
	 */
	private void StartPath (Vector3[] path) {
		//iTween function to inject path variables into path
		iTween.MoveTo (gameObject, PathParameters ());
	}
	
	/*SomeoneInFront
	 * 
	 * Bool functions - Determines if a human is in front by casting rays
	 * 
	 * @param distance: distance we would like to find humans within (we only use whole numbers), float
	 * 
	 */
	private bool SomeoneInfront (float distance) {
		//Bool ot determine our humans
		bool humanInfront = false;
		//Int for limiteing raycasts
		int rayCount = 5;
		//Array of rays
		Ray[] bodyInFront = new Ray[rayCount];
		//Vector3 directions for the raycasts
		Vector3[] rayOffSet = new Vector3[rayCount];
		//Collider offset value, Character collider width
		float colliderWidth = 0.3f;
		//Vector3 object - Body mass in forward position
		rayOffSet[0] = Vector3.forward;
		//Vector 3 object - Body mass in eight degrees right
		rayOffSet[1] = new Vector3 (colliderWidth, 0, 1);
		//Vector 3 object - Body mass in eight degrees left
		rayOffSet[2] = new Vector3 (-colliderWidth, 0, 1);
		//Vector 3 object - half width right
		rayOffSet[3] = new Vector3 (colliderWidth / 2, 0, 1);
		//Vector 3 object - half width left
		rayOffSet[4] = new Vector3 (-colliderWidth / 2, 0, 1);
		//for each offset make a new ray
		for (int iRay = 0; iRay < bodyInFront.Length; iRay++) {
			//Ray from the rigging position in the model's direction of the offset
			bodyInFront[iRay] = new Ray (modelRigg.position, model.TransformDirection(rayOffSet[iRay]));
			//Casts the ray on layer 8 and checks for a player
			RaycastHit theMarker;
			// Mask 256 means layer 8 only, and only colliders tagged "Player" count; the first hit
			// ends the search.
			if (Physics.Raycast (bodyInFront[iRay], out theMarker, distance, 256) && theMarker.collider.tag == "Player") {
				//Someone is in front
				humanInfront = true;
				// Ray directions are in the model's space, with the side rays spread 0.3 and 0.15
				// units sideways for each unit forward.
				break;
			}
		}
		//Returns the result
		return humanInfront;
	}
	
	/*SwitchInIdle
 	* 
 	* When human is in front, switch between conversation idles instead of relaxing - Coroutine
 	* 
 	*/
	private void SwitchConversationIdles () {
		//If someone is walking in front
		if (someoneInFront) {
			//Wait time until the next switch
			int waitTime = 0;
			//If the idle value is low, blend to the first idle
			if (animate.GetFloat ("idle") < 0.9f) {
				//Change the value between the idles, one sec delay
				animate.SetBlendVariables ("idle", 1, 1);
				//Wait time
				waitTime = 4;
			}
			//Otherwise the other idle
			else {
				//Blend to the other idle
				animate.SetBlendVariables ("idle", 0.5f, 1);
				//Wait time
				waitTime = Random.Range (6, 9);
			}
			//Starts a loop
			StartCoroutine (WaitForAction ("SwitchConversationIdles", waitTime));
		}
		//When someone is not in front
		else {
			//Enumerator loop closed
			conversationEnumRunning = false;
		}
	}
	
	/*Void ConverstionState
	 * 
	 * Conversation and Converstion Idles
	 * 
	 */
	private void ConverstionState () {
		//If no one was in front yet
		if (!someoneInFront) {
			//Reset the animation idle switch to zero
			animate.SetValue ("idle switch", 0);
			//Animation Bool - true, Freeze animation
			animate.State ("stop walking", true);
			//Animation Bool - true, play idles
			animate.State ("talk idles", true);
			// The flag makes sure only one idle-switch loop runs at a time; it is cleared when
			// nobody is in front.
			if (!conversationEnumRunning) {
				//Calls the switch between idles
				StartCoroutine (WaitForAction ("SwitchConversationIdles", Random.Range (3, 6)));
				//Bool, coroutine is running
				conversationEnumRunning = true;
			}
			//Someone is in front
			someoneInFront = true;
		}
	}
	
	/*Void StopWaling
	 * 
	 * When someone is in front (using distance) - Stop Iteween Path, increase stop distance and control animation
	 * 
	 */
	private void StopWalking () {
		//If no one in front stop them
		if (!someoneInFront) {
			//Pauses the path
			iTween.Pause(gameObject);
			//Increases the stop distance
			stopDistance = 5;
			//Switches to conversation state
			ConverstionState ();
		}
	}

	/// <summary>
	/// Runs when nobody is ahead; after a stop it sets stopDistance back from 5 to 3, so the
	/// character must be closer before it stops again.
	/// </summary>
	private void WalkingState () {
		//If someone was in front, resume path and other stuff
		if (someoneInFront) {
			//Setsgiven values upon start
			animate.SetBlendVariables ("idle switch", 1, 2);
			//Let them idle
			animate.State ("talk idles", true);
			//No one in front bool
			someoneInFront = false;
			//Resets the stop distance
			stopDistance = 3;
		}
	}

	/*Void CheckSurroundings
	 * 
	 * Calls Function that returns bool that detects humans in front
	 * 
	 */
	private void CheckSurroundings () {
		//If someone is in front
		if (SomeoneInfront (stopDistance)) {
			//If relaxing
			if (animate.GetBool ("relax")) {
				//Animation call
				ConverstionState ();
			}
			else {
				//Calls method that stops walking until clear
				StopWalking();
			}
		}
		//If there is no one in front relax
		else if (animate.GetBool ("relax")) {
			//Animation call
			RelaxState();
		}
		//Otherwise proceed to walk
		else {
			//Method call for walking state
			WalkingState();
		}
	}
	
	/*Void PutModelOnGround
	 * 
	 * Puts character model on ground, only called when character is on tilted path
	 * 
	 */
	private void PutModelOnGround () {
		//Hit information
		RaycastHit hitMarker;
		//Current model position
		Vector3 modelPosition = model.position;
		//Casts downward for a distance of 1 - Layer mask 512 = hit only platform
		if (Physics.Raycast (model.position, -Vector3.up, out hitMarker, 1, 512)) {
			//Draw this down to distance of 1
			Debug.DrawLine (model.position, hitMarker.point);
			//Sets the y node to the tilted path platform.
			modelPosition.y = hitMarker.point.y + feetHeightCorrection;
		}
		//Applies the position
		model.position = modelPosition;
	}
}
