/*
 * Counts down to a deadline in unscaled real time, showing whole seconds left in a text field and
 * calling a callback once it reaches zero.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UITimer : MonoBehaviour
{
    public Text txtTimer;
    public string timeFormat;

    private float finishTime;
    private bool isChecking;
    private UnityAction finishCallback;


    public void SetTimer(int time, UnityAction callback)
    {
        finishTime = Time.realtimeSinceStartup + (time / 1000);
        finishCallback = callback;

        isChecking = true;
    }

    internal void DisableTimer()
    {
        isChecking = false;
        finishCallback = null;
    }

    private void FixedUpdate()
    {
        if (isChecking)
        {
            // Casting truncates, so 2.9 seconds remaining shows 2, and the callback fires once
            // under one second remains.
            var timer = (int)(finishTime - Time.realtimeSinceStartup);
            if (timer < 0)
                timer = 0;

            txtTimer.text = "00:" + timer.ToString(timeFormat);
            if (timer == 0)
            {
                isChecking = false;
                if (finishCallback != null)
                    finishCallback();
            }
        }
    }
}
