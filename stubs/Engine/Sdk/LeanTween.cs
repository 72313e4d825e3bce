// Stand-in of the LeanTween tweening library: value tweens run on the engine's clock by a hidden runner; cancelled by cancel() or with their object.
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static LeanTweenRunner runner;

    /// <summary>Tweens from one value to another over time seconds of game time.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        if (runner == null)
        {
            var go = new GameObject("LeanTween");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        var tween = new LTDescr(gameObject, Time.time + time);
        runner.tweens.Add(tween);
        return tween;
    }

    /// <summary>Drops every running tween of the object, without completing it.</summary>
    public static void cancel(GameObject gameObject)
    {
        if (runner != null)
        {
            runner.tweens.RemoveAll(t => t.gameObject == gameObject);
        }
    }

    private class LeanTweenRunner : MonoBehaviour
    {
        public readonly List<LTDescr> tweens = new List<LTDescr>();

        private void Update()
        {
            foreach (LTDescr tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween))
                {
                    continue;
                }
                if (tween.gameObject == null)
                {
                    tweens.Remove(tween);
                }
                else if (Time.time >= tween.endTime)
                {
                    tweens.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }
    }
}
