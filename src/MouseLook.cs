/*
 * Turns mouse movement into yaw and clamped pitch while neither the info box nor the menu camera
 * is active. On the object tagged Player, a held lock key stops rotation and frees the cursor so
 * that clicks raycast for buttons. Clicking an info button gives the main camera's MouseLook a
 * target, and that camera eases toward it each frame while the info box is open.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
  public enum RotationAxes {MouseXAndY , MouseX, MouseY }
  public RotationAxes axes = RotationAxes.MouseXAndY;
  public float sensitivityX = 15F;
  public float sensitivityY = 15F;

  private Transform myTransform;

  public float minimumX = -360F;
  public float maximumX = 360F;

  public float minimumY = -60F;
  public float maximumY = 60F;

  public float rotationY = 0F;

  public Transform lookAtObject;
  public int lookAtSpeed;
  public bool infoBoxOpenenig;
  public Quaternion cameraLerpStartRotation;

  KeyCode lockRotationKey;

  void Start ()
  {
    myTransform = transform;
    lookAtSpeed = 7;
    infoBoxOpenenig = false;
    cameraLerpStartRotation = new Quaternion(0,0,0,0);

    lookAtObject = null;

    lockRotationKey = KeyCode.LeftAlt;

    // Make the rigid body not change rotation
    if (rigidbody)
        rigidbody.freezeRotation = true;
  }

  void Update (){
    // InfoBoxGui sets rotationY when the box closes, so rotation resumes from the camera's current
    // pitch.
    if(!InfoBoxGui.infoBoxActive && !World.menuCamera){
      if(!Input.GetKey(lockRotationKey)){
        Rotate();
      }

      if(tag == "Player"){
        if(Input.GetKeyDown(lockRotationKey)){
          ShowCursor();
        }

        if(Input.GetKeyUp(lockRotationKey)){
          HideCursor();
        }

        if(Screen.showCursor == true){
          if(Input.GetKeyDown(KeyCode.Mouse0)){
            CastRay();
          }
        }
      }
    }
    else if(infoBoxOpenenig && tag == "MainCamera"){
      // Each frame this covers a fraction of the remaining turn, for example 7 divided by 60,
      // about 0.117, at 60 fps, so it slows near the target; lookAtObject must be set before
      // infoBoxOpenenig becomes true.
      myTransform.rotation = Quaternion.Lerp(myTransform.rotation,Quaternion.LookRotation(lookAtObject.position - myTransform.position), Time.deltaTime * lookAtSpeed);
    }
  }

  void CastRay(){
    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    RaycastHit hit;
    // Hits reach one unit past infoBoxClickDistance and only layer 11; a button whose light is off
    // ignores the click.
    if (Physics.Raycast(ray, out hit,InfoBoxGui.infoBoxClickDistance + 1, 1<<11)) {
     if(hit.collider.tag == "button"){
      Button buttonScript = hit.collider.GetComponent<Button>();
        if(buttonScript.buttonLight.enabled){
          if(buttonScript.buttonType == "athan"){
            buttonScript.SwitchAthanAudio();
          }
          else{
            buttonScript.PushInfoButton();
            GetCameraLerpVariables(buttonScript);
          }
        }
      }
    }
  }

  Transform LookAtObject(Button button){
    Transform lookAtObject = World.staticLookAtObjects[button.textIndex];
    if(button.textIndex == 10){
      lookAtObject.position = button.brasanexInfoSignPosition.position;
    }

    return lookAtObject;
  }

  void GetCameraLerpVariables(Button button){
    Transform cameraTransform = Camera.main.transform;
    MouseLook mouseLookObj = cameraTransform.GetComponent<MouseLook>();
    mouseLookObj.lookAtObject = LookAtObject(button);
    mouseLookObj.cameraLerpStartRotation = cameraTransform.rotation;
    mouseLookObj.infoBoxOpenenig = true;
    // Sets the flag on both the main camera's component and this one, which differ when this
    // script sits on the player.
    this.infoBoxOpenenig = true;
  }
  void ShowCursor(){
    Screen.lockCursor = true;
    Screen.showCursor = true;
    Screen.lockCursor = false;
  }

  void HideCursor(){
    Screen.showCursor = false;
  }

  void Rotate(){
    if (axes == RotationAxes.MouseXAndY){
      // Yaw is read back from the current angles, while pitch lives in rotationY; for example 55
      // plus a move of 10 clamps to 60 with the default limits.
      float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;

      rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
      rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

      transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
    }
    else if (axes == RotationAxes.MouseX){
      transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
    }
    else{
      rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
      rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
      transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
    }
  }
}
