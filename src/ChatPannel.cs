/*
 * Shows a pooled chat list inside a popup. Sent text goes to ChatApi and is echoed into the list
 * at once, and pushed messages for two room ids are appended. Each new item is spawned from the
 * "MiniGameChat" pool at the bottom of chatContent. Once the count passes MAX_CHAT, the oldest
 * item is returned to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Api.CHA;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.CHA;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class ChatPannel : UIPopUp
{
    [Header("Chat")] public InputField tbChat;

    public Transform chatContent;

    private ChatApi chatAPI;

    private PlayerChatPushApi chatPushAPI;

    /// <summary>
    /// List cap: spawning the 31st item despawns the first child.
    /// </summary>
    public int MAX_CHAT = 30;

    /// <summary>
    /// Both APIs are bound to this view, with their handlers set here before any send or push.
    /// </summary>
    protected override void AwakeView()
    {
        base.AwakeView();
        chatAPI = new ChatApi();
        chatAPI.attachViewBase(this);
        chatAPI.handler = ChatResponse;


        chatPushAPI = new PlayerChatPushApi();
        chatPushAPI.attachViewBase(this);
        chatPushAPI.handler = ChatPush;
    }

    public void OnBtnSendChatClicked()
    {
        if (!string.IsNullOrEmpty(tbChat.text))
        {
            // The payload order is room id, user id, then text.
            chatAPI.sendRequest(new object[]
                {
                    696969,
                    ClientConfigs.User.userId,
                    tbChat.text
                });
            // The local echo does not wait for the server, since ChatResponse does nothing.
            InitChat(ClientConfigs.User.displayName, tbChat.text);
            // Cleared only after both the send and the echo have read the text.
            tbChat.text = string.Empty;
        }
    }

    private void ChatPush(CHA0_Push response)
    {
        // Empty messages and rooms other than the two listed are dropped.
        if (!string.IsNullOrEmpty(response.message))
        {
            if (response.roomId == 696969 || response.roomId == 969696)
            {
                InitChat(response.displayName, response.message, response.type);
            }
        }
    }

    /// <summary>
    ///  type = 1 => normal 
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="message"></param>
    /// <param name="type"></param>
    private void InitChat(string userName, string message, int type = 1)
    {
        if (PoolManager.Pools["MiniGameChat"] != null)
        {
            var chatItem = PoolManager.Pools["MiniGameChat"].Spawn("Chat Item", chatContent);
            // Moves the item to the end so the newest message shows last.
            chatItem.SetAsLastSibling();
            var chatComponent = chatItem.GetComponent<MiniGameChatItem>();
            chatComponent.Init(userName, message, type);
            if (chatContent.childCount > MAX_CHAT)
            {
                // Child 0 is the oldest item, given the SetAsLastSibling ordering above.
                var removeItem = chatContent.GetChild(0);
                // Reparented to the pool before despawning, so it leaves chatContent and the count
                // drops.
                removeItem.parent = PoolManager.Pools["MiniGameChat"].transform;
                PoolManager.Pools["MiniGameChat"].Despawn(removeItem, PoolManager.Pools["MiniGameChat"].transform);
            }
        }
    }


    /// <summary>
    /// Does the same as InitChat without the pool check, then waits 0.01 s.
    /// </summary>
    IEnumerator SpawnChat(string userName, string message, int type = 1)
    {
        var chatItem = PoolManager.Pools["MiniGameChat"].Spawn("Chat Item", chatContent);
        chatItem.SetAsLastSibling();
        var chatComponent = chatItem.GetComponent<MiniGameChatItem>();
        chatComponent.Init(userName, message, type);
        if (chatContent.childCount > MAX_CHAT)
        {
            var removeItem = chatContent.GetChild(0);
            removeItem.parent = PoolManager.Pools["MiniGameChat"].transform;
            PoolManager.Pools["MiniGameChat"].Despawn(removeItem, PoolManager.Pools["MiniGameChat"].transform);
        }

        yield return new WaitForSeconds(0.01f);
    }


    /// <summary>
    /// The server acknowledgement is ignored.
    /// </summary>
    private void ChatResponse(OkResponse response)
    {
    }
}
