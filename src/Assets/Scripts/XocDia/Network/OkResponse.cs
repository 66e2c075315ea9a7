/*
 * An ICheckable reply whose valid method returns true; its status property is private.
 */
namespace Assets.Scripts.XocDia.Network
{
    public class OkResponse : ICheckable
    {
        private bool status { get; set; }

        public bool valid()
        {
            return true;
        }
    }
}
