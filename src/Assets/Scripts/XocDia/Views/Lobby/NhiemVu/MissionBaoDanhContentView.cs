/*
 * Seven-day check-in panel: after the base Show finishes it requests the check-in info and shows a
 * loading effect, and OnMissionResult fills the progress text, slider and day icons from the
 * reply. Selecting a day shows that day's rewards and enables the claim button only for the
 * current day. receiveMission sends the claim when the selected day's active value is 0, and the
 * claim reply refreshes the panel from its info and grays the button. Both API objects are created
 * on first use, so their handlers are attached once.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.Mis;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class MissionBaoDanhContentView : ViewBase
    {
        public GameObject effectLoading, missionContent, selectionsContainer, kimKContainer, thirdBonusContainer;
        public TextMeshProUGUI tvDayProgress, tvKimReceived, tvKimKReceived, tvThirdReceived, tvDescription;
        public List<MisionBaoDanhIconView> lstMissionItem;
        public Slider Slider;
        public GrayScale BtnNhan;

        bool forceLoadData;

        DailyMissionBaoDanhInfoApi api;
        DailyMissionBaoDanhApi _baoDanhApi;

        DailyBaoDanhMission data;
        Selection current;
        DailyMissionItemData itemData;

        protected override void StartView()
        {

        }

        protected override void AwakeView()
        {
            base.AwakeView();


        }

        /// <summary>
        /// Highlights only the chosen icon and stores that day's entry, which receiveMission later
        /// checks.
        /// </summary>
        void OnItemSlectionChanged(int index)
        {
            for (int i = 0; i < lstMissionItem.Count; i++)
            {
                lstMissionItem[i].SetEffect(i == index);
            }

            itemData = data.data[index];
            this.tvKimReceived.text = StringClass.FormatFormMoney(itemData.money);

            // A zero money_k hides the MoneyK row.
            if (itemData.money_k != 0)
            {
                this.tvKimKReceived.text = StringClass.FormatFormMoney(itemData.money_k);
                kimKContainer.SetActive(true);
            }
            else
            {
                kimKContainer.SetActive(false);
            }

            tvDescription.gameObject.SetActive(true);
            tvDescription.text = itemData.description;

            // Exp takes precedence over the Ring bonus; the Ring line appears for any non-negative
            // kim_bonus, and the row hides only when exp is 0 and kim_bonus is negative.
            if (itemData.exp != 0)
            {
                this.tvThirdReceived.text = "Thưởng thêm " + itemData.exp + " Exp";
                thirdBonusContainer.SetActive(true);
            }
            else if (itemData.kim_bonus >= 0)
            {
                this.tvThirdReceived.text = "Thưởng thêm " + itemData.kim_bonus + " Ring";
                thirdBonusContainer.SetActive(true);
            }
            else
            {
                thirdBonusContainer.SetActive(false);
            }

            // With active_day 3, only selecting index 3 leaves the claim button without grayscale.
            BtnNhan.SetGrayScale(!(index == data.active_day));



            LogManager.LogError("itemdata " + index + " " + data.active_day);
        }

        public void receiveMission()
        {
            if (_baoDanhApi == null)
            {
                _baoDanhApi = new DailyMissionBaoDanhApi();
                _baoDanhApi.attachViewBase(this);
                _baoDanhApi.handler += BaoDanhResponse;
            }

            // Nothing is sent until a day has been selected and its entry's active value is 0.
            if (itemData != null && itemData.active == 0)
                _baoDanhApi.sendRequest(ClientConfigs.User.userId);
        }

        /// <summary>
        /// The final SetGrayScale(true) overrides the state OnMissionResult set while reselecting
        /// the current day.
        /// </summary>
        void BaoDanhResponse(DailyMissionBaoDanhResponse response)
        {
            DialogManager.ShowNotification(response.message);
            OnMissionResult(response.info);
            BtnNhan.SetGrayScale(true);
        }

        /// <summary>
        /// The data load starts inside the base completion callback, after any caller callback has
        /// run.
        /// </summary>
        public override void Show(UnityAction callback = null)
        {
            base.Show(() =>
            {
                if (callback != null)
                {
                    callback();
                }

                this.forceLoadData = false;
                OnLoadData();
            });
        }



        void initApi()
        {
            if (api != null)
                return;

            api = new DailyMissionBaoDanhInfoApi();
            api.attachViewBase(this);
            api.handler += OnMissionResult;
        }

        /// <summary>
        /// For active_day 3, the text reads "3/7", the slider sits at 3/7 ≈ 0.43, icons 0 to 2 are
        /// ungrayed, icon 3 is highlighted, and icons 3 onward are grayed.
        /// </summary>
        void OnMissionResult(DailyBaoDanhMission response)
        {
            effectLoading.SetActive(false);
            missionContent.SetActive(true);
            data = response;
            tvDayProgress.text = response.active_day + "/7 Ngày điểm danh";
            Slider.value = response.active_day / 7f;

            for (int i = 0; i < lstMissionItem.Count; i++)
            {
                lstMissionItem[i].Init(i < response.active_day,
                    i == response.active_day,
                    i,
                    OnItemSlectionChanged);
            }

            // Both branches give active_day, capped at the last day, so the selection starts on the current day.
            OnItemSlectionChanged(Mathf.Min(response.active_day == 0 ? 0 : response.active_day, lstMissionItem.Count - 1));
        }

        /// <summary>
        /// Every call sends a fresh request and swaps the content for the loading effect until
        /// OnMissionResult arrives.
        /// </summary>
        public void OnLoadData()
        {
            initApi();

            if (!this.forceLoadData && this.data != null)
            {
                api.sendRequest(ClientConfigs.User.userId);
                effectLoading.SetActive(true);
                missionContent.SetActive(false);
            }
            else
            {
                api.sendRequest(ClientConfigs.User.userId);
                effectLoading.SetActive(true);
                missionContent.SetActive(false);
            }
        }
    }
}
