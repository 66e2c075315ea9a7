/*
 * Shows a list of events from the event API and opens a clicked event's link in an in-app web
 * view. Enabling the object despawns the old items and sends a request with the loading indicator
 * shown. OnEventResponse hides the indicator and either spawns one pooled item per event or shows
 * the empty text. Each item gets OnBtnEventClicked as its callback, which leads to ShowWebView.
 */
using Assets.Scripts.XocDia.Controllers.Api.EVN;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class EventView : ViewBase
{
    public GameObject objLoading;
    public Transform eventContainer;
    public GameObject txtInfoNoMail;
    public GameObject objScrollMail;

    private GetEventApi getEventApi;

    private UniWebView webView;

    /// <summary>
    /// Every transform spawned from the "Event" pool, kept so ClearMailContainer can despawn it.
    /// </summary>
    private List<Transform> eventObjects = new List<Transform>();

    // Use this for initialization
    private void Awake()
    {
        getEventApi = new GetEventApi();
        getEventApi.attachViewBase(this);
        getEventApi.handler = new OnResponse<List<EventEntity>>(OnEventResponse);
    }

    private void RequestEvent()
    {
        getEventApi.sendRequest();
        objLoading.SetActive(true);
    }

    private void OnEventResponse(List<EventEntity> response)
    {
        // Old items are despawned before new ones are spawned, so items do not pile up across
        // responses.
        ClearMailContainer();
        objLoading.SetActive(false);
        if (response != null && response.Count > 0)
        {
            objScrollMail.SetActive(true);
            for (int i = 0; i < response.Count; i++)
            {
                Transform newItem = PoolManager.Pools["Event"].Spawn("EventItem", eventContainer);
                newItem.SetAsLastSibling();
                EventItemView item = newItem.GetComponent<EventItemView>();
                item.InitData(response[i], OnBtnEventClicked);
                this.eventObjects.Add(newItem);
            }
        }
        else
        {
            txtInfoNoMail.SetActive(true);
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
    }

    public void ShowWebView(string url)
    {
        // The UniWebView is set up once per view. GameObject.Find reuses a "WebView" object that
        // BannerEventView or an earlier call may have created, and the component is added when
        // that object lacks it.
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
            // These subscriptions happen only during that first setup, so one view does not add
            // its handlers twice.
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
