/*
 * Debug action that, when a player exists, raises its level by one and grants one free point.
 */
using UnityEngine;

public class CheatsController : MonoBehaviour {





	void Start ()
	{

	}

    public void LevelUp()
    {
        var player = FindObjectOfType<PlayerBacteria>();
        if (player != null)
        {
            player.myLevel.IncValue(1);
            DataManager.Instance.Profile.freePoints++;
        }
    }

}
