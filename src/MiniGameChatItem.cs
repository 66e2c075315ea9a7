using Assets.Scripts.XocDia.Network.CHA;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the mini-game chat: "name: message". Type 1 is a player's message; any other type
/// is a system message and is shown in yellow.
/// </summary>
public class MiniGameChatItem : MonoBehaviour, IBindable<CHA0_Push>
{
    public Text txtMessage;

    public void Init(string userName, string message, int type)
    {
        if (type == 1)
        {
            txtMessage.text = "<color=#00ffffff>" + userName + ":</color> " + message;
        }
        else
        {
            txtMessage.text = "<color=yellow>" + userName + ": " + message + "</color>";
        }
    }

    public void bind(CHA0_Push data, int index)
    {
        Init(data.displayName, data.message, data.type);
    }
}
