// Stand-in of the LeanTween tweening library: one running tween, as LeanTween.value returns it.
using System;
using UnityEngine;

public class LTDescr
{
    internal readonly GameObject gameObject;
    internal readonly float endTime;
    internal Action onComplete;

    internal LTDescr(GameObject gameObject, float endTime)
    {
        this.gameObject = gameObject;
        this.endTime = endTime;
    }

    /// <summary>Runs once the tween has run its time.</summary>
    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}
