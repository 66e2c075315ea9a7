/*
 * Maps a JSON object holding a picture's silhouette flag and URL.
 */
using Newtonsoft.Json;

public class PData
{
    [JsonProperty("is_silhouette")]
    public bool is_silhouette { get; set; }

    [JsonProperty("url")]
    public string url { get; set; }
}
