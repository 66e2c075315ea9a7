using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Image download that is kept for the session: a URL already downloaded, or still downloading,
/// reuses the same WWW; a failed one is downloaded again.
/// </summary>
public class WWWCacheOrDownload
{
    private static Dictionary<string, WWW> cache = new Dictionary<string, WWW>();

    public WWW WWW { get; private set; }

    public WWWCacheOrDownload(string url)
    {
        WWW cached;
        if (cache.TryGetValue(url, out cached) && (!cached.isDone || string.IsNullOrEmpty(cached.error)))
        {
            WWW = cached;
            return;
        }
        WWW = new WWW(url);
        cache[url] = WWW;
    }
}
