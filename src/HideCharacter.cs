using UnityEngine;
using System.Collections;

/// <summary>
/// Turns character renderers on within 30 units of the main camera and off beyond that, after a
/// short start delay.
/// </summary>
public class HideCharacter : MonoBehaviour {
    
    //Transform
    private Transform thisTransform;
    //Renderer Array
    private Renderer[] characterRenderers;
    //Main Camera
    private Transform mainCamera;
    //Bool, Loads the renderers upon start (holdout)
    private bool renderersLoaded;
    //Bool, Look for trigger to determin if renderers are on
    public bool characterVisible;

    // Use this for initialization
    void Start () {
        //Local component
        thisTransform = transform;
        //main Camera
        mainCamera = Camera.main.transform;
        //Bool, Turned off upon start
        renderersLoaded = false;
        //Bool, default value
        characterVisible = true;
        //Gets the renderers after a delay
        StartCoroutine(GetRenderers(1));
	}
	
	// Update is called once per frame
	void Update () {
	    //Once renderers are loaded, show or hide by camera distance
        if (renderersLoaded) {
            // The 30 unit range is measured in full 3D, height included.
            if (Vector3.Distance(mainCamera.position, thisTransform.position) < 30) {
                //Trigger render component.
                EnableRenderers(true);
            }
            //Off
            else {
                //Trigger render component.
                EnableRenderers(false);
            }
        }
	}

    /*ienumrator GetRenderers
     * 
     * Gets characer renderers on startup
     * 
     */
    private IEnumerator GetRenderers(int waitTime) {
        //Yield for a second
        yield return new WaitForSeconds(waitTime);
        //List of enabled Render components of the first six children
        System.Collections.Generic.List<Renderer> tempRenderers = new System.Collections.Generic.List<Renderer>();
        // Expects at least six children, each with a Renderer; only renderers already on at load
        // time get managed, which leaves hidden parts such as unused beards off.
        for (int childrenIteration = 0; childrenIteration < 6; childrenIteration++) {
            //Add renderers
            if (thisTransform.GetChild(childrenIteration).renderer.enabled) {
                // If none of the six renderers is on, the array is empty and EnableRenderers fails
                // on index 0.
                tempRenderers.Add(thisTransform.GetChild(childrenIteration).renderer);
            }
        }
        //Stores the renderers
        characterRenderers = tempRenderers.ToArray();
        //Bool, System loaded
        renderersLoaded = true;
    }
    /// <summary>
    /// Enables or disables the character renderers when their state differs from the given condition.
    /// </summary>
    /// <param name="condition"></param>
    private void EnableRenderers(bool condition) {
        // Only the first renderer's state is checked, so renderers are changed only when
        // visibility flips.
        if (characterRenderers[0].enabled != condition) {
            //Loops based on children components
            foreach (Renderer renderer in characterRenderers) {
                // All managed renderers are set together so they stay in step with the first.
                renderer.enabled = condition;
            }
            //Bool, Visibility trigger
            characterVisible = condition;
        }
    }
}
