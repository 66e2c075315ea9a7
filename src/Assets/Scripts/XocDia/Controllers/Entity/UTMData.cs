using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// Install campaign data sent with the CRT 0 request: the channel and sub-channel of the link
    /// that brought the user, e.g. "https://game.example/?channel=fb&amp;sub_channel=ads1".
    /// </summary>
    public class UTMData
    {
        public UTMData()
        {
            listQuere = new Dictionary<string, object>();
        }

        /// <summary>
        /// Reads every key=value pair of the link's query; channel and sub_channel are taken from
        /// them. A link without a query gives empty data.
        /// </summary>
        public UTMData(string s) : this()
        {
            if (string.IsNullOrEmpty(s))
            {
                return;
            }

            int start = s.IndexOf('?');
            string query = start >= 0 ? s.Substring(start + 1) : s;
            int hash = query.IndexOf('#');
            if (hash >= 0)
            {
                query = query.Substring(0, hash);
            }

            foreach (string pair in query.Split('&'))
            {
                if (string.IsNullOrEmpty(pair))
                {
                    continue;
                }

                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString((eq >= 0 ? pair.Substring(0, eq) : pair).Replace('+', ' '));
                string value = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' ')) : string.Empty;
                if (key.Length == 0)
                {
                    continue;
                }
                listQuere[key] = value;
            }

            channel = GetValue("channel");
            sub_channel = GetValue("sub_channel");
        }

        public string channel { get; set; }
        public string sub_channel { get; set; }

        /// <summary>
        /// All query pairs of the link, also logged as the parameters of the install event.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, object> listQuere;

        private string GetValue(string key)
        {
            object value;
            if (listQuere.TryGetValue(key, out value))
            {
                return value as string;
            }
            return null;
        }
    }
}
