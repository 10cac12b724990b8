using UnityEngine;
using myClasses;

/// <summary>
/// Sets scene volumes from inspector values, loads prayer and ambient clips, and mixes day, night
/// and inside ambience by time of day and player position.
/// </summary>
public class AudioMixer : MonoBehaviour {

	//----- inspector values -----
	public float athanVolume;
	/// <summary>
	/// The static copies let Button and other scripts read volumes without holding a reference;
	/// UpdateMixer fills them in Start.
	/// </summary>
	public static float staticAthanVolume;
	public float gebetVolume;
	public float whisperVolume;
	public float buzzVolume;
	
	// Ambient Variables
	//Floats, Ambient audio variables
	private float[] ambientVolumes;
	/// <summary>
	/// The ambient source indices follow the order used below: 0 day, 1 night, 2 wind, 3 inside.
	/// </summary>
	public float dayAmbientVolume;
	public float nightAmbientVolume;
	public float insideAmbientVolume;
	public float insideMinimumVolume;
	public float windVolume;
	public float footStepsVolume;
	public static float staticFootStepsVolume;
	public static float staticGebetVolume;
	public static float staticWhisperVolume;

	//AudioClips
	//AudioClips for each of Prayer lines
	public static AudioClip[] aluAkbar;
	public static AudioClip[] whisperVerse;
	public static AudioClip[] alhamd;
	public static AudioClip[] salam;
	public AudioClip[] audioClipInspectorCheck;
	
	//Game Objects
	//Transform, Main ambient sound source from World Instantiation, "main ambient" tag
	private Transform ambientObject;
	//AudioSource array, Main ambient sound sources
	private AudioSource[] ambientAudioSources;
	//Float, Where the inside AudioMixer snapshot begins
	private float topFloorAudioStart;
	//Floats, Day and Night AudioMixer snapshots triggers
	private float night;
	private float day;
	//Bool, True if Dusk and Dawn in DefineAmbientSoundBounds
	private bool duskOrDawn;
	//Float, Mixes the audio from the exterior to interior audio - dependant on the triggerRadius
	public static float insideAudioFadeIndex;
	/// <summary>
	/// Cleared in Awake so a value from a previous scene load does not carry over.
	/// </summary>
	public static Transform mainWhisperGuy;
	
	void Awake () {
		mainWhisperGuy = null;
		//Adds the ambient objects (placed in the World objects state)
		ambientObject = GameObject.FindGameObjectWithTag("mainAmbient").transform;
		//Defines AudioSources per each ambient object
		ambientAudioSources = ambientObject.GetComponents <AudioSource>();
		//Loads all audio clips up front
		LoadAudio();
		// Exposes the static whisper clips in the inspector, where static fields do not show.
		audioClipInspectorCheck = whisperVerse;
	}
	
	// Use this for initialization
	//Void start
	void Start () {
		//Session float reset
		insideAudioFadeIndex = 0;
		//Session variable set
		topFloorAudioStart = World.platformHeights [2] + 3f;
		//Night hour
		night = 4.5f;
		//Day hour
		day = 6f;
		//Float array of public floats per ambient audio type
		ambientVolumes = new float[] { dayAmbientVolume, nightAmbientVolume, windVolume, insideAmbientVolume };
		//Allows the ambient audio to change on time of day (auto script)
		ChangeDayNightVolumes();
		//Updates all of the Audio Mixer volumes
		UpdateMixer();
	}
	
	// Update is called once per frame
	//Void update
	void Update () {
		// The fades below read World.player every frame, so they wait until a player exists.
		if (World.player) {
			//inside ambient is defined by a trigger volume in the main level environment - as the player walks the volume grows to come to full cycle
			FadeInsideAudioIn();
			//Day and Night audio fade, dependant on time of day
			FadeDayNightAmbientAudio();
			//Sound boundaries
			DefineAmbientSoundBounds();
		}
	}
	
	//Void UpdateMixer
	//
	//Updates all of the Audio Mixer volumes
	//
	private void UpdateMixer () {
		//Sets all of the static variables to the inspector values - can change in run time
		staticAthanVolume = athanVolume;
		staticGebetVolume = gebetVolume;
		staticWhisperVolume = whisperVolume;
		staticFootStepsVolume = footStepsVolume;
		//Final value, sets the volume for all objects in the scene
		DefineVolume("light", 0, buzzVolume); 
		// Only the first matching object's sources are meant here, but the call changes source 0
		// and 1 on every object tagged "mainAmbient".
		DefineVolume("mainAmbient", 0, ambientVolumes[0]);
		DefineVolume("mainAmbient", 1, ambientVolumes[1]);
	}
	
	/*Void LoadAmbientAudioClips
	 * 
	 * Loads Ambient audio from audio source array
	 * 
	 */
	private void LoadAmbientAudioClips (AudioClip[] audioClips) {
		//Starts all ambient audio sources with given audio clips
		for (int iClip = 0; iClip < audioClips.Length; iClip++) {
			// The clip count must not exceed the number of AudioSources on the ambient object, or
			// this index goes out of range.
			ambientAudioSources[iClip].clip = audioClips[iClip];
			ambientAudioSources[iClip].Play();
		}
	}
	
	/*Void LoadAudio
	 * 
	 * Loads all the Audio needed for the environment prefabs (all AudioClips)
	 * 
	 */
	private void LoadAudio () {
		// Resource paths relative to a Resources folder; the file names are passed separately to
		// LoadSound.
		string gebetPath = "Audio/Gebet/";
		string ambientpath = "Audio/Ambient/";
		//AudioClip arrays
		aluAkbar = new AudioClip[6];
		whisperVerse = new AudioClip[6];
		alhamd = new AudioClip[1];
		salam = new AudioClip[2];
		// One loop clip per ambient AudioSource, so the source count sets how many "ambient" clips
		// get loaded.
		AudioClip[] ambientLoopClips = new AudioClip[ambientAudioSources.Length];
		//Loads audio in from resource folder --path, name, array
		ResourceManager.LoadSound("allahuakbar", gebetPath, aluAkbar);
		ResourceManager.LoadSound("whisper", gebetPath, whisperVerse);
		ResourceManager.LoadSound ("alhamd", gebetPath, alhamd);
		ResourceManager.LoadSound ("salam", gebetPath, salam);
		ResourceManager.LoadSound ("ambient", ambientpath, ambientLoopClips);
		LoadAmbientAudioClips(ambientLoopClips);
	}
	
	/*Void DefineVolume
	 * 
	 * Defines a volume for each object searched by a given tag
	 * 
 	 * @param objectTag: object tag to find in scene, string
 	 * @param audioSourceIndex: Index of which source to control (Warning: This will change all audio sources with this tag)
 	 * @param volume: volume to assign attached audio source, float
 	 */
	private void DefineVolume (string objectTag, int audioSourceIndex, float volume) {
		//Finds all gameobjects with a given tag
		GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(objectTag);
		//Loops all game objects with tag
		foreach (GameObject taggedObject in taggedObjects) {
			//Defines the audio source to change the volume to the assigned volume
			taggedObject.GetComponents<AudioSource>()[audioSourceIndex].volume = volume;
		}
	}
	
	/*Void ChangeDayNightVolumes
	 * 
	 * Changes day and night volume with time of day
	 * 
	 */
	private void ChangeDayNightVolumes () {
		//dayFade = Clamps time of day between night and day
		float dayFade = (Mathf.Clamp(World.tod, night, day) - night) / (day - night);
		//Normal
		ambientVolumes[0] = dayAmbientVolume * dayFade;
		// Worked example with night 4.5 and day 6: tod 5.25 gives dayFade 0.5, so day and
		// night each play at half their set volume.
		ambientVolumes[1] = nightAmbientVolume * (1 - dayFade);
		//Bool, true
		duskOrDawn = true;
	}
	
	/*Void FadeDayNightAmbientAudio
	 * 
	 * Motor for the ChangeDay/NightVolumes function, only executes when "dusk or dawn"
	 * 
	 */
	private void FadeDayNightAmbientAudio () {
		// The 0.1 margin on each side keeps recomputing just past the edges, so the volumes settle
		// exactly on full day or full night.
		if (World.tod < day + 0.1f && World.tod > night - 0.1f) {
			//Calls function that fades audio based on time of day
			ChangeDayNightVolumes();
		}
		else {
			//Bool, false
			duskOrDawn = false;
		}
	}
	
	/*Void FadeInsideAudioIn
	 * 
	 * Fades inside audio into scene from outside
	 * 
	 */
	private void FadeInsideAudioIn () {
		//If athan is NOT playinng and the inside audio s NOT at its full volume
		if (!World.athanPlaying && insideAudioFadeIndex != 1) {
			//Session variable, Increments fade
			insideAudioFadeIndex += Time.deltaTime * 0.2f;
			//Doesn not go over 1
			if (insideAudioFadeIndex > 1) {
				// Capping at exactly 1 matters because the test above and FadeInsideAmbient
				// compare with != 1.
				insideAudioFadeIndex = 1;
			}
		}
	}
	
	/*Void FadeInsideAmbient
	 * 
	 * Modifies the main ambient track with camera distance from Mosque main module
	 * 
	 * @param raySource: Ray Hit position, Vector3
	 * @param playerPosition: Player position, Vector3
	 * @param exteriorfadeDistance: desired fade distance from player, float
	 */
	private void FadeInsideAmbient (Vector3 raySource, Vector3 playerPosition, float exteriorfadeDistance) {
		//If athan is not playing
		if (!World.athanPlaying) {
			//Floats, Distance from ray hit source to player
			float rayHitDistance = Vector3.Distance (raySource, playerPosition);
			//Subtraction - To where point 0
			float subtractor = Mathf.Clamp (rayHitDistance - ambientAudioSources[1].minDistance, 0, exteriorfadeDistance);
			//If we are close to the inside trigger and the ambient main track is not heared, set to minimum inside level
			if (subtractor == 0 && ambientAudioSources[2].volume != 0) {
				// Right at the trigger boundary, inside ambience stays at its minimum share of the
				// inside volume.
				ambientAudioSources[3].volume = insideMinimumVolume * insideAmbientVolume;
			}
			//If we are close to the inside trigger, and the ambient main track is playing, set to normal inside level
			else if (subtractor == exteriorfadeDistance && ambientAudioSources[2].volume != insideAmbientVolume && insideAudioFadeIndex != 1) {
				ambientAudioSources[3].volume = insideAmbientVolume * insideAudioFadeIndex;
			}
			//Otherwise, dependant on how close we get to the inside trigger - fade in the inside ambient audio
			else {
				// Example with fade distance 22: a distance of 11 past minDistance gives 0.5 times
				// insideAmbientVolume times the fade index, unless insideMinimumVolume is larger.
				ambientAudioSources[3].volume = Mathf.Clamp (subtractor / exteriorfadeDistance, insideMinimumVolume, 1) * insideAmbientVolume * insideAudioFadeIndex;
			}
		}
	}
	
	/*Void TopFloorAudio
	 * 
	 * Chnages the ambient audio to top floor audio, taking care to remember the newly left over audio from the lower floor
	 * 
	 * @param triggerHitDistance: Distance to trigger, float
	 * 
	 */
	private void TopFloorAudio (float triggerHitDistance) {
		//Change the 3D fall of distances
		ChangeAmbientRolloffDistance (triggerHitDistance, triggerHitDistance + 80);
		//If between platform and night - or a "Dusk or Dawn" - bool
		if (World.player.position.y <= World.platformHeights [3] || duskOrDawn) {
			//Finds the height that the inside fade is happening in
			float heightFade = World.platformHeights[3] - topFloorAudioStart;
			//Player position fade (from lower floor to upper floor)
			float playerPositionFade = (Mathf.Clamp (World.platformHeights [3] - World.player.position.y, 0, heightFade)) / heightFade;
			//For each of the ambient objects before the inside ambient, fade the volume from the lower floor to the upper floor
			for (int iAmbientObject = 0; iAmbientObject < 3; iAmbientObject++) {
				// Example: halfway between topFloorAudioStart and the top platform gives
				// playerPositionFade 0.5, so day, night and wind play at half volume.
				ambientAudioSources[iAmbientObject].volume = (1 - playerPositionFade) * ambientVolumes[iAmbientObject];
			}
			//If the athan is not playng, Inside defines ambient override
			if (!World.athanPlaying) {
				//Sets volume to "Inside ambient" level, and the player position fade, and inside audio fade in value from lower lever
				ambientAudioSources[3].volume = Mathf.Clamp (playerPositionFade, insideMinimumVolume, 1) * ambientVolumes[3] * insideAudioFadeIndex;
			}
		}
	}
	
	/*Void ChangeAmbientRolloffDistance
	 * 
	 * Sets ambient rolloff distance min or max
	 * 
	 * @param minDistance: Value is between given maxDistance, float
	 * @param maxDstance: Value is max distance beyond min, float
	 * 
	 */
	private void ChangeAmbientRolloffDistance (float minDistance, float maxDistance) {
		//Loops two ambient objects (only outside primary ambient audio gets this distance fall (the others are establisment – when sound fall of distance change, I did not want to change the main track beyond the predefined sound boundaries)
		for (int irolloffObject = 0; irolloffObject < 2; irolloffObject++) {
			//Sets given distances for each step
			ambientAudioSources[irolloffObject].minDistance = minDistance;
			// Only sources 0 and 1 (day and night) get new rolloff; wind and inside keep their set
			// distances.
			ambientAudioSources[irolloffObject].maxDistance = maxDistance;
		}
	}
	
	/*Void DefineAmbientSoundBounds
	 * 
	 * Defines and helps blend sound boundaries
	 * 
	 */
	private void DefineAmbientSoundBounds () {
		//Transform variable set
		Transform player = World.player;
		//Converts to Vector 3, same hight as player
		Vector3 ambientPosition = new Vector3 (ambientObject.position.x, player.position.y, ambientObject.position.z);
		//Subtraction of Vector3 positions
		Vector3 distanceMarker = player.position - ambientPosition;
		//Float variable, Sound fall off from source (defined audio boundary)
		float triggerRadius = 22;
		//New ray - Ambient Object and Forwarding Player Position
		Ray insideBoundaryRay = new Ray (ambientPosition, distanceMarker);
		//Recast Hit, distance observation 
		RaycastHit insideBoundaryHit;
		//If the ray intersects something on layer 12
		if (Physics.Raycast (insideBoundaryRay, out insideBoundaryHit, 150, 4096)) {
			// Mask 4096 means layer 12 only, and the ray runs out to 150 units from the ambient
			// object at the player's height.
			if (World.player.position.y < topFloorAudioStart) {
				//Distance marker and natural distance extender
				ChangeAmbientRolloffDistance (insideBoundaryHit.distance, insideBoundaryHit.distance + triggerRadius);
			}
		}
		//If player is at first floor
		if (World.player.position.y < topFloorAudioStart) {
			//For main ambient audio
			for (int iAmbientAudioSource = 0; iAmbientAudioSource < 2; iAmbientAudioSource++) {
				//if the given ambient audio source volume is not equal to the proper ambient audio volume
				if (ambientAudioSources[iAmbientAudioSource].volume != ambientVolumes[iAmbientAudioSource]) {
					//Given used audio source is equal to the proper volume
					ambientAudioSources[iAmbientAudioSource].volume = ambientVolumes[iAmbientAudioSource];
				}
			}
			//Control's the fade speed in for the inside ambient audio
			FadeInsideAmbient(ambientPosition, player.position, triggerRadius);
		}
		else {
			//Defines the upper floor audio
			TopFloorAudio(insideBoundaryHit.distance);
		}
	}
}
