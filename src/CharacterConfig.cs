using UnityEngine;

/// <summary>
/// Picks hair, cloth and beard for a character, at random or from set indices, and writes the final
/// picks back to the fields.
/// </summary>
public class CharacterConfig : MonoBehaviour {
	
	// Character configurations
	//If the Beard type is random
	public bool randomBeard;
	//EachBeard type, index of the beard
	public int beardType;
	//If the cloth type is random
	public bool randomClothes;
	//Index of the cloth type
	public int clothType;
	//If the hair is random
	public bool randomHair;
	//Index of the hair type
	public int hairType;
	/// <summary>
	/// Beard index 0 means no beard, so beardType n turns on beards[n - 1].
	/// </summary>
	public GameObject[] beards;
	/// <summary>
	/// Index 0 is hair, 1 is face and 2 is cloth.
	/// </summary>
	public GameObject[] bodyParts;
	
	//Game Objects
	//Transform, This object transform
	private Transform myTransform;
	/// <summary>
	/// Followers never get the cloth texture at index 0.
	/// </summary>
	public bool follower;

	// Use this for initialization
	void Start () {
		//Local object
		myTransform = transform;
		//Hair texture defined by a method that picks random or given textures for hair and cloth
		bodyParts[0].renderer.material.mainTexture = randomTexture (World.characterHairTextures, hairType, randomHair);
		//Calls void that intializes random beards, including 0 - no beard
		InitializeBeard(beards.Length);
		//Defines face texture to always follow the beard texture (since beard uses the hair texture)
		DefineFaceTexture();
		//Cloth texture defined by the same texture method
		bodyParts[2].renderer.material.mainTexture = randomTexture (World.characterClothTextures, clothType, randomClothes);
	}
	
	/*Void InitializeBeard
	 * 
	 * Initializes beard type randomly
	 * 
	 * @param numberOfBeards: number of beards, int
	 * 
	 */
	private void InitializeBeard (int numberOfBeards) {
		//If beards are random, chooses the beard of one, or the other
		if (randomBeard) {
			// Int Random.Range excludes its upper bound, so this gives 0 (no beard) up to the
			// number of beards.
			beardType = Random.Range(0, numberOfBeards + 1);
		}
		//If the beard Type is greater than zero (accounting no beard choice) and less than or equal to the avaliable beards
		if (beardType > 0 && beardType <= beards.Length) {
			//Searching the beard mesh renderer componenet and trigger it to true
			beards[beardType - 1].GetComponent <SkinnedMeshRenderer>().enabled = true;
			//Defines the beard texture
			beards[beardType - 1].renderer.material.mainTexture = World.characterFaceTextures[hairType];
			//Searches Animator component
			Animator animator = myTransform.GetChild (0).GetComponent <Animator>();
			//Sets boolean beard type to true
			animator.SetBool ("Beard_" + beardType, true);
		}
		//Otherwise, keeps the beard type within range
		else {
			// This keeps an out-of-range set value between 0 and numberOfBeards + 1; no beard is
			// shown.
			beardType = Mathf.Clamp (beardType, 0, numberOfBeards + 1);
		}
	}

	/*Texture2D RandomTexture
	 * 
	 * Chooses a random texture
	 * 
	 * @param textureCollection: the colletion of textures, Texture2D[]
	 * @param textureIndex: the choice of a given texture, int
	 * @param random: true - random choice or false - given choice, bool
	 * 
	 */
	private Texture2D randomTexture (Texture2D[] textureCollection, int textureIndex, bool random) {
		//if the body randomization is turned on for a given part
		if (random) {
			//Uses a random number between the starting point determined by ClothRandomStart and the size of the collection
			textureIndex = Random.Range (ClothRandomStart (textureCollection), textureCollection.Length);
		}
		else {
			//Otherwise, keep the internal int between a given value
			textureIndex = Mathf.Clamp (textureIndex, 0, textureCollection.Length - 1);
		}
		// Compares array references, so only the exact World arrays update hairType or clothType.
		if (textureCollection == World.characterHairTextures) {
			// hairType must be set before InitializeBeard, which uses it to index the face
			// textures.
			hairType = textureIndex;
		}
		else if (textureCollection == World.characterClothTextures) {
			// Stored so the inspector shows the cloth index that was actually chosen.
			clothType = textureIndex;
		}
		//Returns the chosen texture
		return textureCollection[textureIndex];
	}
	
	/*Int ClothRandomStart
	 * 
	 * Chooses the starting point for the random cloth generation, depending on if the character is a follower
	 * 
	 * @param textureCollection: collection of textures to look for, Textrue2D []
	 * 
	 */
	private int ClothRandomStart (Texture2D[] textureCollection) {
		//Trigger for non-zero start point
		int startPoint = 0;
		//If follower and the given texture collection is cloth
		if (textureCollection == World.characterClothTextures && follower) {
			//Starts the collection of random cloth after the zero index value (the "no follower" cloth) 
			startPoint = 1;
		}
		//The starting point is used in the "randomTexture" fucntion
		return startPoint;
		}
	
	/*Void DefineFaceTexture
	 * 
	 * Defines face texture based on hair/beard choice
	 * 
	 */
	private void DefineFaceTexture () {
		//If the beard type is 1
		if (beardType == 1) {
			//Set the face texture to match the beard texture - head body part
			bodyParts[1].renderer.material.mainTexture = World.characterFaceTextures[hairType];
		}
	}
}
