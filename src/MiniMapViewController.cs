/*
 * Flips the minimap zoom flag on request and copies it into the Animator's "zoom" bool every
 * frame.
 */
using UnityEngine;

public class MiniMapViewController : MonoBehaviour {

    public MiniMapCameraController camController;

    public Animator anim;
    

	void Start () {
		
	}
	
	void Update () {
        anim.SetBool("zoom", camController.isZoomed);
	}

    public void ZoomInOut()
    {
        camController.isZoomed = !camController.isZoomed;
    }
}
