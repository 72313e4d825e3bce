/*
 * Lays items out on an ellipse around the panel's anchor and rotates them with vertical drags.
 * OnDrag adds 0.3 degrees per pixel of vertical movement to CurrentAngle. Update then places item
 * i at CurrentAngle plus i times angleRange degrees, using radii Distance*wK and Distance*hK.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotationPanel : MonoBehaviour, IDragHandler {
	
	public RectTransform[] items;
	public float Distance = 1130;
	public float CurrentAngle = 360;
	public float angleRange = 0.1f;
	public float wK = 1;
	public float hK = 1;
	
	public void OnDrag (PointerEventData eventData)
	{
		CurrentAngle+=eventData.delta.y*0.3f; 
	}
	
	// Use this for initialization
	void Start () 
    {
	
	}
    
	
	// Update is called once per frame
	void Update () {
        if (items.Length == 0)
            return;
        else 
            for (int i = 0; i < items.Length; i++)
            {
                // Example: with CurrentAngle 360 and angleRange 0.1, item 10 sits at 361 degrees.
                float angle = (CurrentAngle + i * angleRange) * Mathf.Deg2Rad;
                float x = Mathf.Cos(angle) * (Distance*wK);
                float y = Mathf.Sin(angle) * (Distance*hK);
                
                items[i].anchoredPosition = new Vector2(x, y);
            }
	}
}
