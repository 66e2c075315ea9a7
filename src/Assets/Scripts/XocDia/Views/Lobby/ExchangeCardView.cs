/*
 * Shows the cards that can be cashed out, plus a wait countdown. Show plays the collection's show
 * animation and only then requests the list. The reply rebinds CashOutCollectionView and, when
 * remainingTime is positive, starts a countdown shown over shadowLayer. Clicking a card switches
 * the parent's tab manager to tab 2 and binds that card into the detail view there.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.CAS;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Views.Lobby;
using Core.Utilities;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class ExchangeCardView : ViewBase
    {
        private ListCashOutApi api;
        public CashOutCollectionView CashOutCollectionView;


        public GameObject shadowLayer;

        public TextMeshProUGUI message;

        public ExchangeContentView parentController;

        /// <summary>
        /// Countdown state: countStormSecond holds the wait in seconds from the reply, and
        /// startStormTimeCount holds the realtime clock value when the reply arrived.
        /// </summary>
        private float startStormTimeCount;
        private long countStormSecond;
        private float currentTime;
        private CashOutListReponse data;

        void initApi(){
            if (api == null){
                api = new ListCashOutApi();
                api.attachViewBase(this);
                api.handler = OnListCashOutResponse;
            }
        }

        public void EMptyClick(){
            
        }

        void OnListCashOutResponse(CashOutListReponse response){
            data = response;
            CashOutCollectionView.bind(response.data);

            if (response.remainingTime > 0){
                countStormSecond = response.remainingTime;
                startStormTimeCount = Time.realtimeSinceStartup;
                shadowLayer.SetActive(true);
                message.text = "Đại gia vui lòng đợi " + response.remainingTime + " !";
            }
            else{
                shadowLayer.SetActive(false);
            }
        }

        /// <summary>
        /// Runs every frame and computes remaining = countStormSecond minus the seconds elapsed
        /// since the reply; for example, 90 after 30.5 s gives 59.5. While the result is not
        /// negative, the message shows the formatted remainder; once it turns negative, the overlay
        /// is hidden. Before any reply both values are 0, so the result is negative once any time
        /// has passed.
        /// </summary>
        void Update(){
            currentTime = countStormSecond - (Time.realtimeSinceStartup - startStormTimeCount);
            if (currentTime >= 0){
                message.text = "Đại gia vui lòng đợi " + StringClass.ConvertSecondToTime(currentTime) + " !";
            }
            else{
                shadowLayer.SetActive(false);
            }
        }


        public override void Hide(UnityEngine.Events.UnityAction callback = null){
            CashOutCollectionView.Hide(callback);
        }
        
        public override void Show(UnityEngine.Events.UnityAction callback = null){
            CashOutCollectionView.Show(() => {
                OnLoadData();
                if (callback != null){
                    callback.Invoke();
                }
            });
        }

        void Awake(){
            CashOutCollectionView.itemClickCallback += OnItemClickCallback;
            
        }

        void OnItemClickCallback(IAPCard obj, int index){
            // The cast requires the tab-2 content to be a CashOutDetailContentView.
            var view = parentController.GetTabManager().ShowContent(2);
            LogManager.Log("viewbase " + view,LType.LogInfo);
            CashOutDetailContentView contentView = (CashOutDetailContentView) view;
            contentView.bind(obj);
        }

        public void OnLoadData(){
            initApi();
            api.sendRequest(ClientConfigs.User.userId);
        }
    }
}
