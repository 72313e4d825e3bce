/*
 * Colours a row of star buttons so the first N use the selected ColorBlock and the rest the
 * unselected one. Assigning CurrenStars redraws through SetStars, which stores the clamped count
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class StarsViewController : MonoBehaviour {

	[SerializeField]
	int currenStars ;
	public int CurrenStars{
		get{ return currenStars;}
		set{ 
			currenStars = value;
			SetStars (currenStars);	
			}
	}

	public List<Button> stars;
	[Header("selected colors")]
	public ColorBlock selected;
	[Header("unselected colors")]
	public ColorBlock unselected;

	public void DisableAllStars(){

		foreach (Button stare in stars) {
			stare.colors = unselected;
		}
	}



	/// <summary>
	/// With 5 buttons, value 7 clamps to 5 and all are selected. Value 2 selects buttons 0 and 1,
	/// the second loop unselects 4 down to 2, and currenStars ends at 2.
	/// </summary>
	public void SetStars(int value ){
		currenStars=0;
		for (int i = 0; i < Mathf.Clamp(value , 0 , stars.Count); i++) {
			stars [i].colors = selected;
			currenStars = i+1;
		}
		for (int t = stars.Count-1 ; t > currenStars -1 ; t--) {
			stars [t].colors = unselected;
		}
	}


}
