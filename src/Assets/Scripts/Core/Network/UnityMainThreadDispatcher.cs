using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work queued from any thread (socket threads) on the main loop, in this object's Update.
/// Lives in the first scene and survives scene loads; if it is missing, the first call from the main
/// thread creates it.
/// </summary>
public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static readonly Queue<Action> executionQueue = new Queue<Action>();
    private static UnityMainThreadDispatcher instance;
    private static int mainThreadId = -1;

    /// <summary>
    /// The live dispatcher. Off the main thread it is only returned, never created.
    /// </summary>
    public static UnityMainThreadDispatcher Instance
    {
        get
        {
            if (instance == null && IsMainThread())
            {
                GameObject go = new GameObject("UnityMainThreadDispatcher");
                instance = go.AddComponent<UnityMainThreadDispatcher>();
                DontDestroyOnLoad(go);
            }

            return instance;
        }
    }

    /// <summary>
    /// Called from the main loop: remembers it as the main thread and makes sure a dispatcher
    /// exists.
    /// </summary>
    public static void Init()
    {
        mainThreadId = Thread.CurrentThread.ManagedThreadId;
        UnityMainThreadDispatcher dispatcher = Instance;
    }

    public static bool IsMainThread()
    {
        return mainThreadId == Thread.CurrentThread.ManagedThreadId;
    }

    /// <summary>
    /// The coroutine is started on the dispatcher, so it outlives scene loads.
    /// </summary>
    public static void Enqueue(IEnumerator action)
    {
        Enqueue(() => { Instance.StartCoroutine(action); });
    }

    public static void Enqueue(Action action)
    {
        lock (executionQueue)
        {
            executionQueue.Enqueue(action);
        }

        if (IsMainThread())
        {
            UnityMainThreadDispatcher dispatcher = Instance;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        mainThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    void Update()
    {
        // A second dispatcher in the scene stays idle; only the registered one drains the queue.
        if (instance != this)
        {
            return;
        }

        List<Action> actions;
        lock (executionQueue)
        {
            if (executionQueue.Count == 0)
            {
                return;
            }

            actions = new List<Action>(executionQueue);
            executionQueue.Clear();
        }

        foreach (Action action in actions)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogManager.LogError("[Dispatcher] " + e);
            }
        }
    }
}
