/*
 * Holds a reply made of a message string and an integer total.
 */
namespace Assets.Scripts.XocDia.Controllers.Api.HUX
{
    public class StormRegisterResponse
    {
        public string message { get; set; }
        public int total { get; set; }
    }
}
