/*
 * Shows the race time bar and the photo-finish flash. StartDogRacingTime sets the duration and
 * restarts the count, and FixedUpdate fills the bar each physics step until it is full.
 * TakePhotoEffect flashes white, fades out over the given time, hides the flash and plays a camera
 * sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDogRacing : MonoBehaviour
{
    public Image takePhotoEffect;
    public Slider timeBar;
    public List<Transform> lstPosition;
    public List<Transform> lstDog;

    private float totalTime;
    private float currentTime;

    public void StartDogRacingTime(float totalTime)
    {
        this.totalTime = totalTime;
        currentTime = 0;
    }

    private void FixedUpdate()
    {
        // The bar stops once the count reaches the total; with a total of 0 it never moves.
        if(currentTime < totalTime)
        {
            currentTime += Time.fixedDeltaTime;
            timeBar.value = currentTime / totalTime;
        }
    }

    public void TakePhotoEffect(float time)
    {
        takePhotoEffect.color = Color.white;
        takePhotoEffect.canvasRenderer.SetAlpha(1f);
        takePhotoEffect.gameObject.SetActive(true);
        // The last argument makes the fade ignore Time.timeScale.
        takePhotoEffect.CrossFadeAlpha(0, time, true);
        // Hides the flash by name once the fade has finished.
        Invoke("HideTakePhotoEffect", time);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("DogRacingSound", 1,  null, 0, "photo");
    }

    private void HideTakePhotoEffect()
    {
        takePhotoEffect.gameObject.SetActive(false);
    }
}
