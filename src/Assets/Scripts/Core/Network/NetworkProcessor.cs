/*
 * Keeps one persistent object that brings up the game's server connection and keeps it alive.
 * Startup waits for the UTM/Facebook flag, can fetch a JSON server config over HTTP, then starts
 * NetworkClient and a ping loop that runs once a second. The server's CRT0 push supplies an RSA
 * key, which is used to send a new session key. The CRT0 reply loads server settings and then
 * either resumes a stored session through the reconnect request or marks the state connected and
 * opens the Lobby. The static Instance, NetWorkState, disconnectCount and isCheckingDisconnect are
 * shared by the disconnect watcher, the connect-error retry path and the push handlers that update
 * ClientConfigs, ServerConfigs and the open views.
 */
namespace Assets.Scripts.Core.Network
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Assets.Scripts.Core;
    using Assets.Scripts.XocDia.Controllers;
    using Assets.Scripts.XocDia.Controllers.Api.CRT;
    using Assets.Scripts.XocDia.Controllers.Api.Ping;
    using Assets.Scripts.XocDia.Controllers.Api.INF;
    using Assets.Scripts.XocDia.Controllers.Api.LGI;
    using Assets.Scripts.XocDia.Controllers.Entity;
    using Assets.Scripts.XocDia.Controllers.PushApi;
    using Assets.Scripts.XocDia.Network.CRT;
    using Assets.Scripts.XocDia.Network.INF;

    using ENet.Utilities;

    using GameBase.Network;

    using global::Core;

    using Newtonsoft.Json;

    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.Events;

    public class NetworkProcessor : ViewBase
    {
        /// <summary>
        /// Backing field for the NetWorkState property; writing this field directly skips the log
        /// line the property setter adds.
        /// </summary>
        public static NetWorkState netWorkState;

        private ReconnectApi reconnectApi;
        private InfoApi userInfoApi;
        private CRTApi crtApi;
        private CRTPushApi crtPushApi;

        private UserInfoPushApi userInfoPushApi;

        /// <summary>
        /// Guards StartCheckNetworkDisconnected so at most one CheckNetwork watcher is started; it
        /// is cleared only when the watcher confirms a disconnect.
        /// </summary>
        private static bool isCheckingDisconnect;
        /// <summary>
        /// Counts connect errors since the last CRT0 push; IEConnectError shows the retry dialog
        /// once it passes 10, and CRT0_HandlePush resets it to 0.
        /// </summary>
        private static int disconnectCount;

        private ForceLogOutPushApi forceLogOutPushApi;

        private MailPushApi mailPushApi;
        private PingApi pingApi;
        private ReceiveGiftApi receiveGiftApi;
        private ServerPushMessageApi serverPushMessageApi;

        private GameMaintenancePushApi gameMaintenancePushApi;

        private GameFinishMaintenancePushApi gameFinishMaintenancePushApi;

        /// <summary>
        /// Loop condition for PingServer; OnApplicationQuit sets it to false so the ping coroutine
        /// ends.
        /// </summary>
        private bool isGameRunning = true;

        public static NetWorkState NetWorkState
        {
            get
            {
                return netWorkState;
            }

            set
            {
                LogManager.Log("Set NetworkState: " + value, LType.LogInfo);
                netWorkState = value;
            }
        }

        /// <summary>
        /// The first instance becomes the persistent singleton and wires every API object to its
        /// handler; any later copy, for example from reloading a scene that holds one, destroys its
        /// own GameObject and registers nothing.
        /// </summary>
        protected override void AwakeView()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);

                this.reconnectApi = new ReconnectApi();
                this.reconnectApi.handler = this.HandleReconnectResponse;
                this.reconnectApi.attachViewBase(this);

                this.crtApi = new CRTApi();
                this.crtApi.handler = this.HandleCRTResponse;
                this.crtApi.attachViewBase(this);

                this.crtPushApi = new CRTPushApi();
                this.crtPushApi.attachViewBase(this);
                this.crtPushApi.handler = this.CRT0_HandlePush;

                this.userInfoPushApi = new UserInfoPushApi();
                this.userInfoPushApi.handler = this.HandleUserInfoPush;
                this.userInfoPushApi.attachViewBase(this);

                this.pingApi = new PingApi();
                this.pingApi.attachViewBase(this);

                this.userInfoApi = new InfoApi();
                this.userInfoApi.attachViewBase(this);
                this.userInfoApi.handler = this.handleGetUserInfo;

                this.forceLogOutPushApi = new ForceLogOutPushApi();
                this.forceLogOutPushApi.attachViewBase(this);
                this.forceLogOutPushApi.handler = this.HandleForceLogout;

                this.receiveGiftApi = new ReceiveGiftApi();
                this.receiveGiftApi.attachViewBase(this);
                this.receiveGiftApi.handler = this.ReceiveGiftPush;

                this.serverPushMessageApi = new ServerPushMessageApi();
                this.serverPushMessageApi.attachViewBase(this);
                this.serverPushMessageApi.handler = this.ServerPushMessage;

                this.gameMaintenancePushApi = new GameMaintenancePushApi();
                this.gameMaintenancePushApi.attachViewBase(this);
                this.gameMaintenancePushApi.handler = this.GameMaintenancePushMessage;

                this.gameFinishMaintenancePushApi = new GameFinishMaintenancePushApi();
                this.gameFinishMaintenancePushApi.attachViewBase(this);
                this.gameFinishMaintenancePushApi.handler = this.GameFinishMaintenancePushMessage;

                // MailPushApi takes the view and the handler through its constructor instead of
                // the handler/attachViewBase pair used above.
                this.mailPushApi = new MailPushApi(this, this.MailPush);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// Adds the pushed game ids to the maintenance list without duplicates, then re-flags every
        /// game in the list, not only the new ones, on the lobby and mini-game launcher when they
        /// exist.
        /// </summary>
        void GameMaintenancePushMessage(Assets.Scripts.XocDia.Controllers.PushApi.SYS10_Response response)
        {
            foreach( string gameId in response.gameIds)
            {
                GameEnum game = GameHelper.GetGameEnumFromId(gameId.ToLower());
                if( !ServerConfigs.ListGameMaintenance.Contains(game))
                {
                    ServerConfigs.ListGameMaintenance.Add(game);
                }
            }

            foreach (GameEnum game in ServerConfigs.ListGameMaintenance)
            {
                if (LobbyMainView.Instance != null)
                {
                    LobbyMainView.Instance.SetGameMaintenance(game, true);
                }

                if (MiniGameLauncher.Instance != null)
                {
                    MiniGameLauncher.Instance.SetGameMaintenance(game, true);
                }
            }
        }

        /// <summary>
        /// For each pushed id, removes the game from the maintenance list and clears its flag on
        /// the open views, even if the game was not listed.
        /// </summary>
        void GameFinishMaintenancePushMessage(Assets.Scripts.XocDia.Controllers.PushApi.SYS11_Response response)
        {
            foreach (string gameId in response.gameIds)
            {
                GameEnum game = GameHelper.GetGameEnumFromId(gameId.ToLower());
                if (ServerConfigs.ListGameMaintenance.Contains(game))
                {
                    ServerConfigs.ListGameMaintenance.Remove(game);
                }

                if (LobbyMainView.Instance != null)
                {
                    LobbyMainView.Instance.SetGameMaintenance(game, false);
                }

                if (MiniGameLauncher.Instance != null)
                {
                    MiniGameLauncher.Instance.SetGameMaintenance(game, false);
                }
            }
        }

        void ReceiveGiftPush(Assets.Scripts.XocDia.Controllers.PushApi.GiftPush response)
        {
            TopManager.Instance.ShowPopUpGift(response);
        }

        /// <summary>
        /// A total above 0 sets the new-mail flag; 0 or a negative total clears it.
        /// </summary>
        void MailPush(Assets.Scripts.XocDia.Network.TML.TML3_Push response)
        {
            if (response.total > 0)
            {
                ClientConfigs.HasNewMail = true;
            }
            else
            {
                ClientConfigs.HasNewMail = false;
            }
        }

        private void HandleForceLogout(Assets.Scripts.XocDia.Controllers.PushApi.ServerMessage response)
        {
            // Falls back to GameMessage.ForceLogout when the push is null or carries an empty
            // message.
            var message = response == null || string.IsNullOrEmpty(response.message) ? GameMessage.ForceLogout : response.message;

                DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", message, null, null, null, null);
                this.LogoutPlayer();

        }

        /// <summary>
        /// Clears the saved login keys and the session id, so the Reconnect at the end gets a new
        /// CRT0 exchange in which HandleCRTResponse finds no stored session and goes to the
        /// logged-out Lobby path.
        /// </summary>
        public void LogoutPlayer()
        {
            PlayerPrefs.DeleteKey("fbtoken");
            PlayerPrefs.DeleteKey("username");
            PlayerPrefs.DeleteKey("password");
            PlayerPrefs.Save();

            ActiveObject.UpdateState(false);
            TopManager.Instance.HideTaiXiuMini();
            ClientConfigs.User = null;
            ClientConfigs.OldSessionId = null;
            // Marks that the logout came from this path; the flag is read outside the code shown
            // here.
            ClientConfigs.IsForceLogout = true;
            PlayerPrefs.DeleteKey("sessionId");
            if (LobbyMainView.Instance != null)
            {
                LobbyMainView.Instance.UpdateUserInfo();
            }


            // StopNetwork must come first: Reconnect restarts the processors and the client only
            // when NetworkClient reports it is disconnected.
            this.StopNetwork();
            this.Reconnect();
        }

        /// <summary>
        /// Applies only when the push is for the logged-in user; ClientConfigs.User must already be
        /// set, since its userId is read directly.
        /// </summary>
        void HandleUserInfoPush(Assets.Scripts.XocDia.Network.INF.INF0_Push response)
        {
            if (response.user.userId == ClientConfigs.User.userId)
            {
                LogManager.Log("Handle User Info Push", LType.LogInfo);

                // The avatar is copied only when the push carries a non-empty one, before the rest
                // of the user data is merged by UpdateUser.
                if (!string.IsNullOrEmpty(response.user.avatar))
                {
                    ClientConfigs.User.avatar = response.user.avatar;
                }

                ClientConfigs.User.UpdateUser(response.user);
                Broadcast.UpdateUserInfo();
            }
        }

        /// <summary>
        /// Starts the chain WaitingForUTMFacebook, then GetServerConfig, then StartNetwork; the UTM
        /// data starts empty and is replaced if OnGIResponse deserializes a reply.
        /// </summary>
        protected override void StartView()
        {
            ClientConfigs.UTMData = new UTMData();
            this.StartCoroutine(this.WaitingForUTMFacebook());
        }

        private void OnGIResponse(string content)
        {
            UnityEngine.Debug.Log("OnGIResponse: " + content);
            ClientConfigs.UTMData = JsonConvert.DeserializeObject<UTMData>(content);
            UnityEngine.Debug.Log("Convert UTMData: " + content);
            this.StartCoroutine(this.WaitingForUTMFacebook());
        }

        /// <summary>
        /// Polls every 0.1 s until the UTM/Facebook load flag is set, then fetches the server
        /// config; OnGIResponse starts another copy of this wait.
        /// </summary>
        IEnumerator WaitingForUTMFacebook()
        {
            while (!ClientConfigs.LoadedUTMFacebook)
            {
                yield return new WaitForSeconds(0.1f);
            }

            this.StartCoroutine(this.GetServerConfig(ServerConfigs.URLConfig));
        }

        /// <summary>
        /// Both registration helpers forward to IncomeMessageProcessor with this object's
        /// GameObject as the owner of the callback.
        /// </summary>
        public void RegisterPush(string command, bool isPriority, UnityAction<ResponseObject> callback)
        {
            Singleton<IncomeMessageProcessor>.Instance.RegisterPush(command, isPriority, this.gameObject, callback);
        }

        public void RegisterResponseMessage(int senderId, UnityAction<ResponseObject> callback)
        {
            Singleton<IncomeMessageProcessor>.Instance.RegisterDataListener(senderId, this.gameObject, callback);
        }

        /// <summary>
        /// Receiving the key means the link is up, so the connect-error count resets and the
        /// disconnect watcher starts (a no-op if one is already running).
        /// </summary>
        void CRT0_HandlePush(CRT0_Push key)
        {
            LogManager.Log("Receive key from server", LType.LogInfo);
            disconnectCount = 0;
            StartCheckNetworkDisconnected();
            if (key != null && key.e != null && key.n != null)
            {
                // A new key is generated and stored in MessagePacket.Key, then sent to the server
                // as UTF-8 bytes encrypted with the RSA values e and n from the push; the reply
                // comes back to HandleCRTResponse.
                MessagePacket.Key = MessagePacket.GenerateKeyCrypto();
                RSA rsaEncrypt = new RSA(BigIntFactory.Create(key.e), 0, BigIntFactory.Create(key.n));
                var data = Encoding.UTF8.GetBytes(MessagePacket.Key);
                var encrypData = rsaEncrypt.encrypt(data);
                this.crtApi.sendRequest(new object[] { encrypData });
            }
        }

        void HandleCRTResponse(CRT0_Response result)
        {
            LogManager.Log("oldSessionId: " + JsonConvert.SerializeObject(result), LType.LogInfo);
            ServerConfigs.SmsConfig = result.sms_config;
            ServerConfigs.SmsMk = result.smsMk;
            // The maintenance list is rebuilt from scratch on every CRT reply, so games from an
            // earlier connection do not carry over.
            ServerConfigs.ListGameMaintenance = new List<GameEnum>();
            foreach (string gameId in result.stopGameIds)
            {
                ServerConfigs.ListGameMaintenance.Add(GameHelper.GetGameEnumFromId(gameId.ToLower()));
            }

            ClientConfigs.Hotline = result.hotline;
            ClientConfigs.FacebookLink = result.facebookLink;
            // An empty default means no saved session; a saved one is offered to the server to
            // resume that session instead of starting logged out.
            ClientConfigs.OldSessionId = PlayerPrefs.GetString("sessionId", string.Empty);
            LogManager.Log("oldSessionId: " + ClientConfigs.OldSessionId, LType.LogInfo);


            if (!string.IsNullOrEmpty(ClientConfigs.OldSessionId))
            {
                this.CheckReconnect(ClientConfigs.OldSessionId);
            }
            else
            {
                NetWorkState = NetWorkState.CONNECTED;

                Scene scene = SceneManager.GetActiveScene();
                Debug.Log("Current scene is '" + scene.name + "'.");
                // The loading dialog is closed and the scene switched only when the player is not
                // already in the Lobby.
                if (scene.name != "Lobby")
                {
                    DialogManager.ShowLoading(false);
                    DialogManager.HideDialog();
                    this.LoadScene("Lobby");
                }
            }
        }

        /// <summary>
        /// Waits one frame, then, only when IsUserFixedServer is set, downloads the config JSON and
        /// applies its address, port, telecom service and OTP link. Otherwise the existing
        /// ServerConfigs address is used and the network starts directly.
        /// </summary>
        IEnumerator GetServerConfig(string url)
        {
            yield return null;
            HTTPAppConfig appConfig = null;
            if (ServerConfigs.IsUserFixedServer)
            {
                WWW www = new WWW(url);

                while (!www.isDone)
                {
                    yield return www;
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    string result = www.text.Trim();
                    try
                    {
                        HTTPConfig configResult = Newtonsoft.Json.JsonConvert.DeserializeObject<HTTPConfig>(result);
                        string ip = configResult.domain;
                        int port = configResult.port;
                        ServerConfigs.ServerAddress = configResult.domain;
                        ServerConfigs.ServerPort = configResult.port;
                        ServerConfigs.TeleconService = configResult.tel;
                        ServerConfigs.OTPLink = configResult.linkOTP;

                        HTTPPlatformConfig appConfigs = configResult.app;
                        List<HTTPAppConfig> list = appConfigs.android;

                        // The last Android entry whose packageId matches productId wins; with no
                        // match appConfig stays null and the network simply starts.
                        foreach (HTTPAppConfig a in list)
                        {
                            if (a.packageId == ServerConfigs.productId)
                            {
                                appConfig = a;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Parse errors are logged only; any settings assigned before the failure
                        // stay applied and startup still continues below.
                        Debug.LogError("Server url get error: " + e);
                    }
                }
                else
                {
                    Debug.LogError("Get Server link error: " + www.error);
                }
            }

            if (appConfig != null)
            {
                ServerConfigs.IsReviewing = appConfig.danger;

                // A force-update dialog replaces starting the network: OK opens the store URL and
                // Cancel quits, so the network is started only when versions match or the update
                // is optional.
                if (appConfig.version != ServerConfigs.productVersion && appConfig.forceUpdate)
                {
                    DialogManager.ShowPopupDialog(
                        PopupDialog.DialogType.OK_CANCEL, "Thông báo",
                        "Game đã có bản cập nhật mới, quý khách vui lòng Tải và Cập nhật để trải nghiệm!",
                        new UnityEngine.Events.UnityAction(() => { Application.OpenURL(appConfig.url); }),
                        new UnityEngine.Events.UnityAction(() => { Application.Quit(); }), "Cập nhật", "Bỏ qua");
                }
                else
                {
                    this.StartCoroutine(this.StartNetwork());
                }
            }
            else
            {
                this.StartCoroutine(this.StartNetwork());
            }
        }

        /// <summary>
        /// Clears the user and sets CONNECTING, then waits for the end of the frame before
        /// initialising the client and starting the ping loop.
        /// </summary>
        IEnumerator StartNetwork()
        {
            ClientConfigs.User = null;
            NetWorkState = NetWorkState.CONNECTING;
            LogManager.Log("StartNetwork", LType.LogInfo);
            yield return new WaitForEndOfFrame();
            // The handler is added each time this coroutine runs.
            NetworkClient.OnConnectErrorCallback += OnConnectError;
            NetworkClient.Init(ServerConfigs.ServerAddress, ServerConfigs.ServerPort);
            NetworkClient.StartNetwork();
            this.StartCoroutine(this.PingServer());
        }

        /// <summary>
        /// Queues IEConnectError on UnityMainThreadDispatcher instead of running it in the error
        /// callback.
        /// </summary>
        void OnConnectError()
        {
            UnityMainThreadDispatcher.Enqueue(IEConnectError());
        }

        IEnumerator IEConnectError()
        {
            LogManager.Log("IEConnectError", LType.LogInfo);
            // While the loading screen is showing, a failed connect stops the network and goes
            // straight to the retry dialog without counting or waiting.
            if(LoadingView.Instance != null)
            {
                StopNetwork();
                DialogManager.ShowLoading(false);
                DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Vui lòng kiểm tra kết nối mạng hoặc lịch bảo trì hệ thống",
                    Reconnect, null, "Kết nối lại");
                yield break;
            }

            yield return new WaitForSeconds(1f);
            disconnectCount++;
            // Example: the first ten errors each wait 1 s and retry silently with the loading
            // indicator; the eleventh makes the count 11 and shows the dialog, whose button calls
            // Reconnect.
            if(disconnectCount > 10)
            {
                StopNetwork();
                DialogManager.ShowLoading(false);
                DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Vui lòng kiểm tra kết nối mạng hoặc lịch bảo trì hệ thống",
                    Reconnect, null, "Kết nối lại");
            }
            else
            {
                StopNetwork();
                DialogManager.ShowLoading(true);
                Reconnect();
            }
            
        }

        void OnApplicationQuit()
        {
            this.isGameRunning = false;
            this.StopNetwork();
        }

        /// <summary>
        /// Requires Instance to be set, since the coroutine runs on the singleton; a repeat call
        /// returns while a watcher is already running.
        /// </summary>
        public static void StartCheckNetworkDisconnected()
        {
            if (isCheckingDisconnect)
            {
                return;
            }

            isCheckingDisconnect = true;
            Instance.StartCoroutine(Instance.CheckNetwork());
        }

        /// <summary>
        /// Checks every 3 s while connected; once disconnected, waits 3 s more as a grace period
        /// before acting.
        /// </summary>
        IEnumerator CheckNetwork()
        {
            LogManager.Log("CheckNetwork", LType.LogInfo);
            while (!NetworkClient.IsDisconnected())
            {
                yield return new WaitForSeconds(3f);
            }

            yield return new WaitForSeconds(3f);

            if (NetworkClient.IsDisconnected())
            {
                LogManager.LogError("Disconnected");
                this.StopNetwork();
                isCheckingDisconnect = false;
                // isCheckingDisconnect is cleared before Reconnect so the next CRT0 push can start
                // a new watcher.
                Reconnect();
                DialogManager.ShowLoading(true);
            }
            else
            {
                // The link came back within the grace period, so a fresh watcher replaces this one
                // while isCheckingDisconnect stays set.
                this.StartCoroutine(this.CheckNetwork());
            }
        }

        /// <summary>
        /// Always sets CONNECTING, but restarts the message processors and the client only if
        /// NetworkClient reports it is disconnected; otherwise it changes nothing else.
        /// </summary>
        private void Reconnect()
        {
            LogManager.LogError("Reconnect here"); 
            NetWorkState = NetWorkState.CONNECTING;
            if (NetworkClient.IsDisconnected())
            {              
                Singleton<IncomeMessageProcessor>.Instance.StartProcess();
                Singleton<OutgoingMessageProcessor>.Instance.StartProcess();
                NetworkClient.StartNetwork();
            }
        }

        void StopNetwork()
        {
            LogManager.LogError("StopNetwork");
            NetWorkState = NetWorkState.STOP;            
            Singleton<IncomeMessageProcessor>.Instance.StopProcess();
            Singleton<OutgoingMessageProcessor>.Instance.StopProcess();
            NetworkClient.StopNetwork();
        }

        /// <summary>
        /// The reply goes to HandleReconnectResponse; the watcher is started so a drop during the
        /// request is still caught.
        /// </summary>
        void CheckReconnect(string sessionId)
        {
            LogManager.LogError("Check Reconnect");
            this.reconnectApi.sendRequest(sessionId);
            StartCheckNetworkDisconnected();
        }

        /// <summary>
        /// The returned session id is saved for the next start. A non-null user means the session
        /// was resumed, and the player is routed back to their game. A null user means logged out,
        /// and the player is sent to the Lobby or its login check.
        /// </summary>
        void HandleReconnectResponse(SessionReconnectEntity response)
        {
            PlayerPrefs.SetString("sessionId", response.sessionId);
            PlayerPrefs.Save();
            DialogManager.ShowLoading(false);

            NetWorkState = NetWorkState.CONNECTED;
            ClientConfigs.User = response.user;
            
            if (response.user != null)
            {
                // Only turns the flag on from the user's debug value; once true it is not turned
                // off here.
                if (!ServerConfigs.IsShowWinUserMoney)
                {
                    ServerConfigs.IsShowWinUserMoney = response.user.debug;
                }

                TopManager.Instance.CallAllGameReconnect();

                

                ServerConfigs.ActiveConfig = response.user.activeConfig;
                ActiveObject.UpdateState(true);
                
                ClientConfigs.User.sessionId = response.sessionId;
                // Seconds since the Unix epoch in UTC, passed to FabricLog as the session time.
                TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
                long timeStamp = (long)t.TotalSeconds;
                FabricLog.TrackSession(timeStamp);
                FabricLog.TrackReconnect();
                Scene scene = SceneManager.GetActiveScene();
                ClientConfigs.GameId = response.gameId;
                ClientConfigs.SubGameId = response.subGameId;
                ClientConfigs.RoomId = response.roomId;

                // A "slo" session is reopened directly in any scene; other games first return to
                // the Lobby if needed, and are reopened only when already there.
                if (!string.IsNullOrEmpty(response.gameId) && response.gameId.ToLower() == "slo")
                {
                    this.ReloadReconnectGame(response.gameId, response.roomId, response.subGameId);
                }
                else if (scene.name != "Lobby")
                {
                    this.LoadScene("Lobby");
                }
                else
                {
                    this.ReloadReconnectGame(response.gameId, response.roomId, response.subGameId);
                }
            }
            else
            {
                Scene scene = SceneManager.GetActiveScene();
                Debug.Log("Current scene is '" + scene.name + "'.");
                TopManager.Instance.HideTaiXiuMini();
                DialogManager.HideDialog();
                if (scene.name != "Lobby")
                {
                    this.LoadScene("Lobby");
                }
                else
                {
                    
                    //check neu o man hinh login
                    if (TopPanelView.Instance != null && TopPanelView.Instance.gameObject.activeSelf)
                    {
                        Debug.Log("TopPanelView.Instance '" + TopPanelView.Instance + "'." + "TopPanelView.Instance.gameObject.activeSelf " + TopPanelView.Instance.gameObject.activeSelf);
                        TopPanelView.Instance.confirmLogin(null);
                    }

                    if (LobbyMainView.Instance != null)
                    {
                        LobbyMainView.Instance.UpdateUserInfo();
                    }
                }                
            }
        }

        /// <summary>
        /// Only "xes", "xhk" and "slo" reopen anything, and only when TopManager exists; other or
        /// empty ids do nothing. For "slo" the subGameId must be a number, because Int32.Parse
        /// throws on any other text.
        /// </summary>
        public void ReloadReconnectGame(string gameId, int roomId, string subGameId)
        {
            if(string.IsNullOrEmpty(gameId))
            {
                return;
            }

            switch(gameId.ToLower())
            {
                case "xes":
                {
                    if (TopManager.Instance != null)
                    {
                        TopManager.Instance.ShowGameSlotsMari(null);
                    }
                }
                break;

                case "xhk":
                {
                    if (TopManager.Instance != null)
                    {
                        TopManager.Instance.ShowGameSlotsMariHK(null);
                    }
                }
                break;

                case "slo":
                {
                    if (TopManager.Instance != null && !string.IsNullOrEmpty(subGameId))
                    {
                        TopManager.Instance.ShowGameSlotMachine(Int32.Parse(subGameId));
                    }
                }
                break;
            }
        }

        /// <summary>
        /// While the loading screen exists, the scene name is handed to it as the completed key
        /// step instead of loading the scene directly.
        /// </summary>
        void LoadScene(string sceneName)
        {
            if(LoadingView.Instance != null)
            {
                LoadingView.Instance.OnCompleteKeyStep(sceneName);
            }
            else
            {
                SceneManager.LoadScene(sceneName);
            }           
        }

        /// <summary>
        /// Sends a ping once a second while connected; exceptions from the send are swallowed so
        /// the loop keeps running until isGameRunning turns false.
        /// </summary>
        IEnumerator PingServer()
        {
            while (this.isGameRunning)
            {
                if (!NetworkClient.IsDisconnected())
                {
                    try
                    {
                        this.pingApi.sendRequest();
                    }
                    catch (Exception)
                    {

                    }
                }

                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Going to the background stops the network; returning calls Reconnect, which restarts the
        /// client only if it is disconnected.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                StopNetwork();
            }
            else
            {
                Reconnect();
            }
        }

        /// <summary>
        /// Set by the first AwakeView; the static watcher and other classes reach the processor
        /// through it.
        /// </summary>
        public static NetworkProcessor Instance = null;

        /// <summary>
        /// Copies only avatar, money, money_k, level and vip, and only for the logged-in user;
        /// ClientConfigs.User must not be null.
        /// </summary>
        void handleGetUserInfo(User response)
        {
            if( response.userId == ClientConfigs.User.userId)
            {
                ClientConfigs.User.avatar = response.avatar;
                ClientConfigs.User.money = response.money;
                ClientConfigs.User.money_k = response.money_k;
                ClientConfigs.User.level = response.level;
                ClientConfigs.User.vip = response.vip;
                Broadcast.UpdateUserInfo();
            }
        }

        void ServerPushMessage(Assets.Scripts.XocDia.Controllers.PushApi.ServerMessage response)
        {            
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", response.message,null,null,null,null);
        }
    }
}
