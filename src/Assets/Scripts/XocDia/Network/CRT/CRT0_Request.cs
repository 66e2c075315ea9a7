/*
 * Builds the "CRT" type 0 request that reports the server address, a device profile and campaign
 * data. The constructor fills every field except clientkey when the request is created. It reads
 * ServerConfigs, ClientConfigs, and Unity's SystemInfo, Application and Screen, so the values
 * reflect that moment.
 */
namespace Assets.Scripts.XocDia.Network.CRT
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers.Entity;
    using System;
    using UnityEngine;

    public class CRT0_Request : RequestBase
    {
        public CRT0_Request()
        {
            base.Code = "CRT";
            base.Type = 0;
            this.serverAddress = ServerConfigs.ServerAddress;
            this.deviceProfile = this.GetDeviceProfile();
            // Uses the Facebook campaign data when it is non-null and falls back to the general
            // UTMData otherwise.
            this.utmData = ClientConfigs.UTMDataFacebook ?? ClientConfigs.UTMData;
        }

        private DeviceProfile GetDeviceProfile()
        {
            DeviceProfile profile = new DeviceProfile();
            profile.deviceId = SystemInfo.deviceUniqueIdentifier;
            profile.productId = ServerConfigs.productId;
            profile.productName = ServerConfigs.productName;
            profile.productVersion = ServerConfigs.productVersion;
            profile.osVersion = SystemInfo.operatingSystem;
            // Uses the lower-cased name of the RuntimePlatform value; for example, Android becomes
            // "android".
            profile.osName = Application.platform.ToString().ToLower();
            profile.brand = SystemInfo.deviceModel;
            // Brand and model are both taken from SystemInfo.deviceModel.
            profile.model = SystemInfo.deviceModel;
            // Screen size is read in pixels at construction, so it reflects the resolution and
            // orientation at that moment.
            profile.screenWidth = Screen.width;
            profile.screenHeight = Screen.height;
            profile.version = ServerConfigs.serverVersion;
            return profile;
        }

        /// <summary>
        /// Not set by the constructor; it stays null unless a caller assigns it.
        /// </summary>
        public string clientkey { get; set; }

        public string serverAddress { get; set; }

        public DeviceProfile deviceProfile { get; set; }

        public UTMData utmData { get; set; }
    }

    public class DeviceProfile
    {
        public string deviceId { get; set; }

        public string productId { get; set; }

        public string productName { get; set; }

        public string osVersion { get; set; }

        public string osName { get; set; }

        public string productVersion { get; set; }

        public string brand { get; set; }

        public string model { get; set; }

        public int screenWidth { get; set; }

        public int screenHeight { get; set; }

        public string version { get; set; }
    }
}
