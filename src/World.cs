/*
 * Sets up the scene at Awake and holds shared state in static fields that other scripts read.
 * Awake sets texture quality, stores the platform height table, spawns the player controller for
 * the device and loads character textures. OrientPlayerCamera and the player and camera statics
 * need that step done first. Update turns the tawaf arrows while they exist, and
 * DestroyHitParticles fades out and removes the current hit particles.
 */
using UnityEngine;
using System.Collections;

public class World : MonoBehaviour 
{

	public static Transform assetsGroup; //contains all ObjectMeshGroups for Fog Manager
	
	public GameObject[] controllerTypes;
	public static Transform player;
	public static Transform playerCamera;
	
	public static float[] platformHeights;
	
	public Transform startPoint;
	public int startPointPlatformLevel;
	
	public static bool athanPlaying;
	
	private TOD todScript;
	public static float tod;
	
	public static ArrayList prayingMen;
	
	public static Texture2D[] characterFaceTextures;
	public static Texture2D[] characterClothTextures;
	public static Texture2D[] characterHairTextures;
	
	public static GameObject hitParticles;
	
	
	public Transform[] lookAtObjects;
	public static Transform[] staticLookAtObjects;
    //Tawaf Arrows
    public static GameObject tawafArrows;
    public float tawafArrowsRotationSpeed;

    private static Vector3 kaabaPosition;
	
	
	void Awake()
	{
		SetQuality();
  
		assetsGroup = GameObject.Find("Assets").transform;
		// Indexed by platform level. SpawnController reads this table, so it must be set before
		// the controller spawns.
		platformHeights = new float[] {0f, 2.6f, 14.2f, 25.6f, 8.5f};
  		
        kaabaPosition = GameObject.FindGameObjectWithTag("kaaba_look_at").transform.position;
        SpawnController();
	
		GetAllTextures();

        hitParticles = null;
		
		staticLookAtObjects = lookAtObjects;

        // Overrides the inspector value. The speed is in degrees per second and is negative, so
        // the y angle falls: at 50 frames per second that is 2 degrees a frame.
        tawafArrowsRotationSpeed = -100f;

		menuCamera = true;
		tutTextures = false;
	}
	
	
	
    void Main()
    {
		GetTod();	        
    }
	
	void Update()
	{
        RotateTawafArrows();
	}

    private void RotateTawafArrows()
    {
        if (tawafArrows)
        {
            Transform ta = tawafArrows.transform;
            Vector3 rotateVec = ta.eulerAngles;
            rotateVec.y += Time.deltaTime * tawafArrowsRotationSpeed;
            ta.eulerAngles = rotateVec;
        } 
    }
//!!Public Methods
	public static bool WeakSystem()
	{
		// Returns true, so SetQuality and Spawn_Script take their weak-system branches.
		bool weakSystem = true;
		return weakSystem;
	}
	
    void SetQuality()
    {
		if (WeakSystem())
		{
			// masterTextureLimit drops that many mipmap levels: 3 renders textures at an eighth of
			// their size, 1 at half.
			QualitySettings.masterTextureLimit = 3;
		}
		else
		{
			QualitySettings.masterTextureLimit = 1;
		}
    }

    public void SpawnController() 
    {
        // The desktop spawns controller 0 and hides the cursor; other devices spawn the touch
        // controller 1.
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            InstantiateController(0);
 
            Screen.showCursor = false;
        }
        else
        {
            InstantiateController(1);
        }       
    }

    public static void OrientPlayerCamera()
    {
        Quaternion kaabaRotation = Quaternion.LookRotation(kaabaPosition - playerCamera.position);
        Vector3 pRotation = Vector3.zero; //player rotation y-axis
        Vector3 cRotation = Vector3.zero; //camera rotation x-axis

        // The player turns only about y toward the kaaba look-at target, while the camera also
        // takes its pitch; both lose any roll.
        pRotation.y = kaabaRotation.eulerAngles.y;

        cRotation.y = kaabaRotation.eulerAngles.y;
        cRotation.x = kaabaRotation.eulerAngles.x;


        player.eulerAngles = pRotation;
        playerCamera.eulerAngles = cRotation;
    }


		
	void InstantiateController(int controllerTypeIndex)
	{
		Vector3 playerStartPos = startPoint.position;
		// The start height is the platform's height plus the prefab's world y scale plus 0.5:
		// level 2 with a scale of 2 gives 16.7.
		playerStartPos.y = platformHeights[startPointPlatformLevel] + controllerTypes[controllerTypeIndex].transform.lossyScale.y + 0.5f;
        GameObject cObject = Instantiate(controllerTypes[controllerTypeIndex], Vector3.zero, Quaternion.identity) as GameObject;//instatiate cController
		if (controllerTypeIndex == 0)
		{
            player = cObject.transform;
			player.position = playerStartPos;
		}
		else
		{
            // The touch controller's player is a grandchild, so its parent is moved instead. In
            // both cases the camera sits two levels below the player.
            player = cObject.transform.GetChild(0).GetChild(0);
			player.parent.position = playerStartPos;
		}
        playerCamera = player.GetChild(0).GetChild(0);
	}
	void GetTod()
	{
		todScript = GameObject.FindGameObjectWithTag("tod").GetComponent<TOD>();
		tod = todScript.Tod;
	}


	
	void GetTextures(string textureName, Texture2D[] textureCollection)
	{
		myClasses.ResourceManager.LoadTextures(textureName, "Textures/", textureCollection);
	}
	void GetAllTextures()
	{
		// Each assignment stores a new array in the static field and passes that same array to be
		// filled.
		GetTextures("base_model_02_skin", characterFaceTextures = new Texture2D[3]);	
		GetTextures("base_model_cloth", characterClothTextures = new Texture2D[5]);
		GetTextures("base_model_hair", characterHairTextures = new Texture2D[3]);
	}
	
	
	public static void fadeParticles(GameObject fadeParticles, string trigger)
	{
		Animator animator = fadeParticles.GetComponent<Animator>();
        animator.SetTrigger(trigger);
	}
	
	public static void DestroyHitParticles(float waitTime, string trigger)
	{
		if (hitParticles)
		{
			GameObject gameObjectDestroy = hitParticles;
			// The static is cleared first, so new hit particles can be assigned while the old ones
			// fade and are destroyed after waitTime seconds.
			hitParticles = null;
			fadeParticles(gameObjectDestroy, trigger);
			Destroy(gameObjectDestroy, waitTime);
		}
	}
	
	
	
	public static bool menuCamera;
	public static bool tutTextures;
}
