/*
 * Builds "top" requests. TopApi (command 0) and TopTXApi (command 1) send a user id and a game id,
 * which defaults to "XDG" when the caller passes only one value. TopHonorApi (command 1) also
 * accepts an optional subGameId and fills in no default. The three response classes are flat
 * records, each carrying an int stt.
 */
namespace Assets.Scripts.XocDia.Controllers.Api.Top
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers;
    using Assets.Scripts.XocDia.Controllers.Entity;

    public class TopApi : CollectionApiBase<TopRequest, TopPlayerResponse>
    {
        public TopApi() : base("top", 0)
        {
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// With input { "u1" }, gameId becomes "XDG"; with { "u1", "TXM" }, it becomes "TXM". Both
        /// elements are cast with (string), so a non-string value throws InvalidCastException.
        /// </summary>
        internal override void addParameterForRequest(TopRequest request, object[] input)
        {
            request.userId = (string)input[0];
            if (input.Length > 1)
            {
                request.gameId = (string)input[1];
            }
            else
            {
                request.gameId = "XDG";
            }
        }
    }

    public class TopHonorApi : CollectionApiBase<TopRequest, TopHonorResponse>
    {
        public TopHonorApi() : base("top", 1)
        {
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// Unlike TopApi, missing values stay null: with one element, neither gameId nor subGameId
        /// is set, and the third element is read only when it is present.
        /// </summary>
        internal override void addParameterForRequest(TopRequest request, object[] input)
        {
            request.userId = (string)input[0];
            if (input.Length > 1)
            {
                request.gameId = (string)input[1];
            }
            if (input.Length > 2)
            {
                request.subGameId = (string)input[2];
            }
        }
    }

    public class TopHonorResponse
    {
        public int stt;
        public string displayName;
        public long money;
        public string note;
    }

    public class TopPlayerResponse
    {
        public int stt;
        public UserTop user;
    }

    /// <summary>
    /// Shared by all three builders; only TopHonorApi fills subGameId.
    /// </summary>
    public class TopRequest : RequestBase
    {
        public string userId { get; set; }

        public string gameId { get; set; }

        public string subGameId { get; set; }
    }

    public class TopTXApi : CollectionApiBase<TopRequest, TopTXResponse>
    {
        public TopTXApi() : base("top", 1)
        {
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// Same defaulting as TopApi, but sent under command 1 and typed on TopTXResponse.
        /// </summary>
        internal override void addParameterForRequest(TopRequest request, object[] input)
        {
            request.userId = (string)input[0];
            if (input.Length > 1)
            {
                request.gameId = (string)input[1];
            }
            else
            {
                request.gameId = "XDG";
            }
        }
    }

    public class TopTXResponse
    {
        public int stt;
        public string displayName;
        public long money;
    }
}
