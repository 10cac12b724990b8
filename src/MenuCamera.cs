using UnityEngine;

/// <summary>
/// Menu camera: it orbits the target until Enter is pressed, then flies to the player camera and
/// hands over control.
/// </summary>
public class MenuCamera : MonoBehaviour {
  TOD todScript;
  Transform thisTransform;
  public float rotationSpeed; //velocidade inicial da cãmera
  Transform kaaba; //ponto pra mirar a cãmera

  //posiï¿½ï¿½es dos elementos da GUI no android"
  int backGroundPositionY; //posição de acordo com parâmetro
  int titlePositionY;//posição baseada na largura da imagem
  int titleHeight; //height da imagem
  int enterWidth; //largura do botão de enter
  int enterHeight; //altura do botão de entrar
  int enterPositionX; //posição x do botão de entrar
  int enterPositionY; //posição y do botão de entrar
  int creditsWidth; //largura do titulo de créditos
  int creditsHeight; //aljura do titulo de créditos
  int creditsPositionX; //posição x do titulo de créditos
  int creditsPositionY; //posição y do titulo de créditos
  GUIStyle guiStyle; //estilo da imagem
  public Texture2D backGround; //background do menu
  public Texture2D title; //texture do nome do jogo
  public Texture2D enter; //botao de entrar
  public Texture2D credits; //texture de créditos
  bool lerpTostart; //se a animação de indo pra posição inicial do jogo foi habilitada
  float lerpSpeed; //velocidade da animação de ir pra posição inicial do jogo
  bool fadeGui; //diz se a gui tem que sumir
  Color guiColor; //cor confiuguração da gui
  public GameObject blackScreen;

	void Start () {
    // The player camera is assumed to hold the scene's audio listener, so this copy is removed to
    // avoid two listeners.
    Destroy(GetComponent<AudioListener>());
    GUI.depth = 0;

    todScript = GameObject.FindGameObjectWithTag("tod").GetComponent<TOD>();

    guiStyle = new GUIStyle();
    thisTransform = transform;
    // The background is drawn square at screen width, so this shifts it up to center it vertically
    // on a wide screen.
    backGroundPositionY = - ((Screen.width - Screen.height)/2);
    titleHeight = (int)(Screen.width*0.163f);
    enterWidth = Screen.width/4;
    titlePositionY = titleHeight/8;
    enterHeight = (int)(enterWidth*0.254f);
    enterPositionX = Screen.width/2 - enterWidth/2;
    enterPositionY = Screen.height - (int)(enterHeight*2.2f);
    creditsWidth = (int)(Screen.width/1.4f);
    creditsHeight = (int)(creditsWidth*0.0312f);
    creditsPositionX = Screen.width/2 - creditsWidth/2;
    creditsPositionY = Screen.height - (enterHeight/2) - creditsHeight/2;
    kaaba = GameObject.FindGameObjectWithTag("kaaba_look_at").transform;
    thisTransform.rotation = Quaternion.LookRotation(kaaba.position - thisTransform.position);
    lerpTostart = false;
    lerpSpeed = 1.0f;
    fadeGui = false;
    guiColor = GUI.color;
  }

	void OnGUI () {
    if(fadeGui){
      guiColor.a = Mathf.Clamp(guiColor.a -= Time.deltaTime, 0.0f, 1.0f);
      GUI.color = guiColor;
    }
	  DrawTexture(backGround, 0, backGroundPositionY, Screen.width, Screen.width);
	  DrawTexture(title, 0, titlePositionY, Screen.width, titleHeight);
	  DrawButton(enter, enterPositionX, enterPositionY, enterWidth, enterHeight);
	  DrawTexture(credits, creditsPositionX, creditsPositionY, creditsWidth, creditsHeight);
	}

  void Update () {
    if(!lerpTostart){
      thisTransform.RotateAround(kaaba.position, Vector3.up, Time.deltaTime * -rotationSpeed);
      UpdatePlayerPosition();
    }
    else{
      lerpSpeed += 4 * Time.deltaTime;
      // A lerp with growing speed eases in toward the target but gets there only by float
      // rounding, so the exact-equality check below may wait a few frames.
      thisTransform.position = Vector3.Lerp(thisTransform.position, World.playerCamera.position, Time.deltaTime * lerpSpeed);
      thisTransform.rotation = Quaternion.LookRotation(kaaba.position - thisTransform.position);
      // The tutorial is enabled a bit before arrival, at under 0.1 units away.
      if(Vector3.Distance(thisTransform.position, World.playerCamera.position) < 0.1f){
        World.tutTextures = true;
      }

      if(thisTransform.position == World.playerCamera.position){
        World.menuCamera = false;
        todScript.bloom = World.playerCamera.camera.GetComponent<MobileBloom>();
        todScript.ChangeLightBloom();
        World.OrientPlayerCamera();
        Destroy(gameObject);
      }
    }
  }

  void UpdatePlayerPosition(){
    Vector3 playerPosition = World.player.position;
    // While orbiting, the player follows the camera in x and z and keeps its own height.
    playerPosition.x = thisTransform.position.x;
    playerPosition.z = thisTransform.position.z;

    World.player.position = playerPosition;
  }

  /// Essa função desenha a imagem na tela
  void DrawTexture(Texture2D texture, int positionX, int positionY, int width, int height){
    guiStyle.normal.background = texture;
    GUI.Box(new Rect(positionX, positionY, width, height), string.Empty, guiStyle);
  }

  /// Essa função desenha os botoes na tela
  void DrawButton(Texture2D texture, int positionX, int positionY, int width, int height){
    guiStyle.normal.background = texture;
    // Enter works only while blackScreen exists and its fade is finished, so it acts once and
    // never during the fade-in.
    if(GUI.Button(new Rect(positionX, positionY, width, height), string.Empty, guiStyle) && blackScreen && BlackScreen.screenColor.a == 0){
      lerpTostart = true;
      Destroy(blackScreen);
      blackScreen = null;
      fadeGui = true;
    }
  }
}
