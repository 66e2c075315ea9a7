/*
 * Shows a list of event banners with one paging toggle per banner, and opens a banner's link in an
 * in-app web view. Each time the object is enabled it despawns the previous banners and toggles
 * back to their pools and requests the event list. The response spawns a fresh banner and toggle
 * for each entry, hands the toggles to the paging scroll view and switches on the first. Clicking
 * a banner calls back into ShowWebView with that banner's URL.
 */
using Assets.Scripts.XocDia.Controllers.Api.EVN;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BannerEventView : ViewBase
{
    public Transform eventContainer;
    public Transform pagingContainer;
    public ToggleGroup pagingGroup;
    public GameObject objScrollMail;
    public GameObject objDefaultItem;

    public UIPagingScrollView pagingScrollView;

    private GetEventApi getEventApi;

    private UniWebView webView;

    /// <summary>
    /// Spawned banner and paging transforms, kept in two lists so ClearMailContainer can despawn
    /// each one to the pool it came from ("Event" or "Paging").
    /// </summary>
    private List<Transform> eventObjects = new List<Transform>();
    private List<Transform> pagingObjects = new List<Transform>();

    // Use this for initialization
    private void Awake()
    {
        getEventApi = new GetEventApi();
        getEventApi.attachViewBase(this);
        // The handler is wired in Awake, which Unity runs before OnEnable, so it is in place
        // before OnEnable sends the first request.
        getEventApi.handler = new OnResponse<List<EventEntity>>(OnEventResponse);
    }

    private void RequestEvent()
    {
        getEventApi.sendRequest();
    }

    private void OnEventResponse(List<EventEntity> response)
    {
        // Clearing first means a new response replaces the banners and toggles instead of adding
        // to them.
        ClearMailContainer();
        if (response != null && response.Count > 0)
        {
            objScrollMail.SetActive(true);

            List<Toggle> toggles = new List<Toggle>();
            for (int i = 0; i < response.Count; i++)
            {
                Transform newItem = PoolManager.Pools["Event"].Spawn("BannerEventItem", eventContainer);
                newItem.SetAsLastSibling();
                EventItemView item = newItem.GetComponent<EventItemView>();
                item.InitData(response[i], OnBtnEventClicked);
                this.eventObjects.Add(newItem);

                // init paging navigation.
                Transform pagingItem = PoolManager.Pools["Paging"].Spawn("PagingItem", pagingContainer);
                pagingItem.SetAsLastSibling();
                Toggle toggle = pagingItem.GetComponent<Toggle>();
                // Pooled toggles may come back still switched on; starting each one off means that
                // only the first, switched on after the loop, is selected.
                toggle.isOn = false;
                toggle.group = this.pagingGroup;

                toggles.Add(toggle);
                this.pagingObjects.Add(pagingItem);
            }

            // default
            objDefaultItem.SetActive(false);

            // processing.
            this.pagingScrollView.navigations = toggles.ToArray();
            // navigations has just received the toggles in the same order as the banners were
            // spawned.
            if (toggles.Count > 0)
            {
                toggles[0].isOn = true;
            }
        }
        else
        {
            // A null or empty list shows only the placeholder item.
            objDefaultItem.SetActive(true);
        }
    }

    public void OnBtnEventClicked(string url)
    {
        ShowWebView(url);
    }

    protected override void OnEnable()
    {
        ClearMailContainer();
        RequestEvent();
    }

    private void ClearMailContainer()
    {
        for (int i = 0; i < eventObjects.Count; i++)
        {
            PoolManager.Pools["Event"].Despawn(eventObjects[i]);
        }
        eventObjects.Clear();
        for (int i = 0; i < pagingObjects.Count; i++)
        {
            PoolManager.Pools["Paging"].Despawn(pagingObjects[i]);
        }
        pagingObjects.Clear();
    }

    public void ShowWebView(string url)
    {
        // The web view is found or created only once per view; later calls reuse it and just load
        // the new URL. A GameObject named "WebView" may already exist, for instance one created by
        // EventView, and its UniWebView is then reused or added.
        if (webView == null)
        {
            var go = GameObject.Find("WebView");
            if (go == null)
            {
                go = new GameObject("WebView");
                webView = go.AddComponent<UniWebView>();
            }
            else
            {
                webView = go.GetComponent<UniWebView>();
                if (webView == null)
                {
                    webView = go.AddComponent<UniWebView>();
                }
            }
            // Handlers are attached only during this first setup, so repeated calls do not
            // subscribe them again.
            webView.OnLoadComplete += OnLoadComplete;
            webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
            webView.toolBarShow = true;
        }
        webView.url = url;
        webView.Load();
        webView.Show(true, UniWebViewTransitionEdge.Right, 0.4f, null);
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            Debug.Log("load webview done");
        }
        else
        {
            Debug.Log("Something wrong in webview loading: " + errorMessage);
        }
    }

    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        // Both orientations return zero insets on every edge.
        if (orientation == UniWebViewOrientation.Portrait)
        {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        }
        else
        {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        }
    }
}
