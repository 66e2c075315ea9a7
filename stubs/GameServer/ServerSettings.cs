// Game server stand-in (the real game server is not available here): settings of one server run.
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// Everything a run can change; tests set these before Start.
    /// </summary>
    public class ServerSettings
    {
        /// <summary>
        /// TCP port of the game; HTTP (config and asset bundles) listens on Port + 1.
        /// </summary>
        public int Port = 7700;

        /// <summary>
        /// Seed of State.Random, which picks every game outcome.
        /// </summary>
        public int Seed = 1;

        /// <summary>
        /// Hash reported for every bundle in /bundles/manifest; changing it makes clients download
        /// again.
        /// </summary>
        public string BundleHash = "1";

        /// <summary>
        /// App build reported in /config; null means the game's ServerConfigs values.
        /// </summary>
        public string ProductId;
        public string ProductVersion;
        public bool ForceUpdate;

        public string Hotline = "1900.6868";
        public string FacebookLink = "https://www.facebook.com/";
        /// <summary>
        /// OTP page link; null means /otp on the HTTP port.
        /// </summary>
        public string LinkOtp;

        /// <summary>
        /// Highest index of the numbered slot bundles (slot33{i}, scene/slotmachine/{i}).
        /// </summary>
        public int SlotBundleCount = 6;

        public List<string> BundleNames()
        {
            List<string> names = new List<string>
            {
                "scene_lobby", "scene_dogracing", "lobby", "card", "xocdia", "taixiu", "minipoker", "vqmm",
                "slotsmari", "slotsmarihk", "superpoker", "pokerlongho"
            };
            for (int i = 0; i < SlotBundleCount; i++)
            {
                names.Add("slot33" + i);
                names.Add("scene/slotmachine/" + i);
            }

            return names;
        }
    }
}
