using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the battle loader and fades its CanvasGroup in, in unscaled time.
/// </summary>
public class WaveLoaderController : MonoBehaviour
{
    static WaveLoaderController current;

    public CanvasGroup canvasGroup;
    public float fadeTime = 0.5f;

    void Awake()
    {
        current = this;
    }

    void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }

    /// <summary>
    /// Does nothing while no active loader is in the scene.
    /// </summary>
    public static void FadeIn()
    {
        if (current == null || !current.isActiveAndEnabled)
        {
            return;
        }
        current.StopAllCoroutines();
        current.StartCoroutine(current.Fade());
    }

    IEnumerator Fade()
    {
        canvasGroup.alpha = 0f;
        while (canvasGroup.alpha < 1f)
        {
            yield return null;
            canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha + Time.unscaledDeltaTime / fadeTime);
        }
    }
}
