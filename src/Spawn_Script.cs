/*
 * Spawns a crowd of prefabs under groupTransform when something enters this trigger, and destroys
 * it on exit. The array holds the crowd in its first slots, each prefab placed at the spawn
 * position of the same index. When praying-man prefabs exist, one praying man goes in the last
 * slot. World.WeakSystem decides the crowd size and which praying-man prefab is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawn_Script : MonoBehaviour {
    
    private Transform thisTransform;

	public Transform groupTransform;
	public bool changePlatformLevel;
	public bool pathEven;
	public int platformLevel;
	public float feetHeightCorrection;
	
	public GameObject[] spawnPrefabs;
	public GameObject[] prayingManPrefabs;
	public Transform[] spawnPositions;
	public int weakSystemSpawnCount;
	
	
	
	
	public GameObject[] spawnedGameObjects;
	private int spawnedGameObjectsLength;
	private int prayingManIndex;
	
	public bool compoundTriggers;
	public CompoundTrigger[] compoundTriggerScripts;
	
	void Start()
	{
		thisTransform = transform;
		// When set, the inspector list of compound triggers is replaced by the children found
		// here.
		if (compoundTriggers)
		{
			GetCompundTriggers();
		}
		DefineSystemSpawnCount();
		spawnedGameObjects = new GameObject[spawnedGameObjectsLength + PrayingManLength()];
	}
	
    void OnTriggerEnter()
	{
		SpawnGameObjects();
	}
	
	void OnTriggerExit()
	{
		DestroyGameObjects();
	}
	
	void GetCompundTriggers()
	{
		List<CompoundTrigger> triggerScripts = new List<CompoundTrigger>();
		
		// Collects children whose name contains "Compound"; the list is empty when none match.
		for (int i = 0; i < thisTransform.childCount; i++)
		{
			if (thisTransform.GetChild(i).name.Contains("Compound"))
			{
				triggerScripts.Add(thisTransform.GetChild(i).GetComponent<CompoundTrigger>());		
			}
		}
		compoundTriggerScripts = triggerScripts.ToArray();
	}
	
	public bool InCompoundTrigger()
	{
		bool inTrigger = false;
		// Returns true as soon as one trigger reports inTrigger, and false for an empty list.
		foreach (CompoundTrigger compoundTrigger in compoundTriggerScripts)
		{
			if (compoundTrigger.inTrigger)
			{
				inTrigger = true;
				break;
			}
		}
		return inTrigger;
	}
	
	public void SpawnGameObjects()
	{
		// A second entry before an exit takes the crowd that is there away first.
		DestroyGameObjects();
		spawnedGameObjects = new GameObject[spawnedGameObjectsLength + PrayingManLength()];
		for (int i = 0; i < spawnedGameObjectsLength; i++)
		{
			// spawnPositions must be at least as long as the crowd count, since both arrays share
			// the index.
			spawnedGameObjects[i] = Instantiate(spawnPrefabs[i], spawnPositions[i].position, spawnPositions[i].rotation) as GameObject;
			Transform spawnedObj = spawnedGameObjects[i].transform;
			spawnedObj.parent = groupTransform;
            if (spawnedObj.tag == "walking_Man" && changePlatformLevel)
            {
                // Child 1 of a walking man carries its FollowPath, which takes this trigger's
                // platform settings.
                FollowPath fp = spawnedObj.GetChild(1).GetComponent<FollowPath>();
                fp.platformLevel = platformLevel;
                fp.pathEven = pathEven;
                fp.feetHeightCorrection = feetHeightCorrection;
            }
		}
		if (prayingManPrefabs.Length != 0)
		{
			// The praying man takes the last spawn position and the last slot of the array.
			spawnedGameObjects[spawnedGameObjects.Length - 1] = Instantiate(prayingManPrefabs[prayingManIndex], spawnPositions[spawnPositions.Length - 1].position, Quaternion.Euler(spawnPositions[spawnPositions.Length - 1].eulerAngles)) as GameObject;
            spawnedGameObjects[spawnedGameObjects.Length - 1].transform.parent = groupTransform;
		}
	}
	
	public void DestroyGameObjects()
	{
		// Already taken away, by an earlier exit.
		if (spawnedGameObjects == null)
		{
			return;
		}
		foreach (GameObject item in spawnedGameObjects)
		{
			// Unity objects convert to false when null or already destroyed, so empty slots and
			// destroyed objects are skipped.
			if (item)
			{
                if (item.tag == "walking_Man") //Remove from Tween before destroying Object
                {
                    item.transform.GetChild(1).GetComponent<iTweenPath>().RemoveFromiTween();
                }
                else if (item.tag == "tawaf_Pillar" && World.tawafArrows) //tawafArrows
                {
                    // A tawaf pillar also removes the shared arrows that World rotates, and clears
                    // the static so World stops rotating them.
                    Destroy(World.tawafArrows);
                    World.tawafArrows = null;
                }
                
				Destroy(item);
			}
		}
		spawnedGameObjects = null;
	}
	
	void DefineSystemSpawnCount()
	{
		spawnedGameObjectsLength = spawnPrefabs.Length;
		// Index 1 needs at least two praying-man prefabs. Weak systems use index 0 and spawn only
		// weakSystemSpawnCount crowd members.
		prayingManIndex = 1;
		if (World.WeakSystem())
		{
			spawnedGameObjectsLength = weakSystemSpawnCount;
			prayingManIndex = 0;
		}
	}
	
	int PrayingManLength()
	{
		int prayingManLength = 0;
		if (prayingManPrefabs.Length != 0)
		{
			prayingManLength = 1;
		}
		return prayingManLength;
	}
}
