using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Overlay panel for the sign texts. Static state is shared so buttons and MouseLook can open it;
/// desktop animates position and size, phones fade alpha instead.
/// </summary>
public class InfoBoxGui : MonoBehaviour {
  public static bool infoBoxActive;
  public static float infoBoxClickDistance;

  public GUIStyle guiStyle;
  public int guiWidth;
  public int guiHeight;
  public int borderDistance;
  public Texture2D bgTexture;
  public Texture2D titleTexture;
  public Texture2D exitButtonTexture;

  public Texture2D upArrow;
  public Texture2D upArrowGray;

  public Texture2D downArrow;
  public Texture2D downArrowGray;

  public static string mainTitle;

  public static int textIndex;

  int textOffset;

  int titleTextSize;
  int titleWidth;
  int titleHeight;

  int exitButtonSize;
  Rect drawExitPosition;

  TextAsset[] infoBoxTexts; //carrega os textos da infoBox na memï¿½ria

  int textBoxHeight;
  int textBoxWidth;
  int dynamicTextBoxHeight;
  int boxTextSize;

  public int scrollIndex;

  int arrowSize;
  public int scrollSpeed;

  //Posiï¿½ï¿½o spawn da GUI
  static Vector3 infoBoxSpawnPosition;

  //Posiï¿½ï¿½o final da GUI
  Vector3 infoBoxEndPosition;

  //Tamanho da caixa de texto em telas
  Vector3 infoBoxEndSize;

  Vector3 guiPosition;
  float lerpIndex;

  public static int direction;
  public static float guiAnimationSpeed;

  Transform player;
  CharacterMotor characterMotor;
  mobileControl myMobileControl;

  public Color textColor;
  static Transform clickedButton;

  public static Color guiColor;

	//toques
  Rect scrollTouchArea;
  int startClickPosition;
  int maxScroll;
  int actuallScrollPosition;

  //controla o cache do gui pelo gui skin manager na primeira vez q ï¿½ aberto
  bool guiCached;

  void Awake(){
      // Starts active so the first OnGUI pass draws once and caches the style, then OnGUI turns it
      // off.
      infoBoxActive = true;
      guiCached = false;
  }

	void Start(){
    guiAnimationSpeed = 0;
    clickedButton = null;
    scrollSpeed = 2;
    infoBoxClickDistance = 5;
    player = World.player.transform;
    GetCharacterControl(player);
    guiPosition = Vector3.zero;
    direction = 1;
    dynamicTextBoxHeight = 0;
    mainTitle = "PLACEHOLDER";
    borderDistance = Screen.height/15;//distï¿½ncia da infoBox com a borda da janela
    guiHeight = Screen.height - (borderDistance*2);
    // Keeps the panel's aspect ratio from its height; e.g. a height of 600 gives a width of 904.
    guiWidth = (int)(guiHeight*1.507f);

		//afugenta a cor cinzenta padrï¿½o da guiSkin
    textColor = new Color (207.0f/255.0f, 245.0f/255.0f, 1.0f, 1.0f);
    guiStyle.normal.textColor = textColor;

    SizesConfiguration();
    // This mobile exit position is computed once; DrawExit recomputes it every frame on desktop
    // only.
    drawExitPosition = new Rect(guiWidth - (int)(textOffset*1.5f) - exitButtonSize, exitButtonSize/4 + textOffset, exitButtonSize, exitButtonSize);
    textBoxWidth = (guiWidth - textOffset*3);
    DefineLerpVariables();

    LoadInfoBoxTexts();

    guiColor = Color.white;
    guiColor.a = 0; //inicia tranparente

    if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
      guiColor.a = 1; //desktop inicia opaco
    }

    // Starts at the final position so the caching pass draws full size; on desktop,
    // InfoBoxAnimation later moves it from the spawn point.
    guiPosition = infoBoxEndPosition;

    // Screen-space rect built from the final panel position, so touch scrolling assumes the panel
    // does not move on phones.
    scrollTouchArea = new Rect((int)(textOffset*1.5f) + (int)guiPosition.x, titleHeight + (int)(textOffset*1.2f) + (int)guiPosition.y,
                                  textBoxWidth, textBoxHeight);
    startClickPosition = 0;
    maxScroll = 0;
    actuallScrollPosition = 0;
    scrollIndex = 0;
	}

	void OnGUI () {
		if(infoBoxActive){

			if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
	      LockMovement();
	      ShowCursor();
	      // Animates only while lerpIndex still has room in the current direction: up to 1 when
	      // opening, down to 0 when closing.
	      if (direction == 1 && lerpIndex < 1 || direction == -1 && lerpIndex > 0) {
	        InfoBoxAnimation();
	      }
			}
			else{
				FadeGui();
			}

			// Everything drawn after this uses coordinates relative to the panel's top-left
			// corner.
			GUI.BeginGroup(new Rect((int)guiPosition.x, (int)guiPosition.y, guiWidth, guiHeight));
	    DrawBackground();

			DrawTitle(mainTitle, new Rect((int)(textOffset*1.5f), textOffset, titleWidth, titleHeight), null, TextAnchor.MiddleLeft);
			DrawTextBox();

			if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
				DrawScroolArrows(downArrow, downArrowGray, new Rect(guiWidth - textOffset*1.5f - arrowSize, guiHeight - arrowSize*1.5f  - textOffset, arrowSize, arrowSize));
				DrawScroolArrows(upArrow, upArrowGray, new Rect(guiWidth - textOffset*2.6f - arrowSize, guiHeight - arrowSize*1.5f - textOffset, arrowSize, arrowSize));
			}
			else{
				ScrollWithTouch();
			}

	    DrawExit();
	    GUI.EndGroup();
		}

		// Runs on the first frame only: it hides the panel again after one draw, on phones resets
		// alpha so the next open fades in from 0, and on the desktop frees the motor and hides the
		// cursor again, which the draw locked and showed.
		if(!guiCached){
			if((Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)){
				guiColor.a = 0;
			}
			if(characterMotor){
				characterMotor.guiActive = false;
				Screen.showCursor = false;
			}
			infoBoxActive = false;
			guiCached = true;
		}
	}

	void GetCharacterControl(Transform player){
		// A CharacterMotor means the desktop controller; otherwise a mobileControl is assumed, and
		// the other field stays null.
		if (player.GetComponent<CharacterMotor>()){
			characterMotor = player.GetComponent<CharacterMotor>();
		}
		else{
			myMobileControl = player.GetComponent<mobileControl>();
		}
	}

  void LoadInfoBoxTexts(){
    // The order must match textIndex and the button indices; MouseLook treats index 10 specially.
    // A missing resource yields a null entry.
    List<TextAsset> textAssets = new List<TextAsset> {
      Resources.Load ("Text/KAABA") as TextAsset,
      Resources.Load ("Text/MAQAM_IBRAHIM") as TextAsset,
      Resources.Load ("Text/SAFA_MARWA") as TextAsset,
      Resources.Load ("Text/SAFA") as TextAsset,
      Resources.Load ("Text/MARWA") as TextAsset,
      Resources.Load ("Text/HATIN") as TextAsset,
      Resources.Load ("Text/BLACK_STONE") as TextAsset,
      Resources.Load ("Text/TAWAF") as TextAsset,
      Resources.Load ("Text/MECCA_HILL_EAST") as TextAsset,
      Resources.Load ("Text/MEDINA") as TextAsset,
      Resources.Load ("Text/BRAVOLIX") as TextAsset,
      Resources.Load ("Text/ZAMZAM") as TextAsset,
      Resources.Load ("Text/MECCA_HILL_WEST") as TextAsset
    };

    infoBoxTexts = textAssets.ToArray ();
  }

  void LockMovement(){

    if(characterMotor && !characterMotor.guiActive){
      characterMotor.guiActive = true;
    }
  }


  void ShowCursor(){
    if (Screen.showCursor == false && direction == 1){
      Screen.showCursor = true;
    }
  }

  void ExitButtonSize(){

    if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
      exitButtonSize = titleHeight/2;
    }
    else{
      exitButtonSize = titleHeight - textOffset/2;
    }
  }

	void SizesConfiguration(){
    // Every size derives from guiWidth and guiHeight, so this must rerun whenever they change, as
    // it does each animation frame.
    textOffset = guiWidth/20;
    boxTextSize = guiHeight/24;
    titleWidth = guiWidth;
    titleHeight = guiHeight/8;
    titleTextSize = (int)(titleHeight/1.5f);
    // The text area is the panel height minus room for the title and the bottom row, less padding.
    textBoxHeight = guiHeight - (titleHeight*2) - (int)(textOffset*2.4f);
    ExitButtonSize();
    // Arrows share the exit button size, so the order matters: ExitButtonSize must run first.
    arrowSize = exitButtonSize;

	}

  //dependendo da direï¿½ï¿½o ao entrar vai do início para o fim e ao sair acontece o contrário
  public static void DefineButtonPosition(Transform button, int GuiSpawnDirection) {
    // direction is 1 to open and -1 to close. The spawn point is the sign's screen position, with
    // y flipped because GUI coordinates grow downward.
    direction = GuiSpawnDirection;

    infoBoxSpawnPosition = Camera.main.WorldToScreenPoint(button.position);
    infoBoxSpawnPosition.y = Screen.height - infoBoxSpawnPosition.y;

    clickedButton = button;
  }

  void DefineLerpVariables(){
    infoBoxEndPosition = new Vector3((Screen.width-guiWidth)/2, borderDistance, 0);//ponto final da caixa no Android
    infoBoxEndSize = new Vector3(guiWidth, guiHeight, 0);//tamanho final da caixa para Android
    lerpIndex = 0;//zera o índice do lerping
  }
  void InfoBoxAnimation(){
    // Clamped to 0..1, so reaching 0 with direction -1 marks the close as finished in DrawExit.
    lerpIndex = Mathf.Clamp(lerpIndex += Time.deltaTime * direction * guiAnimationSpeed, 0.00f, 1.00f);

    guiPosition = Vector3.Slerp(infoBoxSpawnPosition, infoBoxEndPosition, lerpIndex);
    // Size grows from zero to full size together with position, so the panel appears to grow out
    // of the sign.
    Vector3 actualSize = Vector3.Slerp(Vector3.zero, infoBoxEndSize, lerpIndex);
    guiWidth = (int)actualSize.x;
    guiHeight = (int)actualSize.y;
    SizesConfiguration();
  }

  void FadeGui(){
    // On phones, opening and closing is a fade at about one second for a full change, driven by
    // direction.
    guiColor.a = Mathf.Clamp(guiColor.a += (direction * Time.deltaTime), 0.0f, 1.0f);
    GUI.color = guiColor;
  }

  void DrawBackground(){
    guiStyle.normal.background = bgTexture;
    GUI.Box(new Rect(0, 0, guiWidth, guiHeight), string.Empty, guiStyle);
  }

  //quando não tem texture, usa a titleTexture default da infoBox
  void DrawTitle(string title, Rect position, Texture2D texture, TextAnchor alignment){
		//configuracao de estilo e fonte do titulo
    guiStyle.fontSize = titleTextSize;
    // guiStyle is shared by every element, so each draw must set its own background, alignment and
    // font before use.
    guiStyle.normal.background = texture;
    guiStyle.alignment = alignment;
    guiStyle.fontStyle = FontStyle.Bold;

    GUI.Box(position, title, guiStyle);
  }

  void DrawTextBox(){
		//configuração de estilo e fonte da caixa de texto
    guiStyle.normal.background = null; //tira a textura de titulo
    guiStyle.alignment = TextAnchor.UpperLeft;
    guiStyle.fontSize = boxTextSize;
    textBoxWidth = (guiWidth - textOffset*3); //largura mínima de cada bloco de texto

    //carrega o texto a ser mostrado na infoBox
    TextAsset infoBoxTextAsset = infoBoxTexts[textIndex];

    GUI.BeginGroup(new Rect((int)(textOffset*1.5f), titleHeight + (int)(textOffset*1.2f), textBoxWidth , textBoxHeight));
      // The inner group is offset by scrollIndex, which is 0 or negative, so a negative value
      // shifts the text upward.
      GUI.BeginGroup(new Rect(0, scrollIndex, textBoxWidth , textBoxHeight - scrollIndex));
        GUILayout.Box(infoBoxTextAsset.text, guiStyle, GUILayout.Width(textBoxWidth));
        // The measured text height feeds the scroll limits on the next frames.
        dynamicTextBoxHeight = (int)GUILayoutUtility.GetLastRect().height;
      GUI.EndGroup();
    GUI.EndGroup();
  }

  void DrawScroolArrows(Texture2D arrowType, Texture2D arrowTypeGray, Rect position){
    // maxScroll is the most negative offset allowed; it is 0 or positive when the text fits, and
    // then scrolling down is blocked.
    int maxScroll = -dynamicTextBoxHeight + textBoxHeight;

    DesfineTexture(arrowType, arrowTypeGray, maxScroll);

    // RepeatButton fires every frame while held, so each step moves by scrollSpeed pixels, the
    // last one only as far as the limit.
    if (GUI.RepeatButton(position, string.Empty, guiStyle)){
      if (arrowType == upArrow){
        if(scrollIndex < 0){
          scrollIndex = Mathf.Min(scrollIndex + scrollSpeed, 0);
        }
        else{
          scrollIndex = 0;
        }
      }
      else{
        if(maxScroll < 0){
          if(scrollIndex > maxScroll){
            scrollIndex = Mathf.Max(scrollIndex - scrollSpeed, maxScroll);
          }
          else{
            scrollIndex = maxScroll;
          }
        }
      }
    }
  }

	/*****************************
	* TOQUES
	******************************/

	void MouseTouch(){
		Vector2 mousePosition = Input.mousePosition;

		if(scrollTouchArea.Contains(mousePosition)){
			if (Input.GetMouseButtonDown(0)){
				startClickPosition = (int)Input.mousePosition.y;
				maxScroll = -dynamicTextBoxHeight + textBoxHeight;
			}
			if (Input.GetMouseButton(0)){
				// The drag offset is added to the position saved at release and clamped to
				// maxScroll..0; e.g. saved -40 plus a 30 px drag gives -10.
				scrollIndex = Mathf.Clamp(actuallScrollPosition + (startClickPosition - (int)Input.mousePosition.y), maxScroll, 0);
				// At a limit the drag origin is rebased, so reversing direction responds at once
				// with no dead zone.
				if(scrollIndex == 0 || scrollIndex == maxScroll){
					startClickPosition = (int)Input.mousePosition.y;
					actuallScrollPosition = scrollIndex;
				}
			}
		}

		if (Input.GetMouseButtonUp(0)){
			actuallScrollPosition = scrollIndex;
		}
	}

	void screenTouch(){
		int amountFingers = Input.touchCount;

		for(int i = 0; i < amountFingers; i++){
			Touch touch  = Input.GetTouch(i);
			Vector2 touchLocation = touch.position;

			if(scrollTouchArea.Contains(touchLocation)){
				if(touch.phase == TouchPhase.Began){
					startClickPosition = (int)touchLocation.y;
					// A text that fits its box stays at 0.
					maxScroll = Mathf.Min(-dynamicTextBoxHeight + textBoxHeight, 0);
				}
				if(touch.phase == TouchPhase.Moved){
					scrollIndex = Mathf.Clamp(actuallScrollPosition + (startClickPosition - (int)touchLocation.y), maxScroll, 0);

					if(scrollIndex == 0 || scrollIndex == maxScroll){
						startClickPosition = (int)touchLocation.y;
						actuallScrollPosition = scrollIndex;
					}
				}
			}

			// Ended and Canceled are handled even outside the area, so lifting the finger anywhere
			// keeps the scroll position.
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				actuallScrollPosition = scrollIndex;
			}
		}
	}

	void ScrollWithTouch(){
		screenTouch();
	}

  //muda as texturas em relação a posição do scroll
  void DesfineTexture(Texture2D texture, Texture2D textureGray, int maxScroll){
    if (texture == upArrow){
      // An arrow is grayed out when no further scroll is possible that way or the text needs no
      // scrolling.
      if(scrollIndex == 0 || maxScroll >= 0){
        guiStyle.normal.background = textureGray;
      }
      else{
        guiStyle.normal.background = texture;
      }
    }
    else{
      if(scrollIndex == maxScroll || maxScroll >= 0){
        guiStyle.normal.background = textureGray;
      }
      else{
        guiStyle.normal.background = texture;
      }
    }
  }

  //corrige a posicao do player na presença da musafaCamera
  void CorrectPlayerRotation(){
    Transform activeCamera = Camera.main.transform;
    Vector3 cameraAngles = activeCamera.eulerAngles;
    Vector3 playerRotation = Vector3.zero;

    playerRotation.y = activeCamera.eulerAngles.y;

    if (characterMotor){//desktop
      // MouseLook keeps its own pitch, so it is synced to the camera's current x angle, up above
      // the horizon and down below it, or the view would snap back once mouse-look resumes.
      activeCamera.GetComponent<MouseLook>().rotationY = cameraAngles.x > 180 ? 360 - cameraAngles.x : -cameraAngles.x;
    }

    // The player takes only the camera's yaw; the camera angles are restored afterwards because
    // rotating the player moves a child camera.
    player.eulerAngles = playerRotation;
    activeCamera.eulerAngles = cameraAngles;
  }

  void DrawExit () {
    guiStyle.normal.background = exitButtonTexture;

    if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
      drawExitPosition = new Rect(guiWidth - (int)(textOffset*1.5f) - exitButtonSize, exitButtonSize/2 + textOffset, exitButtonSize, exitButtonSize);
    }

    // The exit button is ignored until the panel is fully opaque, which blocks closing halfway
    // through a phone fade.
    if (GUI.Button(drawExitPosition, string.Empty, guiStyle) && guiColor.a == 1){

      if(characterMotor){
        Camera.main.GetComponent<MouseLook>().infoBoxOpenenig = false;
        DefineButtonPosition(clickedButton, -1);

        guiAnimationSpeed = 2;
        Screen.showCursor = false;
        scrollIndex = 0;
      }
      else{

				myMobileControl.infoBoxOpening = false;
        direction = -1;
      }
      CorrectPlayerRotation();
    }

    // The panel deactivates only once the closing animation or fade is finished, and only then is
    // movement released.
    if(characterMotor){
      if(direction == -1 && lerpIndex == 0){
        infoBoxActive = false;
        characterMotor.guiActive = infoBoxActive;
      }
    }
    else{//mobile

      if(guiColor.a == 0){
        infoBoxActive = false;
				actuallScrollPosition = 0;
				scrollIndex = 0;
      }
    }
  }
}
