/*
 * Shows the player's avatar. It registers with Broadcast for avatar updates and also reloads on
 * enable, but loads only while active with a user signed in.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UserAvatar : MonoBehaviour
{
    public Image avatar;

    private void Awake()
    {
        Broadcast.RegisterUpdateAvatar(this.gameObject, UpdateAvatar);
    }

    private void UpdateAvatar()
    {
        if (gameObject.activeInHierarchy && ClientConfigs.User != null) 
            StartCoroutine(ImageLoader.HTTPLoadAvatarImage(avatar, ClientConfigs.User.avatar, null));
    }

    private void OnEnable()
    {
        UpdateAvatar();
    }
}
