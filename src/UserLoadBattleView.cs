/*
 * One row on the battle loading screen, showing a user's name and level with a ready or not-ready
 * look. Update applies the current status every frame: ready hides the spinner, shows the level
 * and fades the row in, while not ready shows the spinner and fades the row down to half opacity.
 * SetActiveState plays a sound only when the row changes from not ready to ready.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UserLoadBattleView : MonoBehaviour {



    public Status status;
    public Sprite activeSprite;
    public Sprite inactiveSprite;
    public Text userNameLabel;
    public Text levelLabel;
    public Image loadingSprite;
    public Image statusImage;
    public CanvasGroup canvasGroup;
    public float animSpeed = 2f;

 
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		switch(status)
        {
            case Status.Ready: loadingSprite.enabled = false; levelLabel.enabled = true; statusImage.sprite = activeSprite;
                // Alpha rises by animSpeed per second; at 2 per second a row goes from 0.5 to full
                // in 0.25 s.
                canvasGroup.alpha += animSpeed * Time.deltaTime;
                break;
            case Status.NotReady: loadingSprite.enabled = true; levelLabel.enabled = false; statusImage.sprite = inactiveSprite;
                // The row fades down and then snaps to 0.5, so it never drops below half opacity.
                if (canvasGroup.alpha > 0.5f)
                {
                    canvasGroup.alpha -= animSpeed * Time.deltaTime;
                }else
                {
                    canvasGroup.alpha = 0.5f;
                }
                break;
        }
	}

    public void SetActiveState()
    {
        // The sound plays only on this change, so repeated random picks of a ready row stay
        // silent.
        if (status == Status.NotReady)
            SoundManager.Instance.PlayShotSingleSFX("playerload");
        status = Status.Ready;
    }

    public void SetInactiveState()
    {
        status = Status.NotReady;
    }

    public void SetUserName(string value)
    {
        userNameLabel.text = value.Trim();
    }

    public void SetUserLevel(int value)
    {
        levelLabel.text = value.ToString().Trim();
    }
}
