using UnityEngine;
using System.Collections;

/// <summary>
/// Handles a kiosk button: glow by camera distance, Tawaf arrows for text index 7, and athan play
/// and fade-out, or opening the info box.
/// </summary>
public class Button : MonoBehaviour {
	
	//Local Game Objects
	//Transform
	private Transform myTransform;
	//Light component
	public Light buttonLight;
	//GameObject for Tawaf Arrows
	public GameObject tawafArrows;
	
	//Floats
	//Float, Transparency speed value
	public float transparencySpeed;
	
	//Int, integers
	//String, button type - used for determining button type and what to do when player clisk button (i.e. Athan plays, Tawaf arrows, Click infoBox)
	public string buttonType;
	//Int, GUI info box Texture Scroll index to select a given text from the "ClickandText.cs" script
	public int textIndex;
	
	//Audio
	//Audio source
	private AudioSource audioSource;
	//Athan Trigger value (given we only have one athan button, for when on mosque roof and walking down onto the courtyard), change the volume when the athan plays
	private bool volumeDown;
	//Float for changing Athan volume 
	private float volumeDownSpeed;
	
	//Session Variable floats
	//Float, minimum button light intensity - to create illusion of glowing buttons
	private float minLightIntensity;
	//Float, maximum button light intensity - to create illusion of glowing buttons
	private float maxLightIntensity;
	//Bool, determines if button has been activated
	public bool buttonActive;
	public Transform brasanexInfoSignPosition;
	
	// Use this for initialization
	void Start () {
		//Sets arrows transparency constant
		transparencySpeed = 2;
		//Caches local game object transform
		myTransform = transform;
		//Minimum light intensity value
		minLightIntensity = 3;
		//Maximum light intensity value
		maxLightIntensity = 7;
		//Bool, Button is not active at start
		buttonActive = false;
		//Light component - same light name
		buttonLight = myTransform.parent.FindChild("light_button").light;
		//Sets a constant glowing light around the button
		buttonLight.enabled = true;
		//Sets the light to minimum intensity value
		buttonLight.intensity = minLightIntensity;
		//If this is an athan button
		if (buttonType == "athan") {
			//Defines athan variables
			DefinaAthanVariables();
		}
	}
	
	// Update is called once per frame
	void Update () {
		//Checks how far player is from the this object allows decreases brightness to minimum after getting too far from button - otherwise false
		CheckPlayerDistance();
		//If button is athan - Call method for changing the athan volume
		if (buttonType == "athan" && volumeDown) {
			//Calls method that changes the volume to mute
			VolumeDown();
		}
	}

	/*Void FadeLight
	 * 
	 * Fades the lights around the buttons
	 * 
	 * @param speed: speed of fade, int
	 * 
	 */
	private void FadeLight (int speed) {
		// Clamping keeps the glow between 3 and 7 however long the fade runs; speed is intensity
		// per second.
		buttonLight.intensity = Mathf.Clamp(buttonLight.intensity + Time.deltaTime * speed,  minLightIntensity, maxLightIntensity);
	}
	
	/*FadeArrows float
	 * 
	 * Fades Tawf arrows in front of kaaba
	 * 
	 */
	private float FadeArrows (int direction) {
		//Material object value
		Material material = World.tawafArrows.GetComponent <Renderer>().material;
		//Color object value based on given material
		Color arrowColor = material.color;
		// Arrow alpha is kept between 0 and 0.8, so the arrows never become fully opaque.
		arrowColor.a = Mathf.Clamp (arrowColor.a + Time.deltaTime * transparencySpeed * direction, 0, 0.8f);
		//Writes to actual color
		material.color = arrowColor;
		// DestroyTawafArrows uses the returned 0 to know the arrows have fully faded out.
		return arrowColor.a;
	}
	
	/*Void InstantiateTawafArrows
	 * 
	 * Instantiates the Tawaf Arrows in front of the Kaaba
	 * 
	 */
	private void InstantiateTawafArrows () {
		// Only one arrow object exists at a time, shared through World; while it exists, this only
		// fades it in.
		if (World.tawafArrows) {
			FadeArrows (1);
		}
		else {
			// Index 7 in World.staticLookAtObjects marks where the arrows go.
			World.tawafArrows = Instantiate (tawafArrows, World.staticLookAtObjects[7].position, Quaternion.identity) as GameObject;
			World.tawafArrows.transform.parent = World.assetsGroup;
		}
	}
	
	/*Void DestroyTawafArrows
	 * 
	 * Destroys the Tawaf arrows infront of the Kaaba
	 * 
	 */
	private void DestroyTawafArrows () {
		// Each frame fades the arrows a little; the object is destroyed only when alpha reaches
		// exactly 0.
		if (World.tawafArrows) {
			//Decreases transparency until there is no arrows left
			if (FadeArrows (-1) == 0) {
				//Destroys game object
				Destroy (World.tawafArrows);
				//Defines sesion variable as null - Object destroyed
				World.tawafArrows = null;
			}
		}
	}

	/*Void CheckPlayerDistance
	 * 
	 * Checks the player position - is compared to the button with activation distance and brightened
	 * 
	 */
	private void CheckPlayerDistance () {
		//Float, Distance from this object to camera
		float playerDistance = Vector3.Distance (myTransform.position, Camera.main.transform.position);
		//If player is within the given distance from infoBoxClickDistance
		if (playerDistance < InfoBoxGui.infoBoxClickDistance) {
			//Max light fade
			FadeLight (30);
			//Button is active
			buttonActive = true;
			//If this is the Tawaf button
			if (textIndex == 7) {
				//Instantiates Trawaf arrows boject
				InstantiateTawafArrows ();
			}
		}
		//Otherwise, dim
		else {
			//Minimum light fade
			FadeLight (-25);
			//Button is not active
			buttonActive = false;
			//If this is the Tawaf button
			if (textIndex == 7) {
				//Destroyes Tawaf Arrows
				DestroyTawafArrows ();
			}
		}
	}

	/*Void DefinaAthanVariables
	 * 
	 * Defines Athan variables
	 * 
	 */
	private void DefinaAthanVariables () {
		//Game Object
		GameObject audioSourceObject = GameObject.FindGameObjectWithTag("world");
		//Scope audiosource component
		audioSource = audioSourceObject.GetComponent <AudioSource>();
		// Resets the shared athan flag when the scene starts.
		World.athanPlaying = false;
		// The fade-out runs only after a second press while the athan is playing.
		volumeDown = false;
	}
	
	/*Void ResetAthanBool
	 * 
	 * Resets Athan bool
	 * 
	 */
	private void ResetAthanBool () {
		// The 2 second margin in SwitchAthanAudio means the clip has normally stopped before this
		// runs.
		if (!audioSource.isPlaying) {
			//Session variable, bool reset
			World.athanPlaying = false;
		}
	}
	
	/*Void WaitFor
	 * 
	 * Waits for a set time before executing a called method
	 * 
	 * @param methodNmae: Call this method, string
	 * @param waitTime: Wait for this amount of time, float
	 */
	private IEnumerator WaitFor (string methodNmae, float waitTime) {
		// The message goes by name to this object's components, so the method name must stay as it
		// is.
		yield return new WaitForSeconds (waitTime);
		//Sends entitled methodName message to this object
		SendMessage (methodNmae);
	}
	
	/*Void SwitchAthanAudio
	 * 
	 * Switches the athan audio and animation volume on/off
	 * 
	 */
	public void SwitchAthanAudio () {
		// Presses are ignored while the button animation is still playing, so one long press
		// cannot both start and stop the athan.
		if (!animation.isPlaying) {
			//Plays a new athan sound and animation
			if (!World.athanPlaying) {
				//Sets the athan volume
				audioSource.volume = AudioMixer.staticAthanVolume;
				//Plays audio
				audioSource.Play();
				//Plays animation
				animation.Play();
				//Bool, is playing
				World.athanPlaying = true;
				//Sesion variable, Point where inside ambient total mute
				AudioMixer.insideAudioFadeIndex = 0;
				//Resets the athan bool once the clip has finished
				StartCoroutine (WaitFor ("ResetAthanBool", audioSource.clip.length + 2));
			}
			//If the athan is already playing, fades it out
			else {
				//Play animations back 
				animation.Play();
				//Volume off
				volumeDown = true;
			}
		}
	}
	
	/*Void VolumeDown
	 * 
	 * Fades out a playing athan
	 * 
	 */
	private void VolumeDown () {
		//Deteremines the float to decrement from current athan volume
		volumeDownSpeed = AudioMixer.staticAthanVolume;
		//Decrements the athan volume by a fraction of the athan volume and go to silence
		audioSource.volume -= volumeDownSpeed * Time.deltaTime;
		// It stops at 0.1 rather than 0, so the last bit of fade is cut short.
		if (audioSource.volume <= 0.1f) {
			//Stops the clip
			audioSource.Stop();
			//Session bool, resets
			World.athanPlaying = false;
			//resets volume trigger
			volumeDown = false;
		}
	}
	
	//Other Functions
	/*Void PushInfoButton
	 * 
	 * Makes Button push into kiosk
	 * 
	 */
	public void PushInfoButton () {
		//Plays animation
		animation.Play();
	}
	
	/*Void ActivateInfoBox
	 * 
	 * Activates the infoBox - called by animation event
	 * 
	 */
	private void ActivateInfoBox () {
		//If button NOT athan
		if (buttonType != "athan") {
			//Bool, ture
			InfoBoxGui.infoBoxActive = true;
			//String, Button name
			InfoBoxGui.mainTitle = buttonType;
			//Int, index of which text to control in the infoBox list
			InfoBoxGui.textIndex = textIndex;
			//If not using a mobile device
			if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
				//Sets the button position to 1 (zero is base position (invisible)) - only with greater than zero can we play animation
				InfoBoxGui.DefineButtonPosition(myTransform, 1);
				//Button animation speed
				InfoBoxGui.guiAnimationSpeed = 2f;
			}
			//Otherwise, just call GUI animation (private Rect readjusts from OnGUI function)
			else {
				//Int, Starts GUI object animation
				InfoBoxGui.direction = 1;
			}
		}
	}
}
