using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// How a popup's panel tweens in and out; the callbacks run when each tween completes.
/// </summary>
public interface ITween
{
    UnityAction ShowFinishCallback { get; set; }

    UnityAction HideFinishCallback { get; set; }

    void ShowDialog(Transform target, float tweenTime);

    void HideDialog(Transform target, float tweenTime);
}
