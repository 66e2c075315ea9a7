/*
 * Chat view backed by ScrollableView: sent text goes to ChatApi and also passes through ChatPush,
 * so local and pushed messages share one filter and one data list.
 */
using Assets.Scripts.XocDia.Controllers.Api.CHA;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.CHA;
using UnityEngine;
using UnityEngine.UI;

public class ChatRecycleView : ScrollableView<CHA0_Push, MiniGameChatItem>
{
    private bool showing = false;
    [Header("Chat")] public InputField tbChat;

    public Transform chatContent;

    private ChatApi chatAPI;

    private PlayerChatPushApi chatPushAPI;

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
            chatAPI.sendRequest(new object[]
                {
                    696969,
                    ClientConfigs.User.userId,
                    tbChat.text
                });
            // The local echo is wrapped as a push so it takes the same add-and-scroll path.
            ChatPush(new CHA0_Push(ClientConfigs.User.displayName, tbChat.text));

            tbChat.text = string.Empty;
        }
    }

    private void ChatPush(CHA0_Push response)
    {
        if (!string.IsNullOrEmpty(response.message))
        {
            if (response.roomId == 696969 || response.roomId == 969696)
            {
                add(response);
                LogManager.LogError("data count " + data.Count + " pos " + position);
                // Auto-scrolls to the new entry only when the user isn't scrolling, so reading
                // older messages isn't interrupted.
                if (!isScrolling())
                {
                    scrollToPosition(position + 1);
                }
            }
        }
    }


    private void ChatResponse(OkResponse response)
    {
    }

    /// <summary>
    /// Empty, so this view loads no data on its own.
    /// </summary>
    public override void OnLoadData()
    {
    }
}
