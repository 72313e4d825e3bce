/*
 * Grid cell component that stores the axial hex coordinates q and r. The third coordinate S is
 * always computed as -q-r, so q+r+s is zero, and SetCell stores only its first two arguments.
 */
using UnityEngine;

public class Hex : MonoBehaviour
{

    [SerializeField]
    private int q;
    [SerializeField]
    private int r;

    public int Q { get { return q; } }
    public int R { get { return r; } }
    public int S { get { return -q - r; } }

    public void SetCell(int _q, int _r, int _s)
    {
        r = _r;
        q = _q;
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    public void SetPosition(Vector2 pos)
    {
        transform.position = new Vector3(pos.x, pos.y, 0);
    }
}
