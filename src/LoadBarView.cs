/*
 * Eases a slider toward a target value using unscaled time, so it keeps moving while the time
 * scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LoadBarView : MonoBehaviour {

    public Slider loadSlider;
    private float targetValue = 0;
    private float curVel = 0;
    public float speedProgress = 0.3f;
    public UnityEvent onSliderFullEnd = new UnityEvent();

    public float TargetValue
    {
        get
        {
            return targetValue;
        }
    }

    private void Awake()
    {
    }

    private void Update()
    {
        // speedProgress serves as the smoothing time, with no cap on speed; curVel carries the
        // velocity from frame to frame.
        loadSlider.value = Mathf.SmoothDamp(loadSlider.value, targetValue, ref curVel, speedProgress, float.MaxValue, Time.unscaledDeltaTime);

    }    

    public void SetValue(float value)
    {
        if (targetValue > value)
        {
        }
        // The target is clamped to the slider's range. Values below the current target are
        // accepted, so the bar can move back.
        targetValue = Mathf.Clamp(value, loadSlider.minValue, loadSlider.maxValue);
    }
}
