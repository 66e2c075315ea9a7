using UnityEngine;

/// <summary>
/// Opens the phone's SMS composer with a number and text. No phone is attached here, so the
/// message is printed instead.
/// </summary>
public static class SMSUtils
{
    public static void SendSMS(string number, string content)
    {
        Debug.Log("SMS to " + number + ": " + content);
    }
}
