/*
 * Shows one event as an image loaded from its imageUrl and reports its contentUrl to the owning
 * view when clicked. InitData hides the image behind a loading indicator and starts the download
 * as a coroutine. LoadImageDone swaps them back when the loader calls it.
 */
using Assets.Scripts.XocDia.Controllers.Api.EVN;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EventItemView : MonoBehaviour
{
    public RawImage image;
    public GameObject objLoading;

    private EventEntity data;
    private UnityAction<string> onClickedCallback;

    internal void InitData(EventEntity eventEntity, UnityAction<string> onBtnEventClicked)
    {
        data = eventEntity;
        onClickedCallback = onBtnEventClicked;
        objLoading.SetActive(true);
        image.enabled = false;
        StartCoroutine(ImageLoader.HTTPLoadAvatarImage(image, eventEntity.imageUrl, LoadImageDone));
    }

    private void LoadImageDone()
    {
        objLoading.SetActive(false);
        image.enabled = true;
    }

    public void OnEventClicked()
    {
        // A click before InitData has run does nothing.
        if (onClickedCallback != null)
        {
            onClickedCallback(data.contentUrl);
        }
    }
}
