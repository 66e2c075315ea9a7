namespace GameBase.Network
{
    using System.Collections.Generic;

    /// <summary>
    /// The server config fetched over HTTP before connecting:
    /// {domain, port, tel, linkOTP, app:{android:[{packageId, version, forceUpdate, url, danger}]}}.
    /// </summary>
    public class HTTPConfig
    {
        public string domain { get; set; }

        public int port { get; set; }

        public TeleconService tel { get; set; }

        public string linkOTP { get; set; }

        public HTTPPlatformConfig app { get; set; }
    }

    public class HTTPPlatformConfig
    {
        public List<HTTPAppConfig> android { get; set; }
    }

    /// <summary>
    /// One published app build: a forced update applies when version differs from the client's;
    /// danger marks a build under store review.
    /// </summary>
    public class HTTPAppConfig
    {
        public string packageId { get; set; }

        public string version { get; set; }

        public bool forceUpdate { get; set; }

        public string url { get; set; }

        public bool danger { get; set; }
    }
}
