/*
 * Push payload holding two string fields, n and e.
 */
namespace Assets.Scripts.XocDia.Network.CRT
{
    public class CRT0_Push
    {
        public string n { get; set; }

        public string e { get; set; }
    }
}
