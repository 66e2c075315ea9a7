using UnityEngine;

/// <summary>
/// Copies text to the system clipboard, and prints what was copied.
/// </summary>
public static class Clipboard
{
    public static void SetText(string text)
    {
        GUIUtility.systemCopyBuffer = text;
        Debug.Log("Copied: " + text);
    }
}
