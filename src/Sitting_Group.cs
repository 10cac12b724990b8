/*
 * Sets the speech flag and the pose index on this object's Animate component once, at start.
 */
using UnityEngine;

public class Sitting_Group : MonoBehaviour
{
	
	public bool speachMaster;
	
	public bool randomPose;
	public int pose;


	
	private Animate animate;
	
	
	void Start()
	{
		animate = GetComponent<Animate>();
		animate.State("speach_master", speachMaster);
		
		animate.SetIntValue("pose_index", RandomPose() + poseIndexer());
	}
	
	private int RandomPose()
	{
		int randomPose = pose;
		if (this.randomPose)
		{
			// The integer form of Range excludes 5, giving 1 to 4. speachMaster adds 4, so pose 3
			// becomes index 7.
			randomPose = Random.Range(1, 5);
			pose = randomPose;
		}
		return randomPose;
	}
	private int poseIndexer()
	{
		int index = 0;
		if (speachMaster)
		{
			index = 4;
		}
		return index;
	}
}
