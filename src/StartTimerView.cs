/*
 * Shows a countdown number with a pop. SetTime doubles the scale and resets current to 0, then
 * Update eases current back toward 1 and lerps the scale toward one by that fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartTimerView : MonoBehaviour {
	public RectTransform rectForScale ;
	public Text seconds;




	public void SetTime(int s){
		SetZoom ();
		seconds.text = string.Format("{0}", s);

	}

	void SetZoom(){
		rectForScale.localScale = new Vector3 (2, 2, 1);
		current = 0;
	}

	private float tempVel;
	private float target = 1;
	private float current  = 1;

	void Update(){
		current = Mathf.SmoothDamp (current, target , ref tempVel, 0.5f);
		// The lerp starts from this frame's scale, so the shrink compounds each frame as well as
		// following current.
		rectForScale.localScale = Vector3.Lerp (rectForScale.localScale, Vector3.one, current);

	}


	
	
}
