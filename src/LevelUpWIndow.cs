/*
 * On start, shows the stage sprites for stage minus one and stage, then after 1.5 seconds has a
 * MapStageAnimatorController animate the next stage and makes its canvas visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpWIndow : MonoBehaviour {

    public Image prevStage;
    public Image nextStage;

    public Sprite[] stagesSprites;
	// Use this for initialization
	void Start () {
	    int n = LevelNamesSaver.GetStageNumber();
        Debug.Log("Current stagge for StageUP" + n);
        // Clamping keeps both indices inside the array: stage 0 shows sprite 0 twice, and a stage
        // past the end shows the last sprite.
        int prev = Mathf.Clamp(n -1, 0, stagesSprites.Length- 1);        
        int next = Mathf.Clamp(n, 0, stagesSprites.Length - 1);
        prevStage.sprite = stagesSprites[prev];
        nextStage.sprite = stagesSprites[next];


        Invoke("ShowUnlockStage", 1.5f);
	}

    private void ShowUnlockStage()
    {
        MapStageAnimatorController mapController = FindObjectOfType<MapStageAnimatorController>();
        if (mapController == null)
        {
            return;
        }
        mapController.PlaySelectStage(mapController.stage + 1);
        mapController.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
    }
}
