// Stand-in for the Facebook.Unity SDK (a sign-in service, not available here): init succeeds, login gives the device's stand-in user and token, share and invite report success.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public static class AppEventName
    {
        public const string CompletedRegistration = "fb_mobile_complete_registration";
        public const string Purchased = "fb_mobile_purchase";
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        IDictionary<string, object> Extras { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
        }
    }

    /// <summary>One result class behind every result interface.</summary>
    internal class StandInResult : ILoginResult, IAppLinkResult, IShareResult, IAppRequestResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; } = "{}";
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public string Url { get; set; } = string.Empty;
        public string TargetUrl { get; set; } = string.Empty;
        public string Ref { get; set; } = string.Empty;
        public IDictionary<string, object> Extras { get; set; } = new Dictionary<string, object>();
        public string PostId { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; } = new List<string>();
        public IList<object> ResultList { get; set; } = new List<object>();
    }

    public static class FB
    {
        public const string TokenPrefix = "fb-standin-";

        /// <summary>What the game reported (app events and purchases), for tests.</summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Unlike the Facebook SDK, which calls onHideUnity when its own screens cover the
            // game, this stub ignores onHideUnity and authResponse and calls back at once.
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            LoggedEvents.Add("ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            // The Facebook SDK sends app events to Facebook; this stub only keeps the name and
            // value in LoggedEvents and drops the parameters.
            LoggedEvents.Add(logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : string.Empty));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(AppEventName.Purchased + " " + logPurchase + " " + currency);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // One stand-in user per device, so a later login returns to the same account.
            string id = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            // The Facebook SDK shows a login dialog that the user can cancel; this stub always
            // succeeds at once, without one.
            AccessToken.CurrentAccessToken = new AccessToken(TokenPrefix + id, id, DateTime.UtcNow.AddDays(60), permissions ?? new List<string>());
            StandInResult result = new StandInResult();
            result.AccessToken = AccessToken.CurrentAccessToken;
            result.RawResult = "{\"access_token\":\"" + AccessToken.CurrentAccessToken.TokenString + "\",\"user_id\":\"" + id + "\"}";
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            StandInResult result = new StandInResult();
            // The Facebook SDK opens a share dialog; this stub ignores the link, title,
            // description and photo.
            result.PostId = "post-" + Guid.NewGuid().ToString("N");
            result.RawResult = "{\"postId\":\"" + result.PostId + "\"}";
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            StandInResult result = new StandInResult();
            // The Facebook SDK opens a request dialog; this stub uses only the recipients and the
            // callback and ignores the other arguments.
            result.RequestID = "request-" + Guid.NewGuid().ToString("N");
            result.To = to != null ? new List<string>(to) : new List<string>();
            result.RawResult = "{\"request\":\"" + result.RequestID + "\"}";
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>A graph query: the stand-in user has no friends, so every list comes back empty.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // The Facebook SDK sends a Graph API request; this stub ignores the query, method and
            // form data.
            StandInResult result = new StandInResult();
            result.ResultDictionary["data"] = new List<object>();
            result.RawResult = "{\"data\":[]}";
            if (callback != null)
            {
                callback(result);
            }
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                StandInResult result = new StandInResult();
                if (callback != null)
                {
                    callback(result);
                }
            }
        }
    }
}
