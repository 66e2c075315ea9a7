using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.XES;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.Api.XES
{
}
