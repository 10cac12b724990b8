/*
 * Starts the moon at bigMoonScale, then while World.tod is below 6.1 scales it from smallMoonScale
 * at 0 up to bigMoonScale at 6, where Mathf.Lerp clamps the factor at 1.
 */
using UnityEngine;

public class Moon : MonoBehaviour{
  Transform thisTransform;
  public float smallMoonScale;
  public float bigMoonScale;

	void Start () {
    thisTransform = transform;
    thisTransform.localScale = new Vector3(bigMoonScale, bigMoonScale, bigMoonScale);
  }

  void Update () {
    ScaleMoon();
  }

  void ScaleMoon(){
    if(World.tod < 6.1f){
      float scaleIndex = World.tod/6.0f;
      float scale = Mathf.Lerp(smallMoonScale, bigMoonScale, scaleIndex);
      thisTransform.localScale = new Vector3(scale,scale,scale);
    }
  }
}
