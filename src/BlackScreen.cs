using UnityEngine;

/// <summary>
/// Draws a full-screen texture that fades from opaque to transparent, and creates the menu camera
/// and links it to TOD and to this object.
/// </summary>
public class BlackScreen : MonoBehaviour {

	// Game objects & Prefabs
	//GuiStyle
	private GUIStyle guiStyle;
	/// <summary>
	/// Gets its bloom reference from the menu camera created in Awake.
	/// </summary>
	public TOD todScript;
	//Color, black screen color values - for GUI black screen
	public static Color screenColor;
	//GameObject
	private GameObject menuCamera;
    /// <summary>
    /// Instantiated once in Awake at the prefab's own position and rotation.
    /// </summary>
    public GameObject menuCameraPrefab;

	//Prefabs
	//Texture2D, reference for the black screen
	public Texture2D blackScreen;
	
	//Floats
	//Float, Black screen speed
	public float fadeSpeed;
	//Rect
	private Rect blackScreenSize;

	void Awake () {
		//Sets the GUI depth
		GUI.depth = 1;
		//Instantiates Gui style
		guiStyle = new GUIStyle ();
		//Sets Gui style normal background to black screen
		guiStyle.normal.background = blackScreen;
		//Creates new Rect for screen size
		blackScreenSize = new Rect (0, 0, Screen.width, Screen.height);
		//Sets the black screen color to white
		screenColor = Color.white;
		//Sets the black screen to opaque, so it fades from black
		screenColor.a = 1;
		//Sets the GUI to pre-defined colors
		GUI.color = screenColor;
        // Texture, screen rect and GUI style are set before this, and the bloom and blackScreen
        // links are set right after it; a screen resize after Awake is not picked up.
        menuCamera = Instantiate(menuCameraPrefab, menuCameraPrefab.transform.position, menuCameraPrefab.transform.rotation) as GameObject;
        //Sets Tod side variables for menu camera
        todScript.bloom = menuCamera.GetComponent<MobileBloom>();
        // MenuCamera gets this GameObject so it can work with the black screen.
        menuCamera.GetComponent<MenuCamera>().blackScreen = gameObject;

	}

	/*Void OnGUI
	 * 
	 * Calls early, controls main labels on GUI
	 * 
	 */
	void OnGUI () {
		//Calls function that fades black screen in (from black to no-black)
		FadeBlackScreen(-1);
		//Adds the blackScreen to the GUI
		GUI.Box(blackScreenSize, string.Empty, guiStyle);
	}

	/*Void FadeBlackScreen
	 * 
	 * Fades black screen
	 * 
	 * @param direction: in/out, float
	 */
	private void FadeBlackScreen (float direction) {
		//Changes alpha value by time x fadeSpeed x direction
		screenColor.a += Time.deltaTime * fadeSpeed * direction;
		//Fixes the colors at a prefine value
		screenColor.a = Mathf.Clamp(screenColor.a, 0, 1);
		//Sets the current GUI color to the "black screen" color
		GUI.color = screenColor;
	}
}
