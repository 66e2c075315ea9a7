using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// One list of listeners per message type T. A listener is added once however often it
/// registers, and a listener whose component was destroyed is dropped instead of called.
/// </summary>
public static class BroadcastManager<T>
{
    private static readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();

    public static void BroadcastRegister(UnityAction<T> callback)
    {
        if (callback != null && !listeners.Contains(callback))
        {
            listeners.Add(callback);
        }
    }

    public static void BroadcastUnRegister(UnityAction<T> callback)
    {
        listeners.Remove(callback);
    }

    /// <summary>
    /// Calls every listener with the message, in the order they registered. Listeners may
    /// register or unregister while it runs; the change applies to the next message.
    /// </summary>
    public static void BroadcastMessage(T message)
    {
        UnityAction<T>[] current = listeners.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            UnityAction<T> callback = current[i];
            UnityEngine.Object owner = callback.Target as UnityEngine.Object;
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                listeners.Remove(callback);
                continue;
            }
            callback(message);
        }
    }
}
