// Stand-in of the ShowOffEmoji UI helper: puts a text that may hold emoji into a Text (no emoji sprites here, so the text goes in as it is).
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShowOffEmoji : MonoBehaviour
{
    public IEnumerator SetUITextThatHasEmoji(Text textToEdit, string inputString)
    {
        textToEdit.text = inputString;
        yield break;
    }
}
