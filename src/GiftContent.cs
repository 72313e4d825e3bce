using UnityEngine;

/// <summary>
/// A gift that GiftManager hands out once m_UnlockNumber ads have been watched.
/// </summary>
public abstract class GiftContent : ScriptableObject {
    [SerializeField]
    protected string m_ID;
    [SerializeField]
    protected int m_UnlockNumber;

    public string ID {
        get { return m_ID; }
    }

    public int UnlockNumber {
        get { return m_UnlockNumber; }
    }

    public abstract void Award();
}
