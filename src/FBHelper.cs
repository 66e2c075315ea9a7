using System;
using System.Collections.Generic;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The game's use of the Facebook SDK: login, logout, link sharing, and inviting friends.
/// </summary>
public static class FBHelper
{
    /// <summary>
    /// A Facebook friend who can be invited, as shown in the invite list.
    /// </summary>
    public class FacebookInvitableFriend
    {
        /// <summary>
        /// Invitable-friend token passed to the app request.
        /// </summary>
        public string Id;
        public string FacebookName;
        public string PictureLink;
        public bool isSelected;
    }

    /// <summary>
    /// Graph answer of /me/invitable_friends.
    /// </summary>
    private class InvitableFriendsResult
    {
        [JsonProperty("data")]
        public List<TestFB> data { get; set; }
    }

    private static readonly List<string> ReadPermissions = new List<string> { "public_profile", "email", "user_friends" };

    private const string InvitableFriendsQuery = "/me/invitable_friends?fields=id,name,picture.width(100).height(100)&limit=5000";

    /// <summary>
    /// Logs in with the read permissions, initialising the SDK first if needed. successCallback
    /// gets the access token, errorCallback a message to show.
    /// </summary>
    public static void Login(UnityAction<string> successCallback, UnityAction<string> errorCallback)
    {
        if (!FB.IsInitialized)
        {
            FB.Init(() => LogIn(successCallback, errorCallback), null, null);
            return;
        }
        LogIn(successCallback, errorCallback);
    }

    private static void LogIn(UnityAction<string> successCallback, UnityAction<string> errorCallback)
    {
        FB.LogInWithReadPermissions(ReadPermissions, delegate (ILoginResult result)
        {
            string error = null;
            if (result == null)
            {
                error = "Đăng nhập Facebook không thành công";
            }
            else if (result.Cancelled)
            {
                error = "Đại gia đã hủy đăng nhập Facebook";
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                error = "Đăng nhập Facebook không thành công: " + result.Error;
            }
            else if (result.AccessToken == null || string.IsNullOrEmpty(result.AccessToken.TokenString))
            {
                error = "Đăng nhập Facebook không thành công";
            }

            if (error != null)
            {
                Debug.Log("FB login error: " + (result != null ? result.RawResult : "null"));
                if (errorCallback != null)
                {
                    errorCallback(error);
                }
                return;
            }

            if (successCallback != null)
            {
                successCallback(result.AccessToken.TokenString);
            }
        });
    }

    public static void Logout()
    {
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
    }

    /// <summary>
    /// Reads the friends the user can invite. callback(false, null) when the query fails.
    /// </summary>
    public static void LoadInvitableFriends(UnityAction<bool, List<FacebookInvitableFriend>> callback)
    {
        FB.API(InvitableFriendsQuery, HttpMethod.GET, delegate (IGraphResult result)
        {
            if (result == null || result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("FB invitable friends error: " + (result != null ? result.Error : "null"));
                if (callback != null)
                {
                    callback(false, null);
                }
                return;
            }

            List<FacebookInvitableFriend> friends = new List<FacebookInvitableFriend>();
            try
            {
                InvitableFriendsResult parsed = JsonConvert.DeserializeObject<InvitableFriendsResult>(result.RawResult);
                if (parsed != null && parsed.data != null)
                {
                    foreach (TestFB item in parsed.data)
                    {
                        friends.Add(new FacebookInvitableFriend
                        {
                            Id = item.id,
                            FacebookName = item.name,
                            PictureLink = item.picture != null && item.picture.data != null ? item.picture.data.url : string.Empty,
                            isSelected = false
                        });
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.Log("FB invitable friends parse error: " + e.Message);
                if (callback != null)
                {
                    callback(false, null);
                }
                return;
            }

            if (callback != null)
            {
                callback(true, friends);
            }
        });
    }

    /// <summary>
    /// Sends a game request to the chosen friends.
    /// </summary>
    public static void InviteFBFriend(string message, List<string> toIds, UnityAction<IAppRequestResult> callback)
    {
        FB.AppRequest(message, toIds, null, null, null, string.Empty, string.Empty, delegate (IAppRequestResult result)
        {
            if (callback != null)
            {
                callback(result);
            }
        });
    }

    /// <summary>
    /// Shares a link on the user's wall. An empty or malformed link or photo address is left out.
    /// </summary>
    public static void ShareLink(string link, string title, string description, string photoUrl, UnityAction<IShareResult> callback)
    {
        Uri contentUri = ToUri(link);
        Uri photoUri = ToUri(photoUrl);
        FB.ShareLink(contentUri, title ?? string.Empty, description ?? string.Empty, photoUri, delegate (IShareResult result)
        {
            if (callback != null)
            {
                callback(result);
            }
        });
    }

    private static Uri ToUri(string address)
    {
        Uri uri;
        if (!string.IsNullOrEmpty(address) && Uri.TryCreate(address, UriKind.Absolute, out uri))
        {
            return uri;
        }
        return null;
    }
}
