/*
 * Request body for the token login, holding the access token, channel, optional register code and
 * a display name as settable properties.
 */
using UnityEngine;
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Api.LGI{
	public class LoginTokenRequest : RequestBase {
		public string accessToken {get;set;}
		public string channel {get;set;}

        public string registerCode { get; set; }
        
        public string displayName { get; set; }
	}
}
