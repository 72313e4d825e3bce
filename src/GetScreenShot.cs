using UnityEngine;
using UnityEngine.UI;

public class GetScreenShot : MonoBehaviour 
{
	public bool grab;
	public RawImage display;
	Texture2D screenshot;

    /// <summary>
    /// Called only on a Camera's GameObject, after the frame is rendered. Each grab makes one new
    /// texture in place of the last one and then clears the flag.
    /// </summary>
    private void OnPostRender()
    {
        if (grab)
        {
            if (screenshot != null) Destroy(screenshot);
            screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenshot.filterMode = FilterMode.Trilinear;
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();

            display.texture = screenshot;
            grab = false;
            display.enabled = true;
        }
    }
}
