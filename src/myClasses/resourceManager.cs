/*
 * Fills a caller-owned array with clips or textures from Resources, named path + name + "_" +
 * index; the array length sets how many load.
 */
using UnityEngine;

namespace myClasses 
{
	public class ResourceManager : MonoBehaviour
	{
		public static void LoadSound(string clipName, string clipPath, AudioClip[] clipCollection)
		{
			for (int i=0; i < clipCollection.Length; ++i)
			{
				// Example: "Audio/", "step", length 3 loads step_0 to step_2; a missing or
				// wrong-type asset leaves null.
				clipCollection[i] = Resources.Load(clipPath + clipName + "_" + i) as AudioClip;
			}
		}
		
		public static void LoadTextures(string textureName, string texturePath, Texture2D[] textureCollection)
		{
			for (int i=0; i < textureCollection.Length; ++i)
			{
				textureCollection[i] = Resources.Load(texturePath + textureName + "_" + i) as Texture2D;
			}		
		}
	}
}
