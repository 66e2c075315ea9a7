/*
 * Forwards an animation event to DogRacingView so it shows the dogs' running animation.
 */
using UnityEngine;

public class DogRacingAnimEvent : MonoBehaviour
{
    public DogRacingView dogRacingView;
    public void ShowDogRuningAnim()
    {
        dogRacingView.ShowDogRuningAnim();
    }
}
