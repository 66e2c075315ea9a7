/*
 * Pushes a User entity with an Up record. Up's gameId and roomId are typed object, so callers must
 * check their runtime type before use.
 */
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.INF
{
    public class INF0_Push
    {
        public User user { get; set; }
        public Up up { get; set; }
    }
    public class Up
    {
        public string avatar { get; set; }
        public string displayName { get; set; }
        public object gameId { get; set; }
        public object roomId { get; set; }
    }
}
