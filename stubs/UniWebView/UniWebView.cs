// Stand-in for the UniWebView v2 plug-in (a web renderer, not available here): prints the URL it would show and raises its loaded event.
using System;
using UnityEngine;

public enum UniWebViewOrientation
{
    Portrait,
    LandScape
}

public enum UniWebViewTransitionEdge
{
    None = 0,
    Top,
    Left,
    Bottom,
    Right
}

public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;

    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    public string url;
    public bool toolBarShow;

    /// <summary>True between Show and Hide.</summary>
    public bool IsShowing { get; private set; }

    /// <summary>The insets asked for when the view was last shown.</summary>
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

    public void Load()
    {
        Load(url);
    }

    public void Load(string aUrl)
    {
        url = aUrl;
        Debug.Log("UniWebView: " + url);
        if (OnLoadComplete != null)
        {
            // Raised at once with success and no error, while the plug-in raises it only after the
            // page has loaded or failed.
            OnLoadComplete(this, true, null);
        }
    }

    public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        if (InsetsForScreenOreitation != null)
        {
            UniWebViewOrientation orientation = Screen.width > Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait;
            insets = InsetsForScreenOreitation(this, orientation) ?? insets;
        }
        IsShowing = true;
        if (finishAction != null)
        {
            // Runs at once: fade, direction and duration are ignored here.
            finishAction();
        }
    }

    public void Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        IsShowing = false;
        if (finishAction != null)
        {
            finishAction();
        }
    }
}
