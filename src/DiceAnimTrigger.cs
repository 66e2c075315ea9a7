/*
 * Stores one callback and runs it whenever OnDiceAnimationDone is called; with no callback set it
 * only logs.
 */
using UnityEngine;
using UnityEngine.Events;

public class DiceAnimTrigger : MonoBehaviour
{
    public UnityAction finishCallback;

    public void SetupCallback(UnityAction callback)
    {
        finishCallback = callback;
    }

    public void OnDiceAnimationDone()
    {
		Debug.LogError("OnDiceAnimationDone");
        if (finishCallback != null)
        {
            finishCallback();
        }
    }
}
