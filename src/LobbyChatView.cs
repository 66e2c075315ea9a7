/*
 * Lobby chat panel. It sends the typed message through ChatApi and shows it locally right away.
 * Pushed messages for two room ids are added as pooled items under chatContent, and the oldest is
 * trimmed once the count passes MAX_CHAT.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers.Api.CHA;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.CHA;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;

public class LobbyChatView : ViewBase
{
	[Header("Chat")]
	public InputField tbChat;
	public Transform chatContent;

	ChatApi chatAPI;
	PlayerChatPushApi chatPushAPI;

	public int MAX_CHAT = 30;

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
		if (ClientConfigs.User != null)
		{
			if (!string.IsNullOrEmpty(tbChat.text))
			{
				// The sender's own message is added to the list at once instead of waiting for a
				// push; ChatResponse does nothing with the reply.
				chatAPI.sendRequest(new object[] { 696969, ClientConfigs.User.userId, tbChat.text });
				

				InitChat(ClientConfigs.User.displayName, tbChat.text);
				tbChat.text = string.Empty;
			}
		}
		else
		{
			LobbyViewManager.Instance.ShowLoginPanel();
		}
	}


	private void ChatPush(CHA0_Push response)
	{
		if (!string.IsNullOrEmpty(response.message))
		{
			// Pushes from any other room are ignored, as are empty messages.
			if (response.roomId == 696969 || response.roomId == 969696)
			{
				InitChat(response.displayName, response.message, response.type);
			}
		}
	}
    private void InitChat(string userName,string message,int type =1)
    {
        if(PoolManager.Pools["MiniGameChat"] != null)
		{
            Transform chat = PoolManager.Pools["MiniGameChat"].Spawn("Chat Item", chatContent);
            MiniGameChatItem chatItem = chat.GetComponent<MiniGameChatItem>();
            chatItem.Init(userName, message,type);

            // One item is removed per spawn, taken from child 0, the oldest. With MAX_CHAT at 30,
            // the 31st message despawns the first and the count stays at 30.
            if (chatContent.childCount > MAX_CHAT)
            {
                var NextChild = chatContent.GetChild(0);
                PoolManager.Pools["MiniGameChat"].Despawn(NextChild, PoolManager.Pools["MiniGameChat"].transform);
            }
        }
    }
	private void ChatResponse(OkResponse response)
	{
	}
}
