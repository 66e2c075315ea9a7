/*
 * Exchange screen container driven by a TabButtonManager on the same GameObject. Show, Hide and
 * ShowContent are forwarded to that manager. Each tab change sets the subtitle: tab 0 gets one
 * title, and every other tab gets the history title.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ExchangeContentView : BaseContentView
{
    protected Assets.Scripts.XocDia.Views.Lobby.TabButtonManager tab;
    private readonly List<CardExchangeView> lstCard = new List<CardExchangeView>();


    protected override void AwakeView(){
        base.AwakeView();
        // GetComponent requires the TabButtonManager to sit on this same GameObject; the subtitle
        // handler is subscribed here once per wake.
        tab = GetComponent<Assets.Scripts.XocDia.Views.Lobby.TabButtonManager>();
        tab.callback += onItemChange;
    }

    public Assets.Scripts.XocDia.Views.Lobby.TabButtonManager GetTabManager(){
        return tab;
    }

    public void ShowContent(int index){
        tab.ShowContent(index);
    }

    void onItemChange(Assets.Scripts.XocDia.Views.Lobby.Selection arg0, int arg1){
        LogManager.LogError("onItemChange " + arg1);
        if (arg1 == 0){
            subTitleView.SetTitle("Đổi thưởng");
        }
        else{
            subTitleView.SetTitle("Lịch sử Đổi thưởng");
        }
    }

    public override string GetContentTitle(){
        return "Đổi thuỏng";
    }

    public override void Show(UnityAction callback = null){
        tab.Show(callback);
    }

    public override void Hide(UnityAction callback = null){
        tab.Hide(callback);
    }
}
