/*
 * History group that fills itself locally. OnLoadData builds 20 ExchangeHistory entries, each
 * named with an index suffix and given the string of a default DateTime, then hands them to
 * OnResponse for spawning.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Views.Lobby;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeHistoryGroupView : ContentManagement<ExchangeHistory,ExchangeHistoryView>
{
    public override void OnLoadData(){
        List<ExchangeHistory> datas = new List<ExchangeHistory>();
        for (int i = 0; i < 20; i++){
            datas.Add(new ExchangeHistory("Viettel 20 k " + i,new DateTime().ToString()));
        }

        OnResponse(datas);
    }
}
