/*
 * Lobby content view that registers itself as the static Instance on awake and reports an empty
 * title.
 */
using UnityEngine;

public class LobbyNewContentView : BaseContentView
{
    public static LobbyNewContentView Instance;

    protected override void AwakeView()
    {
        base.AwakeView();

        LobbyNewContentView.Instance = this;
    }

    public override string GetContentTitle()
    {
        return string.Empty;
    }
}
