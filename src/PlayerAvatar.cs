/*
 * Binds a user to a raw image by starting a coroutine that loads their avatar over HTTP; a null
 * user leaves the image unchanged.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine;
using UnityEngine.UI;

public class PlayerAvatar : MonoBehaviour, IBindable<User>
{
    public RawImage avatar;

    public void bind(User data, int index)
    {
        if (data != null)
        {
            StartCoroutine(ImageLoader.HTTPLoadAvatarImage(avatar, data.avatar, null));
        }
    }
}
