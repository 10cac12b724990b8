/*
 * Sets this object's animator playback speed from the player's current movement speed, so the
 * bounce follows the pace. The player is the grandparent object, driven by either a CharacterMotor
 * or a mobileControl.
 */
using UnityEngine;

public class WalkingBounce : MonoBehaviour {

    private Transform thisTransform;
    private Animator animator;
    private string myTag;
    CharacterMotor motor;
    Transform player;
    mobileControl mobileMotor;
    AudioSource audioSource;
    public float bounceSpeed;
    public float maxSpeed;

    CharacterController characterController;
	
	
	void Start()
	{
        thisTransform = transform;
        audioSource = GetComponent<AudioSource>();
		animator = GetComponent<Animator>();
        player = gameObject.transform.parent.parent;
        characterController = player.GetComponent<CharacterController>();
        if (player.GetComponent<CharacterMotor>())
		{
            myTag = "PC_player";
            motor = gameObject.transform.parent.parent.GetComponent<CharacterMotor>();
		}
		else
		{
            mobileMotor = gameObject.transform.parent.parent.GetComponent<mobileControl>();
        }       
	}
	
    void Update() 
    {
        // While the static lerpToHitPosition is set, the speed is not clamped, and the bounce
        // stops while ShareGui pauses the player.
        if (mobileControl.lerpToHitPosition)
        {
            if (!ShareGui.pausePlayer)
            {
                animator.speed = CharacterSpeed() * bounceSpeed;
            }
            else
            {
                animator.speed = 0;
            }
        }
        else if (characterController.isGrounded)
        {
            // Arguments are evaluated left to right, so CharacterSpeed refreshes maxSpeed before
            // Clamp reads it. A running speed of 6 gives a cap of 5, so a speed of 7 with
            // bounceSpeed 0.4 gives 2.
            animator.speed = Mathf.Clamp(CharacterSpeed(), 0f, maxSpeed) * bounceSpeed;
        }
        else
        {
            animator.speed = 0;
        }
    }

    private float CharacterSpeed()
    {
        float speed = 0f;
        if (myTag == "PC_player")
        {
            speed = motor.characterSpeed;
            // Overwrites the inspector value of maxSpeed on every call.
            maxSpeed = motor.movement.runningSpeed - 1;  
        }
        else
        {
            speed = mobileMotor.actualSpeed;
            maxSpeed = mobileMotor.runningSpeed - 1;  
        }      
        return speed;
    }

    private void FootStep()
    {
        audioSource.volume = AudioMixer.staticFootStepsVolume;
        audioSource.Play();
    }
}
