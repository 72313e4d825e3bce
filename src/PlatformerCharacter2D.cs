using UnityEngine;

/// <summary>
/// Moves the object through its Rigidbody2D. The input is a direction of at most length 1,
/// scaled by the VelocityMax stat on the same object.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlatformerCharacter2D : MonoBehaviour
{
    Rigidbody2D m_Rigidbody2D;
    VelocityMax m_Speed;

    void Awake()
    {
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        m_Speed = GetComponent<VelocityMax>();
    }

    public void Move(float h, float v)
    {
        Vector2 direction = new Vector2(h, v);
        if (direction.sqrMagnitude > 1f)
        {
            direction = direction.normalized;
        }
        m_Rigidbody2D.velocity = direction * m_Speed.GetValue();
    }
}
