using UnityEngine;

/// <summary>
/// Time of day on the object tagged "tod": the hour that World reads, and the bloom of the camera
/// in use, which BlackScreen and MenuCamera hand to it.
/// </summary>
public class TOD : MonoBehaviour {

	//Float, the hour of the day set on the object
	public float Tod;
	//MobileBloom, the image effect of the camera in use
	public MobileBloom bloom;

	void Start () {
		// BlackScreen hands over the menu camera's bloom in its Awake, before this.
		if (bloom) {
			ChangeLightBloom();
		}
	}

	/*Void ChangeLightBloom
	 * 
	 * Turns the bloom on before day breaks and off after
	 * 
	 */
	public void ChangeLightBloom () {
		// Day breaks at hour 6, the day hour that AudioMixer and Moon use.
		bloom.enabled = Tod < 6;
	}
}
