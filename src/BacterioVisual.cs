using UnityEngine;
using System.Collections;

/// <summary>
/// Shows one of its state objects and hides the rest.
/// </summary>
public class BacterioVisual : MonoBehaviour
{
    public GameObject[] states = new GameObject[0];

    /// <summary>
    /// Progress 0..1 picks a state evenly; values outside are clamped to the first or last.
    /// With 4 states, 0.5 shows state 2.
    /// </summary>
    public void SetVisualStateByProgress(float progress, float delay)
    {
        SetVisualState(Mathf.FloorToInt(progress * states.Length), delay);
    }

    /// <summary>
    /// The state changes after delay seconds, at once when delay is 0.
    /// </summary>
    public void SetVisualState(int state, float delay)
    {
        state = Mathf.Clamp(state, 0, states.Length - 1);
        if (delay > 0f)
        {
            StartCoroutine(ShowStateDelayed(state, delay));
            return;
        }
        ShowState(state);
    }

    IEnumerator ShowStateDelayed(int state, float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowState(state);
    }

    void ShowState(int state)
    {
        for (int i = 0; i < states.Length; i++)
        {
            states[i].SetActive(i == state);
        }
    }
}
