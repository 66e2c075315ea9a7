/*
 * Shows the detail form for one cash-out card and submits the exchange. bind sends a detail
 * request for the card and shows the effect object as a loading state until
 * OnCashOutDetailResponse fills the type and count drop-downs, the face value and the cost. The
 * user then picks a type and a count and enters the text in inputPass2, and OnDoiClick sends the
 * confirm request. The confirm reply shows the server message and switches the parent back to tab
 * 0. The detail response must have arrived before the count drop-down or the submit button is
 * used, since both read its fields.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.CAS;
using Core.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers.Entity;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Views.Lobby;
using PathologicalGames;
using TMPro;

namespace Assets.Scripts.XocDia.Views.Lobby{
    public class CashOutDetailContentView : ViewBase {
        public GameObject effect;
        public GameObject content;
        public TextMeshProUGUI type;
        public TextMeshProUGUI menhGia;
        public TextMeshProUGUI cost;
        public TextMeshProUGUI count;
        public TMP_InputField inputPass2;
        public TextMeshProUGUI txtHelp;
        public DropDownCashOutDetail dropDown;
        public DropDownCashOutCount dropDownCount;
        public ExchangeContentView parent;
        private CashOutDetailApi api;
        private CashOutConfirmApi confirmApi;
        private CashOutDetailResponse data;
        private IAPCard _iapCard;


        /// <summary>
        /// Routes item clicks from the type menu to OnItemClickCallback and from the count menu to
        /// OnItemClick1Callback.
        /// </summary>
        protected override void AwakeView(){
            base.AwakeView();
            dropDown.itemClickCallback = OnItemClickCallback;
            dropDownCount.itemClickCallback = OnItemClick1Callback;
        }

        protected override void OnEnable(){
            base.OnEnable();
            // One of two help texts is picked each time the view is enabled, depending on whether
            // the user has a phone number. Both embed the SMS register content and number from
            // ServerConfigs.
            if (!string.IsNullOrEmpty(ClientConfigs.User.phone)){
                txtHelp.text =
                    "Nếu quên mật khẩu cấp 2, vui lòng soạn tin " + ServerConfigs.SmsConfig.smsRegisterContent +
                    " gửi tới " + ServerConfigs.SmsConfig.smsRegisterNumber + " để nhận lại (phí dịch vụ 1000VNĐ)";
            }
            else{
                txtHelp.text = "Nếu chưa có mật khẩu cấp 2, vui lòng soạn tin " + ServerConfigs.SmsConfig.smsRegisterContent +
                               " gửi tới " + ServerConfigs.SmsConfig.smsRegisterNumber + " để nhận lại (phí dịch vụ 1000VNĐ)";
            }
        }


        /// <summary>
        /// Creates the confirm API once and subscribes with +=. The null check keeps a second call
        /// from adding a duplicate subscription that would run the reply handler twice.
        /// </summary>
        void initConfirmApi(){
            if (confirmApi == null){
                confirmApi = new CashOutConfirmApi();
                confirmApi.attachViewBase(this);
                confirmApi.handler += OnCashOutDetailConfirmResponse;
            }
        }

        /// <summary>
        /// Shows the server's message and returns the parent exchange view to its first tab.
        /// </summary>
        void OnCashOutDetailConfirmResponse(CashOutConfirmRespone response){
            DialogManager.ShowNotification(response.message);
            parent.ShowContent(0);
        }


        /// <summary>
        /// Sends the configured SMS register content to the configured register number through
        /// SMSUtils.
        /// </summary>
        public void OnTextGetPass2Click(){
            LogManager.LogError("OnTextGetPass2Click");
            string phone = ServerConfigs.SmsConfig.smsRegisterNumber;
            string content = ServerConfigs.SmsConfig.smsRegisterContent;
            SMSUtils.SendSMS(phone, content);
           
        }

        /// <summary>
        /// Blocks submission when inputPass2 is empty or only whitespace. Trimming is used only for
        /// this check; the untrimmed text is what gets sent.
        /// </summary>
        public void OnDoiClick(){
            if (string.IsNullOrEmpty(inputPass2.text.Trim())){
                DialogManager.ShowNotification("Mật khẩu cấp 2 không được để trống");
            }
            else{
                initConfirmApi();
                // Sends the user id, the currently shown type, the face value from the last detail
                // response and the chosen count. count.text is only ever set to "1" or to index +
                // 1, so it parses as a whole number here.
                confirmApi.sendRequest(ClientConfigs.User.userId, type.text, data.money, int.Parse(count.text),
                    inputPass2.text);
            }
        }


        /// <summary>
        /// Shows the picked type string and closes the menu; the index is not used.
        /// </summary>
        void OnItemClickCallback(string obj, int index){
            LogManager.LogError("OnItemClickCallback " + obj);
            type.text = obj;
            dropDown.HideDropDown();
        }

        /// <summary>
        /// Count options are "1" to "max", so row index i means a count of i + 1, and the cost line
        /// shows the unit cost times that count. For example, data.cost 50000 and index 2 give
        /// count "3" and cost 150000 before formatting.
        /// </summary>
        void OnItemClick1Callback(string obj, int index){
            LogManager.LogError("OnItemClickCallback " + obj);
            count.text = (index + 1) + "";
            cost.text = StringClass.FormatFormMoney(data.cost * (index + 1));
            dropDownCount.HideDropDown();
        }


        /// <summary>
        /// Closes whichever drop-down is open before calling back. When the type menu is open, the
        /// completion of its close animation despawns both menus' rows and then invokes callback.
        /// An open count menu is closed alongside it without being waited for.
        /// </summary>
        public override void Hide(UnityAction callback = null){
            bool process = false;
            LogManager.Log("dropDown.gameObject.activeSelf " + dropDown.gameObject.activeSelf,LType.LogInfo);
            if (dropDown.gameObject.activeSelf){
                LogManager.Log("dropdown HideDropDown",LType.LogInfo);
                process = true;
                dropDown.HideDropDown(() => {
                    LogManager.Log("dropdown despawnall",LType.LogInfo);
                    dropDown.DespawnAll();
                    dropDownCount.DespawnAll();
                    if (callback != null){
                        callback.Invoke();
                    }
                });
                if (dropDownCount.gameObject.activeSelf){
                    dropDownCount.HideDropDown();
                }
            }
            else if (dropDownCount.gameObject.activeSelf){
                process = true;
                dropDownCount.HideDropDown(() => {
                    LogManager.Log("dropdown despawnall",LType.LogInfo);
                    dropDown.DespawnAll();
                    dropDownCount.DespawnAll();
                    if (callback != null){
                        callback.Invoke();
                    }
                });
                if (dropDown.gameObject.activeSelf){
                    dropDown.HideDropDown();
                }
            }

            // With neither menu open there is nothing to wait for, so callback runs at once.
            if (!process){
                if (dropDown.gameObject.activeSelf){
                    dropDown.DespawnAll();
                }

                if (dropDownCount.gameObject.activeSelf){
                    dropDownCount.DespawnAll();
                }

                if (callback != null){
                    callback.Invoke();
                }
            }
        }

        /// <summary>
        /// Lazily creates the detail API once; the null check prevents subscribing
        /// OnCashOutDetailResponse twice.
        /// </summary>
        void initApi(){
            if (api == null){
                api = new CashOutDetailApi();
                api.attachViewBase(this);
                api.handler += OnCashOutDetailResponse;
            }
        }


        /// <summary>
        /// Turns off the loading effect after the base error handling, so a failed request does not
        /// leave it showing.
        /// </summary>
        public override void handleErrorMessage(string code, int type, ErrorMessage errorMessage){
            base.handleErrorMessage(code, type, errorMessage);
            effect.SetActive(false);
        }


        /// <summary>
        /// Keeps the reply in data for the later cost and submit steps, and swaps the loading
        /// effect for the content.
        /// </summary>
        void OnCashOutDetailResponse(CashOutDetailResponse response){
            data = response;
            effect.SetActive(false);
            content.SetActive(true);
            // The drop-downs are only rebound when the reply lists at least one type, and the
            // first type is preselected. Count options run from "1" to response.max: max 3 gives
            // "1", "2", "3", and max 0 or less gives an empty list.
            if (response.type != null && response.type.Count > 0){
                type.text = response.type[0];
                dropDown.bind(response.type);
                List<string> ls = new List<string>();
                for (int i = 0; i < response.max; i++){
                    ls.Add((i + 1) + "");
                }

                LogManager.LogError("OnCashOutDetailResponse ls " + ls.Count);
                dropDownCount.bind(ls);
            }

            // Resets the form to a count of 1 at the single-card cost.
            menhGia.text = StringClass.FormatFormMoney(response.money);
            cost.text = StringClass.FormatFormMoney(response.cost);
            count.text = "1";
        }


        /// <summary>
        /// Stores the card, shows the loading effect with the content hidden, and requests details
        /// for the card id. The results arrive in OnCashOutDetailResponse.
        /// </summary>
        public void bind(IAPCard _iapCard){
            this._iapCard = _iapCard;
            initApi();
            effect.SetActive(true);
            content.SetActive(false);
            api.sendRequest(ClientConfigs.User.userId, _iapCard.id);
        }

        /// <summary>
        /// Toggles the type menu based on its show flag.
        /// </summary>
        public void OnTypeClick(){
            if (!dropDown.show){
                dropDown.ShowDropDown();
            }
            else{
                dropDown.HideDropDown();
            }
        }

        /// <summary>
        /// Activates the count menu's GameObject before showing it, so the menu opens even when it
        /// was left inactive.
        /// </summary>
        public void OnType1Click(){
            if (!dropDownCount.show){
                dropDownCount.gameObject.SetActive(true);
                dropDownCount.ShowDropDown();
            }
            else{
                dropDownCount.HideDropDown();
            }
        }
    }
}
