/*
 * Coroutines that fetch a file or an avatar over WWW and pass the result to callbacks or UI image
 * components; callers run them with StartCoroutine. Each one yields until its request is done,
 * then reports success or takes a fallback path. The avatar loaders treat a URL that starts with
 * "avatar" as an asset name in the "lobby" bundle instead of a web address.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ImageLoader
{
    public static IEnumerator DownloadFile(string fileUrl, UnityAction<byte[]> finishCallback = null, UnityAction errorCallback = null)
    {
        LogManager.Log("file Url: " + fileUrl, LType.LogInfo);
        // A null or empty URL skips the request and goes straight to errorCallback.
        if (!string.IsNullOrEmpty(fileUrl))
        {
            var download = new WWW(fileUrl);
            while (!download.isDone)
            {
                yield return download;
            }
            if (string.IsNullOrEmpty(download.error))
            {
                LogManager.Log("Download  finish file Url: " + fileUrl, LType.LogInfo);
                finishCallback?.Invoke(download.bytes);
                // Leaving here keeps errorCallback from also firing after a successful download.
                yield break;
            }
            else
            {
                LogManager.Log("Download file error: " + download.error, LType.LogInfo);
            }
        }
        errorCallback?.Invoke();
    }

    public static IEnumerator HTTPLoadAvatarImage(RawImage image, string imageUrl, UnityAction finishCallback = null)
    {
        if (!string.IsNullOrEmpty(imageUrl))
        {
            // URLs with the "avatar" prefix load from the asset bundle; finishCallback is not
            // invoked on that path.
            if (!imageUrl.StartsWith("avatar"))
            {
                WWWCacheOrDownload download = new WWWCacheOrDownload(imageUrl);
                while (!download.WWW.isDone)
                {
                    yield return download.WWW;
                }
                if (string.IsNullOrEmpty(download.WWW.error))
                {
                    image.texture = download.WWW.texture;
                    image.gameObject.SetActive(true);
                    finishCallback?.Invoke();
                    yield break;
                }
            }
            else
            {
                LoadAssetBundle.LoadTexture(image, "lobby", "MainIcon", imageUrl);
                yield break;
            }
        }
        // Reached when the URL is empty or the download failed, so the image always ends up
        // showing something.
        var texture = Resources.Load<Texture2D>("avatar_default");
        image.texture = texture;
        image.gameObject.SetActive(true);
        finishCallback?.Invoke();
    }

    internal static IEnumerator HTTPLoadAvatarImage(Image image, string imageUrl, UnityAction loadImageDone = null)
    {
        // The image is activated before loading; on an empty URL or a failed download it keeps its
        // previous sprite and loadImageDone is never invoked.
        image.gameObject.SetActive(true);
        if (!string.IsNullOrEmpty(imageUrl))
        {
            if (!imageUrl.StartsWith("avatar"))
            {
                WWWCacheOrDownload download = new WWWCacheOrDownload(imageUrl);
                while (!download.WWW.isDone)
                {
                    yield return download.WWW;
                }
                if (string.IsNullOrEmpty(download.WWW.error))
                {
                    // The sprite covers the whole texture, with its pivot at the centre.
                    image.overrideSprite = Sprite.Create(download.WWW.texture, new Rect(0, 0, download.WWW.texture.width, download.WWW.texture.height), new Vector2(0.5f, 0.5f));
                    image.gameObject.SetActive(true);
                    loadImageDone?.Invoke();
                    yield break;
                }
            }
            else
            {
                LoadAssetBundle.LoadSprite(image, "lobby", "MainIcon", imageUrl);
            }
        }
    }
}
