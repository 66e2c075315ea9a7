/*
 * A popup countdown drains a slider from 1 to 0 over a time given in milliseconds. It hides itself
 * when the time runs out, or when the shake button is pressed after running the supplied callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TimeToShakeView : UIPopUp
{
    public Slider sliderTimeToShake;
    
    private float currentCountDownTime = 0;
    private float totalCountDownTime = 0;
    private float startCountDownTime = 0;
    
    private UnityAction clickCallback = null;

    public void StartTimer(float time, UnityAction callback = null)
    {
        clickCallback = callback;
        
        // Milliseconds become seconds, so 5000 becomes 5. A time of 0 skips the loop and hides the
        // popup at once.
        totalCountDownTime = time / 1000;
        currentCountDownTime = totalCountDownTime;
        startCountDownTime = Time.realtimeSinceStartup;
        StartCoroutine(CountTime());
    }

    IEnumerator CountTime()
    {
        while (currentCountDownTime > 0)
        {
            // Remaining time comes from realtimeSinceStartup, so Time.timeScale does not affect
            // it, and it is recomputed on every 0.05 s poll.
            currentCountDownTime = startCountDownTime + totalCountDownTime - Time.realtimeSinceStartup;
            sliderTimeToShake.value = currentCountDownTime / totalCountDownTime;
            yield return new WaitForSeconds(0.05f);
        }
        HideDialog();
    }

    public void OnBtnShakeClicked()
    {
        if (null != clickCallback)
            clickCallback.Invoke();

        HideDialog();
    }
}
