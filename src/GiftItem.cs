/// <summary>
/// GiftManager's entry for one gift content.
/// </summary>
public class GiftItem {
    public GiftContent content;

    public string ItemID {
        get { return content.ID; }
    }

    public int UnlockNumber {
        get { return content.UnlockNumber; }
    }

    public void Award() {
        content.Award();
    }
}
