/*
 * Slides a share panel down from the top edge of the screen and sends a resized screenshot, with a
 * fixed message and link, to the service the user picks. Each OnGUI call moves the panel, then
 * draws it, then runs the one-time CacheGui step. Presses handled in DrawButton either flip the
 * static shareGuiActive flag, which sets the slide direction, or start the PostToSNS coroutine.
 * The static pausePlayer flag set here is read by other scripts.
 */
using UnityEngine;
using System.Collections;

public class ShareGui : MonoBehaviour
{
	
	
	public int animationSpeed;
	public static bool shareGuiActive;
	public static bool pausePlayer;
	
	private bool guiCached;
	public GUIStyle guiStyle;
	
	public Texture2D backGround;
	public Texture2D lasche;
	private Texture2D faceBookTex;
	public Texture2D faceBookTexBig;
	private Texture2D twitterTex;
	public Texture2D twitterTexBig;
	private Texture2D mailTex;
	public Texture2D mailTexBig;
	
	private Rect shareGroup;
	private Vector2 lascheSize;
	private Vector2 iconSize;
	private int backgroundHeight;
	private int backgroundMargin;
	private int iconSpacing;

	private Texture2D screenCapture;
	string message;
	string url;
	
	
	// Use this for initialization
	void Start()
	{
		faceBookTex = faceBookTexBig;
		twitterTex = twitterTexBig;
		mailTex = mailTexBig;
		shareGuiActive = true;
		pausePlayer = false;
		guiCached = false;
		guiStyle = new GUIStyle();
		// Worked sizes for a 1000-pixel-wide screen: icons are 200 by 50, the lasche is 100 by 50,
		// spacing is 20, the background is 680 wide and 70 high, the margin is 160, and the group
		// is Rect(160, -70, 680, 120).
		iconSize.x = Screen.width / 5;
		iconSize.y = (iconSize.x * 0.25f);
		lascheSize.x = iconSize.x / 2;
		lascheSize.y = lascheSize.x * 0.5f;
		iconSpacing = (int) (iconSize.x / 10.0f);
		int backgroundWidth = (int) (iconSize.x * 3f) + (iconSpacing * 4);
		backgroundHeight = (int) iconSize.y  + iconSpacing;
		backgroundMargin = (Screen.width - backgroundWidth) / 2;
		// The group starts one background height above the screen, and its extra lasche height
		// leaves only the lasche strip showing at the top edge.
		shareGroup = new Rect((Screen.width - backgroundWidth) / 2, -backgroundHeight, backgroundWidth, backgroundHeight + (int) lascheSize.y);
		
		
		screenCapture = null;
		
		message = "Immerse yourself in a fascinating 3D World of Islam. Download Mecca 3D now!";
    	url = "http://share.example";
	}
	
	
	
	void OnGUI()
	{
		GuiAnimation();
		DrawGui();
		// CacheGui runs last, so the very first pass draws the panel open once before CacheGui
		// closes it and snaps it back up.
		CacheGui();
	}
	
	
	
	private void GuiAnimation()
	{
		int translateFactor = animationSpeed;
        if (!shareGuiActive)
        {
            translateFactor = -animationSpeed;
        }

        // Moves the group animationSpeed pixels per second, down while active and up while not,
        // clamped between fully hidden and fully shown. With a speed of 140, a 70-pixel panel
        // takes half a second. OnGUI can run several times per frame, and each call adds the step
        // again.
        shareGroup.y = Mathf.Clamp(shareGroup.y += Time.deltaTime * translateFactor, -backgroundHeight, 0f);
	}
	
	
	private void DrawGui()
	{
		GUI.depth = -2;
		if (shareGuiActive) 
		{
			// While the panel is open, three invisible buttons cover the screen below the panel
			// strip and the margins beside it, so a press outside the panel closes it.
			DrawButton(null, 0, backgroundHeight, Screen.width, Screen.height - backgroundHeight, 0);
			DrawButton(null, 0, 0, backgroundMargin, backgroundHeight, 0);
			DrawButton(null, Screen.width - backgroundMargin, 0, backgroundMargin, backgroundHeight, 0);
		}
		GUI.BeginGroup(shareGroup);
		// Icons are skipped while the group is fully hidden, but the lasche below is always drawn
		// so the panel can still be opened.
		if (shareGroup.y != -backgroundHeight)
		{
			DrawTexture(backGround, 0, 0, (int) shareGroup.width, backgroundHeight);
			// In the 1000-pixel example the icons sit at x 20, 240 and 460. Switch indexes 2, 3
			// and 4 pick the service in PostToSNS.
			DrawButton(twitterTex, iconSpacing, iconSpacing / 2, (int) (iconSize.x), (int) iconSize.y, 2);
			DrawButton(faceBookTex, iconSpacing * 2 + (int) iconSize.x, iconSpacing / 2, (int) (iconSize.x), (int) iconSize.y, 3);
			DrawButton(mailTex, iconSpacing * 3 + (int) (iconSize.x * 2), iconSpacing / 2, (int) (iconSize.x), (int) iconSize.y, 4);
		}
		DrawButton(lasche, (int) (shareGroup.width / 2.0f) - (int) (lascheSize.x / 2.0f), (int)(shareGroup.height - (int) lascheSize.y), (int) (lascheSize.x), (int) lascheSize.y, 1);
		
		
		GUI.EndGroup();
		
		
	}
	
	
	
	IEnumerator PostToSNS(int switchIndex)
	{
		// Snaps the panel shut before the frame ends, so the capture taken after WaitForEndOfFrame
		// shows no icons.
		shareGroup.y = -backgroundHeight;
		shareGuiActive = false;
		yield return new WaitForEndOfFrame();
		
		screenCapture = ScreenCapture.Capture();
        // Keeps the aspect ratio at a width of 843: a 2048 by 1536 capture becomes 843 by 632.
        float screenRatio = screenCapture.height * 1.0f / (screenCapture.width * 1.0f);
        int newWidth = 843;
        TextureScale.Bilinear(screenCapture, newWidth, (int) (newWidth * screenRatio)); 
		screenCapture.Compress(true);
		
				
		// Posting happens only in the iPhone player; on other platforms the capture is made and
		// nothing is sent. pausePlayer is cleared when a service call returns true.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
			switch (switchIndex)
			{
			case 3:

				if (iOS_PostToServices.PostToFacebook(message, url, screenCapture, gameObject.name, "OnFinishedPostToService"))
				{
					pausePlayer = false;
				}
				break;
			
			case 2:
				if (iOS_PostToServices.Tweet(message, url, screenCapture, gameObject.name, "OnFinishedPostToService"))
				{
					pausePlayer = false;
				}
			break;
			
		
			case 4:
				iOS_PostToServices.MailInfo mailInfo = new iOS_PostToServices.MailInfo();
				mailInfo.subject = "Mecca 3D - An Interactive Journey To Islam";
				mailInfo.toList = null;
				mailInfo.ccList = null;
				mailInfo.bccList = null;
				if (iOS_PostToServices.SendMail(ref mailInfo, message, url, screenCapture, gameObject.name, "OnFinishedPostToService"))
				{
					
					pausePlayer = false;
				}
				break;
			}            
		}
	}
	
	private void DrawTexture(Texture2D texture, int positionX, int positionY, int width, int height)
	{
		GUI.DrawTexture(new Rect(positionX, positionY, width, height), texture);
	}
	
	private void DrawButton(Texture2D texture, int positionX, int positionY, int width, int height, int switchIndex)
	{
		guiStyle.normal.background = texture;
		if (switchIndex == 0)
		{
			// RepeatButton reports true while it is held, so the close takes effect on the press
			// itself rather than on release.
			if(GUI.RepeatButton(new Rect(positionX, positionY, width, height), string.Empty, guiStyle))
			{
				if (shareGuiActive)
				{
					shareGuiActive = false;
					pausePlayer = false;
				}
				
			}
		}
		else 
		{
			if(GUI.Button(new Rect(positionX, positionY, width, height), string.Empty, guiStyle))
			{
				switch (switchIndex)
				{
				case 1:
					if (!shareGuiActive)
					{
						shareGuiActive = true;
						pausePlayer = true;
					}
					else
					{
						shareGuiActive = false;
						pausePlayer = false;
					}
					break;
				default:
					StartCoroutine("PostToSNS", switchIndex);
					break;
				}
			}
		}
	}
	
	private void CacheGui()
	{
		if (!guiCached) 
		{
			guiCached = true;
			shareGuiActive = false;
			shareGroup.y = -backgroundHeight;
		}
	}
	
	private void DrawScreenCapture()
	{
		if (screenCapture)
		{
			DrawTexture(screenCapture, Screen.width - screenCapture.width, Screen.height - screenCapture.height, screenCapture.width, screenCapture.height);
		}
	}
}
