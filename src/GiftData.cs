using System;
using System.Collections.Generic;

/// <summary>
/// What GiftManager saves as JSON: ads counted in the current window, when the window started
/// (GiftManager's seconds) and the IDs of gifts taken in it.
/// </summary>
[Serializable]
public class GiftData {
    public int adShow;
    public int progressStartAt;
    public List<string> takedGifts = new List<string>();
}
