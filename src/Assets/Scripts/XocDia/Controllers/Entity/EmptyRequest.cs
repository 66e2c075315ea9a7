/*
 * A RequestBase subclass that adds no members of its own.
 */
using Assets.Scripts.Core.Network;
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class EmptyRequest: RequestBase
    {
        public EmptyRequest()
        {
        }
    }
}
