/*
 * Draws a tutorial overlay of an iPad texture with a looping 24-frame thumb animation until the
 * joystick reports that the tutorial has ended. It fades in when World.tutTextures is set and
 * fades out three seconds after both joysticks are touched.
 */
using UnityEngine;
using System.Collections;

public class iPadGui : MonoBehaviour 
{
	public MyJoystick myJoystick;
	
	
	public Texture2D iPadTexture;
	public Texture2D[] thumbAnimation;
	
	private int iPadSize;
	private Rect iPadPosition;
	
	private Color onGuiColor;
	private float blendSpeed;
	
	public bool iPadShowing;
	
	// Use this for initialization
	void Start () 
	{
		iPadSize = Screen.width / 3;
        // On a 1024 by 768 screen the square is 341 pixels wide at x 342, y 342, centred at
        // two-thirds of the screen height.
        iPadPosition = new Rect(Screen.width / 2 - iPadSize / 2, Screen.height / 1.5f - iPadSize / 2, iPadSize, iPadSize);
		
		onGuiColor = Color.white;
		onGuiColor.a = 0f;
		GUI.color = onGuiColor;
		
		thumbAnimation = new Texture2D[24];
		myClasses.ResourceManager.LoadTextures("tutorial_animation", "Thumbs_Animation/", thumbAnimation);
		blendSpeed = -1.0f;
		iPadShowing = false;
	}
	
	void OnGUI () 
	{
		if (!myJoystick.tutorialEnded)
		{
			OnGuiBlend();
            GUI.DrawTexture(iPadPosition, iPadTexture);

			float t = Time.time * 12;
            // Plays at twelve frames per second: at 2.5 seconds t is 30, giving frame 6.
            int i = (int)(t % thumbAnimation.Length);
			
            GUI.DrawTexture(iPadPosition, thumbAnimation[i]);
			
		}
	}
	
	void OnGuiBlend()
	{		
		if (World.tutTextures)
		{
			if (myJoystick.BothJoysticksTouched())
			{
				StartCoroutine(HideIpad());
			}
			else 
			{
				blendSpeed = 1.0f;
				iPadShowing = true;				
			}
		}
		onGuiColor.a = Mathf.Clamp(onGuiColor.a += Time.deltaTime * blendSpeed, 0f, 1f);
		GUI.color = onGuiColor;
	}
	
	IEnumerator HideIpad()
	{
		yield return new WaitForSeconds(3f);
		blendSpeed = -0.7f;
        iPadShowing = false;
	}
}
