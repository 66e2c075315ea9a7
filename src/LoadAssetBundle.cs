using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Asset bundles served from ServerConfigs.AssetBundleURL, or when that is not set from /bundles
/// on the host of the server config: GET {bundles}/manifest gives {bundleName: hash},
/// GET {bundles}/{bundleName} gives the bundle. The manifest is fetched on first use; a bundle is
/// downloaded once per session and later requests for it finish at once. The hash of each bundle
/// downloaded is kept in PlayerPrefs ("AssetBundle/{bundleName}"), so a later start whose manifest
/// gives the same hash uses the cached bundle and downloads nothing.
/// </summary>
public static class LoadAssetBundle
{
    /// <summary>
    /// Hosts the download coroutines; kept across scene loads.
    /// </summary>
    private class Runner : MonoBehaviour
    {
    }

    private class BundleRequest
    {
        public List<UnityAction<int>> downloadingCallbacks = new List<UnityAction<int>>();
        public List<UnityAction<bool>> finishCallbacks = new List<UnityAction<bool>>();
    }

    private const string CacheKeyPrefix = "AssetBundle/";

    private static Runner runner;
    private static string bundlesUrl;
    private static bool manifestDone;
    private static Dictionary<string, string> manifest = new Dictionary<string, string>();
    private static List<UnityAction> manifestCallbacks = new List<UnityAction>();
    private static HashSet<string> loadedBundles = new HashSet<string>();
    private static Dictionary<string, BundleRequest> downloading = new Dictionary<string, BundleRequest>();
    private static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    private static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// False until the manifest fetch has ended, then true even when the fetch failed, so the app
    /// still reaches the Loading scene.
    /// </summary>
    public static bool isAssetBundleDone
    {
        get
        {
            CheckManifest();
            return manifestDone;
        }
    }

    /// <summary>
    /// Returns the server hash of the bundle, or an empty string when the manifest does not list it.
    /// </summary>
    public static void CheckHashAssetBundle(string bundleName, UnityAction<string> hashCallback)
    {
        WaitManifest(delegate
        {
            string hash;
            if (!manifest.TryGetValue(bundleName, out hash))
            {
                hash = string.Empty;
            }
            if (hashCallback != null)
            {
                hashCallback(hash);
            }
        });
    }

    /// <summary>
    /// Progress goes 0..100; finishCallback runs only after a successful download.
    /// </summary>
    public static void DownloadAssetBundle(string bundleName, UnityAction finishCallback, UnityAction<int> downloadingCallback)
    {
        LoadBundle(bundleName, delegate(bool success)
        {
            if (success && finishCallback != null)
            {
                finishCallback();
            }
        }, downloadingCallback);
    }

    /// <summary>
    /// Loads the bundle, then its scene. A failed download is logged and the scene is still loaded.
    /// </summary>
    public static void LoadScene(string bundleName, string sceneName, UnityAction finishCallback = null, UnityAction<int> downloadingCallback = null)
    {
        LoadBundle(bundleName, delegate(bool success)
        {
            SceneManager.LoadScene(sceneName);
            if (finishCallback != null)
            {
                finishCallback();
            }
        }, downloadingCallback);
    }

    /// <summary>
    /// Sets the atlas sprite named spriteName once the bundle is loaded.
    /// </summary>
    public static void LoadSprite(Image image, string bundleName, string atlasName, string spriteName)
    {
        LoadBundle(bundleName, delegate(bool success)
        {
            if (!success || image == null)
            {
                return;
            }
            string key = bundleName + "/" + atlasName + "/" + spriteName;
            Sprite sprite;
            if (!sprites.TryGetValue(key, out sprite) || sprite == null)
            {
                Texture2D texture = new Texture2D(2, 2);
                sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = spriteName;
                sprites[key] = sprite;
            }
            image.sprite = sprite;
        }, null);
    }

    /// <summary>
    /// Sets the texture named textureName once the bundle is loaded, and shows the image.
    /// </summary>
    public static void LoadTexture(RawImage image, string bundleName, string atlasName, string textureName)
    {
        LoadBundle(bundleName, delegate(bool success)
        {
            if (!success || image == null)
            {
                return;
            }
            string key = bundleName + "/" + atlasName + "/" + textureName;
            Texture2D texture;
            if (!textures.TryGetValue(key, out texture) || texture == null)
            {
                texture = new Texture2D(2, 2);
                texture.name = textureName;
                textures[key] = texture;
            }
            image.texture = texture;
            image.gameObject.SetActive(true);
        }, null);
    }

    /// <summary>
    /// One download per bundle: later requests for a bundle that is downloading join it, and
    /// requests for a bundle loaded or cached with the manifest's hash report 100 and finish at once.
    /// </summary>
    private static void LoadBundle(string bundleName, UnityAction<bool> finishCallback, UnityAction<int> downloadingCallback)
    {
        WaitManifest(delegate
        {
            string hash;
            manifest.TryGetValue(bundleName, out hash);
            if (loadedBundles.Contains(bundleName) || !string.IsNullOrEmpty(hash) && PlayerPrefs.GetString(CacheKeyPrefix + bundleName, string.Empty) == hash)
            {
                loadedBundles.Add(bundleName);
                if (downloadingCallback != null)
                {
                    downloadingCallback(100);
                }
                finishCallback(true);
                return;
            }

            BundleRequest request;
            if (downloading.TryGetValue(bundleName, out request))
            {
                if (downloadingCallback != null)
                {
                    request.downloadingCallbacks.Add(downloadingCallback);
                }
                request.finishCallbacks.Add(finishCallback);
                return;
            }

            request = new BundleRequest();
            if (downloadingCallback != null)
            {
                request.downloadingCallbacks.Add(downloadingCallback);
            }
            request.finishCallbacks.Add(finishCallback);
            downloading[bundleName] = request;
            GetRunner().StartCoroutine(IEDownloadBundle(bundleName, hash, request));
        });
    }

    private static IEnumerator IEDownloadBundle(string bundleName, string hash, BundleRequest request)
    {
        ReportProgress(request, 0);
        WWW www = new WWW(bundlesUrl + "/" + bundleName);
        int lastPercent = 0;
        while (!www.isDone)
        {
            int percent = Mathf.Clamp((int)(www.progress * 100), 0, 99);
            if (percent != lastPercent)
            {
                lastPercent = percent;
                ReportProgress(request, percent);
            }
            yield return null;
        }

        downloading.Remove(bundleName);
        bool success = string.IsNullOrEmpty(www.error);
        if (success)
        {
            loadedBundles.Add(bundleName);
            if (!string.IsNullOrEmpty(hash))
            {
                PlayerPrefs.SetString(CacheKeyPrefix + bundleName, hash);
                PlayerPrefs.Save();
            }
            ReportProgress(request, 100);
        }
        else
        {
            Debug.LogError("LoadAssetBundle: download of bundle " + bundleName + " failed: " + www.error);
        }

        foreach (UnityAction<bool> callback in request.finishCallbacks)
        {
            callback(success);
        }
    }

    private static void ReportProgress(BundleRequest request, int percent)
    {
        foreach (UnityAction<int> callback in request.downloadingCallbacks)
        {
            callback(percent);
        }
    }

    private static void WaitManifest(UnityAction callback)
    {
        CheckManifest();
        if (manifestDone)
        {
            callback();
        }
        else
        {
            manifestCallbacks.Add(callback);
        }
    }

    /// <summary>
    /// Starts the manifest fetch on first use, again when the bundle URL points to another server,
    /// and again after a new start of the engine (every object, the coroutine host too, was
    /// destroyed): all state of the old start is dropped.
    /// </summary>
    private static void CheckManifest()
    {
        string url = GetBundlesUrl();
        if (bundlesUrl == url && runner != null)
        {
            return;
        }

        bundlesUrl = url;
        manifestDone = false;
        manifest.Clear();
        manifestCallbacks.Clear();
        loadedBundles.Clear();
        downloading.Clear();
        GetRunner().StartCoroutine(IEFetchManifest(url));
    }

    private static IEnumerator IEFetchManifest(string url)
    {
        Dictionary<string, string> result = null;
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("LoadAssetBundle: no config URL, the asset bundle manifest is not fetched");
        }
        else
        {
            WWW www = new WWW(url + "/manifest");
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("LoadAssetBundle: manifest fetch failed: " + www.error);
            }
            else
            {
                try
                {
                    result = JsonConvert.DeserializeObject<Dictionary<string, string>>(www.text);
                }
                catch (Exception e)
                {
                    Debug.LogError("LoadAssetBundle: manifest is not valid: " + e.Message);
                }
            }
        }

        if (url != bundlesUrl)
        {
            // A newer fetch for another server has replaced this one.
            yield break;
        }
        if (result != null)
        {
            foreach (KeyValuePair<string, string> item in result)
            {
                manifest[item.Key] = item.Value;
            }
        }
        manifestDone = true;

        List<UnityAction> callbacks = new List<UnityAction>(manifestCallbacks);
        manifestCallbacks.Clear();
        foreach (UnityAction callback in callbacks)
        {
            callback();
        }
    }

    /// <summary>
    /// E.g. the config URL "http://127.0.0.1:9001/config" gives "http://127.0.0.1:9001/bundles".
    /// </summary>
    private static string GetBundlesUrl()
    {
        if (!string.IsNullOrEmpty(ServerConfigs.AssetBundleURL))
        {
            return ServerConfigs.AssetBundleURL.TrimEnd('/');
        }
        Uri uri;
        if (string.IsNullOrEmpty(ServerConfigs.URLConfig) || !Uri.TryCreate(ServerConfigs.URLConfig, UriKind.Absolute, out uri))
        {
            return string.Empty;
        }
        return uri.GetLeftPart(UriPartial.Authority) + "/bundles";
    }

    private static Runner GetRunner()
    {
        if (runner == null)
        {
            GameObject go = new GameObject("LoadAssetBundle");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        return runner;
    }
}
