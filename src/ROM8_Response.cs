/*
 * Reply with a User entity and a long creditPrice.
 */
using Assets.Scripts.XocDia.Controllers.Entity;

public class ROM8_Response
{
    public User user { get; set; }
    public long creditPrice{ get; set; }
}
