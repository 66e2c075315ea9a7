/*
 * A quick-chat button that keeps its message text and, when clicked, passes that text to the
 * callback given to Init, doing nothing if no callback was set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuickChatItemView : MonoBehaviour
{
    public Text txtMessage;
    public UnityAction<string> onClickChat;

    private string myText = string.Empty;



    public void Init(string mess, UnityAction<string> onClickChat)
    {
        myText = mess;
        txtMessage.text = mess;
        this.onClickChat = onClickChat;
    }

    public void OnClickChat()
    {
        if (onClickChat != null)
        {
            onClickChat.Invoke(myText);
        }
    }
}
