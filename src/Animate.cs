using UnityEngine;

/// <summary>
/// Drives Animator parameters for a character and runs a one-shot float blend toward a target
/// value; also receives animation events for AI walking and idling.
/// </summary>
public class Animate : MonoBehaviour {

	//Vars
	//String, Animation state name
	private string animationBlendName;
	//Float, Start blending position
	private float blendStartPosition;
	//Float, Animation end position
	private float animationBlendPosition;
	//Float, Animation blending speed
	private float animationBlendSpeed;
	//Float, Animation blend index
	private float animationBlendIndex;

	// Local Game Objects
	//Tranform
	private Transform thisTransform;
	//Animator
	private Animator myAnimator;

	/// <summary>
	/// References are cached and variables initialized in Awake so other scripts calling State or
	/// SetBlendVariables in their own Start find the Animator already set and keep their blend.
	/// </summary>
	void Awake () {
		// AIToWalk resumes the iTween on this transform's grandparent, so the Animator must sit
		// two levels below the object that follows the path.
		thisTransform = transform;
		//GetComponent 
		myAnimator = GetComponent <Animator>();
		// Initializes variables
		InitializeVariables();
	}
	
	// Update is called once per frame
	//Void update
	void Update () {
		//Blends Animation
		BlendAnimation();
	}

	//Void initialize variables, initializes local variables
	private void InitializeVariables () {
		//String string, Intializes animation name
		animationBlendName = string.Empty;
		// Float, Intializes animation end position
		animationBlendPosition = 0;
		//Float, Intializes animation speed
		animationBlendSpeed = 0;
		//Float, Resets animation blending cycle
		animationBlendIndex = 2f;
		//Float, Intializes start position
		blendStartPosition = 0;
	}

	/*Void state
	 * 
	 * Triggers the state of the animation (walking boolean)
	 * 
	 * @param animationStateName: Name of the trigger, string
	 * @param condition: State True or False, bool
	 * 
	 */
	public void State (string animationStateName, bool condition) {
		// Parameter names must match the Animator controller exactly, such as "walking", "relax",
		// "talk idles" and "stop walking".
		myAnimator.SetBool (animationStateName, condition);
	}

	/*Void BlendAnimation
	 * 
	 * Blends animation states, sets float between two states
	 * 
	 */
	private void BlendAnimation () {
		//animationBlendIndex - Testing with a given interpolation value between 0 and 1.
		if (animationBlendIndex < 1f) {
			//Imposes blend speed with given acceleration value
			animationBlendIndex += Time.deltaTime * animationBlendSpeed;
			//Set the float - interpolates between two given numbers with a given interpolate value within [0-1]
			myAnimator.SetFloat(animationBlendName, Mathf.Lerp(blendStartPosition, animationBlendPosition, animationBlendIndex));
		}
	}

	/*Void AnimationSpeed
	 * 
	 * Player accelaration, sets the playback speed of the animation
	 * 
	 * @param speed: Frame rate speed playback, float
	 * 
	 */
	public void AnimationSpeed (float speed) {
		// This scales the playback rate of every state on this Animator, not only the current
		// clip.
		myAnimator.speed = speed;
	}

	/*Boolean GetBool
	 * 
	 *  Gets a bool by name
	 * 
	 * @param animationName: Name of a given bool, string
	 * 
	 */
	public bool GetBool (string animationName) {
		//Gets boolean name (true or false) 
		return myAnimator.GetBool (animationName);
	}

	/*Float GetFloat
	 * 
	 * Gets a float variable by name
	 * 
	 * @param animationName: Name of a given value, string
	 * 
	 */
	public float GetFloat (string animationName) {
		//Gets float value by given name
		return myAnimator.GetFloat(animationName);
	}

	/*Void SetBlendVariables
	 * 
	 * Sets animation blending variables
	 * 
	 * @param animationName: Name of a given animation, string
	 * @param blendPosition: End position of animation blend, float
	 * @param blendSpeed: Blending speed, float
	 * 
	 */
	public void SetBlendVariables (string animationName, float blendPosition, float blendSpeed) {
		//Sets the animation name
		animationBlendName = animationName;
		//Sets the end position
		animationBlendPosition = blendPosition;
		//Sets the blending speed
		animationBlendSpeed = blendSpeed;
		//Gets start position
		blendStartPosition = myAnimator.GetFloat(animationName);
		//Allows blending
		animationBlendIndex = 0;
	}

	/*Void SetValue
	 * 
	 * Sets animation value
	 * 
	 * @param animationName: Name of a given animation, string
	 * @param value: End position of animation, float
	 */
	public void SetValue (string animationName, float value) {
		//Sets animation float from name
		myAnimator.SetFloat(animationName, value);
	}

	/*Void SetIntValue
	 * 
	 * Sets animation value
	 * 
	 * @param animationName: Name of a given animation, string
	 * @param value: End position of animation, int
	 */
	public void SetIntValue (string animationName, int value) {
		//Sets animation integer from name
		myAnimator.SetInteger(animationName, value);
	}
	
	//Animation events

	/*Void AIToIdle
	 * 
	 * Event for AI stepping on produced trigger 
	 * The AI steping event, used for blending animations
	 * 
	 */
	private void AIToIdle () {
		//Sets the blending interpolation
		SetBlendVariables ("idle", 0.5f, 5f);
	}

	/*Void AIToWalk
	 * 
	 * Event for AI.
	 * The AI moves forward, also used for blending animations
	 * 
	 */
	private void AIToWalk () {
		//Resumes walking (this time, after it has been stopped)
		iTween.Resume(thisTransform.parent.parent.gameObject);
		//Indicates the animation has changed state
		State ("stop walking", false);
		//Sets the animation to Walking
		SetValue ("idle", 0);
	}
}
