/*
 * Static wrappers that copy and read clipboard text through UniClipboard.
 */
using UnityEngine;

public class TextHelper
{
    public static void CopyToPasteboard(string text)
    {
        UniClipboard.SetText(text);
    }

    public static string GetTextFromPasteboard()
    {
        return UniClipboard.GetText();
    }
}
