/*
 * Exposes a static JSON.Parse that returns whatever JSONNode.Parse builds from the given text.
 */
namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
