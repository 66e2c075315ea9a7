/*
 * A class with no members and only a parameterless constructor.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class EmptyResponse
    {
        public EmptyResponse()
        {
        }
    }
}
