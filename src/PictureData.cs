/*
 * Maps the JSON object whose "data" key holds a PData record.
 */
using Newtonsoft.Json;

public class PictureData
{
    [JsonProperty("data")]
    public PData data { get; set; }
}
