/*
 * Moves a CharacterController from touch joysticks, or from device tilt for turning when no rotate
 * pad is assigned. Each Update, unless the share GUI is active or the player is paused, it first
 * picks running or stored speeds. It then either walks under stick input with double-tap jumps and
 * hand-made gravity, or glides toward the static hitPosition. Last, it turns the body and camera
 * pivot. The glide flags and positions are static, so other code can start a glide through
 * LerpPlayer. Collisions and a forward raycast end it. Start must copy the speeds in SafeValues
 * before CheckRunningState overwrites them.
 */
using System;
using UnityEngine;
[RequireComponent(typeof(CharacterController))]
public class mobileControl : MonoBehaviour
{
	public MyJoystick moveTouchPad;
	public MyJoystick rotateTouchPad;
	public Transform cameraPivot;
	public float forwardSpeed;
	public float backwardSpeed;
	public float sidestepSpeed;
	public float runningSpeed;
	public float actualSpeed;
	/// <summary>
	/// These keep the inspector speeds taken in Start, so walking speeds can be restored after
	/// running has overwritten the public fields.
	/// </summary>
	private float forwardSpeedValue;
	private float backwardSpeedValue;
	private float sidestepSpeedValue;
	private float runningSpeedValue;
	public float jumpSpeed;
	public float inAirMultiplier;
	public Vector2 rotationSpeed;
	public float tiltPositiveYAxis;
	public float tiltNegativeYAxis;
	public float tiltXAxisMinimum;
	private Transform thisTransform;
	/// <summary>
	/// Static, so it points at the controller of whichever instance ran Start last.
	/// </summary>
	public static CharacterController character;
	private Vector3 cameraVelocity;
	/// <summary>
	/// Carries vertical jump and fall speed across frames; it is zeroed once the move ends
	/// grounded.
	/// </summary>
	private Vector3 velocity;
	private bool canJump;
	public bool infoBoxOpening;
	public Transform lookAtObject;
	public int lookAtSpeed;
	private Vector3 movement;
	public static bool lerpToHitPosition;
	public static bool lookAtHitPosition;
	public static Vector3 hitPosition;
	public static Vector3 startPosition;
	public static Quaternion playerOrientation;
	public static float lerpSpeed;
	public LayerMask floorRayMask;
	public LayerMask worldLayerMask;
	private void  Start (){
		movement = Vector3.zero;
		canJump = true;
		infoBoxOpening = false;
		lookAtObject = null;
		lookAtSpeed = 4;
		
		SafeValues ();
		thisTransform = GetComponent <Transform>();
		character = GetComponent <CharacterController> ();
		
		// If no object is named PlayerSpawn, the scene position is kept.
		GameObject playerSpawn = GameObject.Find ("PlayerSpawn");
		if (playerSpawn) {		
			thisTransform.position = playerSpawn.transform.position;
		} 
		// The static glide state is reset here so a new scene starts under manual control.
		lerpToHitPosition = false;
		lookAtHitPosition = false;
		hitPosition = Vector3.zero;
		startPosition = Vector3.zero;
		playerOrientation = Quaternion.identity;
		lerpSpeed = 0f;
	}
	void OnEndGame() {
		moveTouchPad.Disable();
		
		// The rotate pad may be unassigned in tilt mode, so it is null-checked, unlike the move
		// pad.
		if (rotateTouchPad) {
			rotateTouchPad.Disable();
		}
		
		enabled = false;
	}
	private void  Update (){
		if (!ShareGui.shareGuiActive && !ShareGui.pausePlayer) {
			CheckRunningState();
			CharacterPosition ();
			CharacterRotation();
		}
	}
	
	void OnCollisionStay (Collision collision)
	{
		string collisionTag = collision.collider.tag;
		// Any contact not tagged floor ends the glide.
		if (collisionTag != "floor") {
			lerpToHitPosition = false;
			World.DestroyHitParticles(.5f, "VanishSlow");
		}
	}
	
	void OnTriggerEnter (Collider collider)
	{
		string colliderTag = collider.tag;
		if (colliderTag == "particles") {
			World.DestroyHitParticles(.5f, "VanishSlow");
		}
	}
	
	void ControlCharacterPosition (){
		movement = thisTransform.TransformDirection(new Vector3 (moveTouchPad.position.x, 0 ,moveTouchPad.position.y));
		movement.y = 0;		
		// Only direction comes from here; size is reapplied from the stronger stick axis below.
		movement.Normalize ();
		
		Vector2 absJoyPos = new Vector2 (Mathf.Abs(moveTouchPad.position.x), Mathf.Abs(moveTouchPad.position.y));
				
		// Example: stick (0.3, -0.8) gives y the larger size and a negative sign, so speed is
		// backwardSpeed * 0.8; a tie goes to sidestep.
		if (absJoyPos.y > absJoyPos.x) {
			if (moveTouchPad.position.y > 0) {	
				movement *= forwardSpeed * absJoyPos.y;
			} else {
				movement *= backwardSpeed * absJoyPos.y;
			}
		} else {
			movement *= sidestepSpeed * absJoyPos.x;
		}
		
		if (character.isGrounded) {
			
			bool tapped = false;
			
			MyJoystick tapTouchPad;
			
			if (rotateTouchPad) {
				tapTouchPad = rotateTouchPad;
			} else {
				tapTouchPad = moveTouchPad;
			}
			
			// Jumping rearms only after the finger lifts, so a held double tap jumps once.
			if (!tapTouchPad.IsFingerDown()) canJump = true;
			if (canJump && (tapTouchPad.tapCount >= 2)) {
				tapped = true;
				canJump = false;
			}
			
			if (tapped) {
				// Starts from the controller's current velocity, so its horizontal part is added
				// again on top of the stick movement.
				velocity = character.velocity;
				velocity.y = jumpSpeed;				
			}
		} else {
			velocity.y += Physics.gravity.y * Time.deltaTime;		
			movement.x *= inAirMultiplier; movement.z *= inAirMultiplier;
		}	
				
		movement += velocity;
		// A full gravity step is added every frame besides the fall speed gathered in velocity.
		movement += Physics.gravity;
		movement *= Time.deltaTime;
		character.Move (movement);
		
		if (character.isGrounded) {
			velocity = Vector3.zero;	
			// A sum of sizes, not a length: velocity (3, 0, -4) gives 7, not 5.
			actualSpeed = Mathf.Abs(character.velocity.x) + Mathf.Abs(character.velocity.z);
		}
	}
	

	private float CharacterYPosition ()
	{
		float characterY = 0;
		Vector3 characterHeightVector = thisTransform.position;
		characterHeightVector.y = thisTransform.position.y + 3;
		
		// The ray starts 3 units up and reaches 6, so only floor within 3 units above or below is
		// found; with no hit the height returns 0. Example: hit at y 2 with scale y 1 gives 3.5.
		Ray characterYRay = new Ray(characterHeightVector, -Vector3.up);
		RaycastHit characterYHit;
 
		if (Physics.Raycast(characterYRay, out characterYHit, 6, floorRayMask))		
			characterY = characterYHit.point.y + .5f + thisTransform.lossyScale.y;	 
		
		return characterY;
	}
	
	private void CheckFront ()
	{
		Ray frontRay = new Ray(thisTransform.position, thisTransform.TransformDirection(Vector3.forward));
		RaycastHit frontHit;
	
		// A 5-unit ray along the facing; anything but floor or particles ends the glide.
		if (Physics.Raycast(frontRay, out frontHit, 5, worldLayerMask)) {
			string colliderTag = frontHit.collider.tag;
			if (colliderTag != "floor" && colliderTag != "particles") {
				lerpToHitPosition = false;
				World.DestroyHitParticles(.5f, "VanishSlow");
			}
		}		
	}
	
	private void LerpToHitPosition ()
	{
		float[] xDiff = new float[2];
		float[] zDiff = new float[2];
				
		xDiff[0] = thisTransform.position.x;
		zDiff[0] = thisTransform.position.z;
		
		// Covers the fraction deltaTime * lerpSpeed of the remaining gap each frame, e.g. 0.05 at
		// 60 fps with lerpSpeed 3, so it slows near the target and never stops by itself.
		Vector3 vecToHit = Vector3.Lerp(thisTransform.position, hitPosition, Time.deltaTime * lerpSpeed);
		vecToHit.y = CharacterYPosition();
		thisTransform.position = vecToHit;
		
		xDiff[1] = thisTransform.position.x;
		zDiff[1] = thisTransform.position.z;
		
		float xAxisDiff = Mathf.Abs(xDiff[0] - xDiff[1]);
		float zAxisDiff = Mathf.Abs(zDiff[0] - zDiff[1]);
		
		// Frame displacement times 15, e.g. 0.1 in x and 0.2 in z gives 4.5.
		actualSpeed = (xAxisDiff + zAxisDiff) * 15;
		CheckFront();
	}

	void CharacterPosition (){
		if (!lerpToHitPosition) {
			ControlCharacterPosition ();
		} else {
			LerpToHitPosition();
		}
	}
	
	/// <summary>
	/// Between 270 and 290 degrees positive input is dropped, and between 70 and 90 negative input
	/// is dropped. This holds pitch within about 70 degrees either side of level.
	/// </summary>
	float CamRotation (float camRotation){
		if (cameraPivot.eulerAngles.x > 270) {
			if (cameraPivot.eulerAngles.x < 360) {
				if (cameraPivot.eulerAngles.x <= 290 && camRotation > 0){
					camRotation = 0;
				}
			}
		}
		
		if (cameraPivot.eulerAngles.x > 0) {
			if (cameraPivot.eulerAngles.x < 90) {
				if (cameraPivot.eulerAngles.x >= 70 && camRotation < 0) {
					camRotation = 0;
				}
			}
		}
		
		return camRotation;
	}
	
	void ControlRotation (){
		Vector2 rotationVector = Vector2.zero;
		
		if (rotateTouchPad) { 			
			rotationVector = rotateTouchPad.position;
		} else {
			// Accelerometer
			Vector3 tilt = Input.acceleration;
			float absoluteX = Mathf.Abs(tilt.x);	
					 
			if (tilt.z < 0 && tilt.x < 0){
				if (absoluteX >= tiltPositiveYAxis) {
					// Example: threshold 0.6 and a reading of 0.8 give 0.2 / 0.4 = 0.5. Readings
					// between the two thresholds leave a dead zone of 0.
					rotationVector.y = (absoluteX - tiltPositiveYAxis) / (1f - tiltPositiveYAxis);
				} else if (absoluteX <= tiltNegativeYAxis) {
					rotationVector.y = -(tiltNegativeYAxis - absoluteX) / tiltNegativeYAxis;
				}
			} 
			if (Mathf.Abs (tilt.y) >= tiltXAxisMinimum) {
				// The threshold comes off the reading's size, so both ways turn alike from 0.
				rotationVector.x = -(tilt.y - Mathf.Sign(tilt.y) * tiltXAxisMinimum) / (1 - tiltXAxisMinimum);
			}
		}
		
		rotationVector.x *= rotationSpeed.x;
		rotationVector.y *= rotationSpeed.y;
		// Scaled by frame time so turn rate does not depend on frame rate.
		rotationVector *= Time.deltaTime;
		
		// The body yaws about world up while the pivot only pitches, so the two never mix.
		thisTransform.Rotate (0, rotationVector.x, 0, Space.World);	
		cameraPivot.Rotate(-CamRotation(rotationVector.y), 0, 0); 
	}
	
	void LerpRotation (){
		playerOrientation = Quaternion.Lerp(playerOrientation, Quaternion.LookRotation(hitPosition - startPosition), Time.deltaTime * 7);
				
		// The same angles go to the pivot, so the camera pitches along the glide direction.
		thisTransform.eulerAngles = playerOrientation.eulerAngles;
		
		cameraPivot.eulerAngles = playerOrientation.eulerAngles;
	}
	
	void CharacterRotation () {
		// Turning happens only while grounded. With the info box up, the camera only eases toward
		// lookAtObject, which must be set while infoBoxOpening is true.
		if (character.isGrounded) {
			if (!InfoBoxGui.infoBoxActive) {
				if (!lookAtHitPosition) {
					ControlRotation();
				} else {
					LerpRotation();
				}				
			} else {
				if (infoBoxOpening) {
					cameraPivot.rotation = Quaternion.Lerp(cameraPivot.rotation, Quaternion.LookRotation(lookAtObject.position - cameraPivot.position),  Time.deltaTime * lookAtSpeed);
				}
			}	
		}
	}
	
	void SafeValues (){
		forwardSpeedValue = forwardSpeed;
		backwardSpeedValue = backwardSpeed;
		sidestepSpeedValue = sidestepSpeed;
		runningSpeedValue = runningSpeed;
	}
	
	void CheckRunningState (){
		// At the stick limit, all three directions run at runningSpeed.
		if (moveTouchPad.joystickLimitsreached) {
			sidestepSpeed = runningSpeed;
			forwardSpeed = runningSpeed;
			backwardSpeed = runningSpeed;
		} else {
			forwardSpeed = forwardSpeedValue;
			backwardSpeed = backwardSpeedValue;
			sidestepSpeed = sidestepSpeedValue; 
		}
	}
		
	/// <summary>
	/// One flag both starts the glide and makes the body face the hit.
	/// </summary>
	public static void LerpPlayer (bool condition) {
		lerpToHitPosition = condition; 
		lookAtHitPosition = condition;
	}
}
