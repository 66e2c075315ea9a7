/*
 * Push message with a User entity, a gameId and a subGameId.
 */
using Assets.Scripts.XocDia.Controllers.Entity;

public class ROM6_Push
{
    public User user { get; set; }
    public string gameId { get; set; }
    public string subGameId{ get; set; }
}
