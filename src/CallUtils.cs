using UnityEngine;

/// <summary>
/// Starts a phone call (the hotline). No phone is attached here, so the number is printed.
/// </summary>
public static class CallUtils
{
    public static void MakeACall(string number)
    {
        Debug.Log("Call " + number);
    }
}
