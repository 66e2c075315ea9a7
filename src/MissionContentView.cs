using Assets.Scripts.XocDia.Views.Lobby;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Mission panel; it shows and hides through the tab manager on the same object, which must be
/// present by the time AwakeView runs.
/// </summary>
public class MissionContentView : BaseContentView
{
    private TabButtonManager tab;
    public override string GetContentTitle()
    {
        return "Nhiệm vụ";
    }

    protected override void AwakeView()
    {
        base.AwakeView();
        tab = GetComponent<TabButtonManager>();
    }

    /// <summary>
    /// The lobby opens a page by activating it; a page opened again finds its tab view closed by
    /// Hide, so it is shown again here.
    /// </summary>
    protected override void OnShowContentView(LobbyViewManager manager)
    {
        base.OnShowContentView(manager);
        if (tab.currentContent != null && !tab.currentContent.gameObject.activeSelf)
        {
            Show();
        }
    }

    public override void Show(UnityAction callback = null)
    {
        tab.Show(callback);
    }

    public override void Hide(UnityAction callback = null)
    {
        tab.Hide(callback);
    }
}
