/*
 * Maps a JSON user record with id, name and nested picture data.
 */
using Newtonsoft.Json;

public class TestFB
{
    [JsonProperty("picture")]
    public PictureData picture { get; set; }

    [JsonProperty("id")]
    public string id { get; set; }

    [JsonProperty("name")]
    public string name { get; set; }
}
