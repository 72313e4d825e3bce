/*
 * Holds a time in seconds and reports it, rounded to whole seconds, as minutes and seconds.
 */
using UnityEngine;

public class CustomTime {
    private float time;

    public CustomTime() {
        time = 0;
    }

    public CustomTime(float t) {
        time = t;
    }

    public void AddTime(float seconds) {
        time += seconds;
    }

    public void SetTime(float seconds) {
        time = seconds;
    }

    public float GetTime() {
        return time;
    }

    public bool isZero() { return Mathf.RoundToInt(time) == 0; }

    public override string ToString() {
        // Rounds first, then splits: 125.4 seconds becomes 125 and prints as 2:05.
        return string.Format("{0}:{1:00}", Mathf.RoundToInt(time) / 60, Mathf.RoundToInt(time) % 60);
    }

    public int GetMinutes() { return Mathf.RoundToInt(time) / 60; }

    public int GetSeconds() { return Mathf.RoundToInt(time) % 60; }
}
