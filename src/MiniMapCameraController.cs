/*
 * Zooms a minimap camera by changing its orthographic size a little each frame: toward minZoom
 * when isZoomed is false and toward maxZoom when it is true.
 */
using UnityEngine;

public class MiniMapCameraController : MonoBehaviour {


    public Camera cam;
    public bool isZoomed;
    public float minZoom = 30;
    public float maxZoom = 100;
    public float speedZoom = 2;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!isZoomed)
        {
            if (cam.orthographicSize > minZoom)
            {
                // The size changes by speedZoom per second and can overshoot by one frame's step,
                // for example 2 × 0.1 s = 0.2 past the limit.
                cam.orthographicSize -= speedZoom * Time.deltaTime;
            }
        }else
        {
            if(cam.orthographicSize < maxZoom)
            {
                cam.orthographicSize += speedZoom * Time.deltaTime;
            }
        }
	}
}
