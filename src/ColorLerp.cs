/*
 * Each frame, sets target's colour between a and b, sweeping there and back every 2/speed seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorLerp : MonoBehaviour
{
    public Graphic target;
    public Color a;
    public Color b;
    public float speed = 1;
    private float t;

    void Update()
    {
        t = Mathf.PingPong(Time.time * speed, 1);
        target.color = Color.Lerp(a, b, t);
    }
}
