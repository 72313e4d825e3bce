/*
 * Sets an Animator integer parameter to the stage of the last played level so the map shows that
 * stage. OnEnable runs SetUp, which finds the Animator and plays the stage saved in the profile.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animator))]
public class MapStageAnimatorController : MonoBehaviour
{

    public string valueAnimationStage = "currentStage";

    [HideInInspector]
    public Animator animator;
    [System.NonSerialized]
    public int stage;

    [System.NonSerialized]
    bool isInit;

    public int minState = 1;
    public int maxState = 5;

    void Start()
    {

    }

    void OnEnable()
    {
        SetUp();
    }

	void SetUp()
	{
        stage = 0;
        animator = gameObject.MyGetComponent<Animator>();
        // This value is overwritten straight away, because PlayCurrentStage reads the name from
        // the profile.
        stage = LevelNamesSaver.GetStageNumber();
		isInit = true;
        PlayCurrentStage();
    }

    IEnumerator AutoSelector()
    {
        yield return new WaitForSeconds(4f);
        stage++;
        animator.SetInteger(valueAnimationStage, stage);
        // After stage 5 is set, the counter goes back to 0, so the next pass shows 1 again.
        if(stage==5)
        {
            stage = 0;
        }
        StartCoroutine("AutoSelector");
    }

    public void PlaySelectStage(int stage)
    {
        if(animator == null)
        {
            return;
        }
        // Out-of-range stages are clamped. For example, 7 becomes maxState 5, and 0 becomes
        // minState 1.
        animator.SetInteger(valueAnimationStage, Mathf.Clamp(stage, minState, maxState));
    }

    public void PlayCurrentStage ()
    {
        stage = LevelNamesSaver.GetStageNumber(DataManager.Instance.Profile.LastLevelName);
        PlaySelectStage(stage);
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
