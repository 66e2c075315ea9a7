/*
 * Fills the quick-chat list one frame after start and sends chosen messages through
 * XocDiaGameManager, closing the popup after each send. Each line of ServerConfigs.QuickChat
 * becomes one pooled item wired back to SendChat(string).
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class ChatView : MonoBehaviour
{
	public UIPopUp popup;

	public Transform quickChatContent;

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		// Blank lines also spawn items; Trim strips surrounding whitespace such as a trailing
		// carriage return.
		string[] quickChats = ServerConfigs.QuickChat.Split('\n');
		for (int i = 0; i < quickChats.Length; i++)
		{
			var content = quickChats[i];
			content = content.Trim();
			var item = PoolManager.Pools["ChatMessage"].Spawn("QuickChatItem", quickChatContent);
			item.transform.localScale = Vector3.one;
			var chatView = item.GetComponent<QuickChatItemView>();
			chatView.Init(content, SendChat);
		}
	}

	public void SendChat(string mes)
	{
		XocDiaGameManager.Instance.Chat(mes);
		popup.HideDialog();
	}

	public void SendChat(Text mes)
	{
		XocDiaGameManager.Instance.Chat(mes.text);
		popup.HideDialog();
	}

	public void SendChat(int index)
	{
		// The zero-based index becomes a two-digit code, so index 0 sends "#01" and index 11 sends
		// "#12".
		XocDiaGameManager.Instance.Chat("#" + (index + 1).ToString("00"));
		popup.HideDialog();
	}
}
