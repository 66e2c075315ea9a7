/*
 * Shows the user's two balances and a cash-out history list. Each Show sends a history request for
 * the current user, and the reply rows go to list.OnResponse. Hide animates the list out and then
 * clears its rows.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.CAS;
using Core.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby{
    public class CashOutHistoryContentView : ViewBase {
        public CashOutHistoryListView list;
        public TextMeshProUGUI money;
        public TextMeshProUGUI moneyK;
        

        /// <summary>
        /// The balances are formatted once when the view wakes, not on each Show.
        /// </summary>
        protected override void AwakeView(){
            base.AwakeView();
            money.text = StringClass.FormatFormMoney(ClientConfigs.User.money);
            moneyK.text = StringClass.FormatFormMoney(ClientConfigs.User.money_k);
        }


        CashOutHistoryApi api;

        void initApi(){
            if (api == null){
                api = new CashOutHistoryApi();
                api.attachViewBase(this);
                api.handler = OnHistoryResponse;
            }
        }

        void OnHistoryResponse(global::System.Collections.Generic.List<CashOutHistory> response){
            list.OnResponse(response);
        }

        public override void Show(UnityAction callback = null){
            initApi();
            api.sendRequest(ClientConfigs.User.userId);
        }

        /// <summary>
        /// The caller's callback runs before list.DespawnAll, so the rows are still spawned while
        /// it executes.
        /// </summary>
        public override void Hide(UnityAction callback = null){
            list.Hide(() => {
                if (callback != null){
                    callback.Invoke();
                }
                list.DespawnAll();
            });
        }
    }
}
