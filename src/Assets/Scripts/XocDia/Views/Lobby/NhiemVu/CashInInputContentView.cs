/*
 * Card top-up tab that holds the card type chosen in the cash-in list and loads that type's
 * denominations into the base list. It sends the serial and PIN the user types. The card must be
 * set through bind before OnLoadData or the submit button runs. On success the server's totals
 * replace the cached user balances, a summary popup appears, and the money and vip values are
 * broadcast.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Entity;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TRA;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using XocDia.Views.Lobby.Cash;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class CashInInputContentView : BaseCashInContentView<MenhGia, MenhGiaItemView>,
        IBindable<CardType>
    {
        public TMP_InputField seri;
        public TMP_InputField pin;

        private TRACadApi napTheApi;
        private CardType card;

        private void initNapTheApi()
        {
            if (napTheApi == null)
            {
                napTheApi = new TRACadApi();
                napTheApi.attachViewBase(this);
                // Created on first submit and reused afterward.
                napTheApi.handler = OnNapTheSuccess;
            }
        }

        private CollectionMenhGiaTheApi MenhGiaTheApi;

        private void initMenhGiaTheApi()
        {
            if (MenhGiaTheApi == null)
            {
                MenhGiaTheApi = new CollectionMenhGiaTheApi();
                MenhGiaTheApi.attachViewBase(this);
                // Denomination replies go straight to the base view's OnResponse to fill the list.
                MenhGiaTheApi.handler =
                    OnResponse;
            }
        }

        void OnEnable()
        {
            base.OnEnable();
            // Clears both inputs each time the tab is enabled so earlier entries do not carry
            // over.
            seri.text = string.Empty;
            pin.text = string.Empty;
        }
        
        private void OnNapTheSuccess(TRA_Response response)
        {
            ClientConfigs.User.money = response.totalKim;
            ClientConfigs.User.money_k = response.totalKimK;
            ClientConfigs.User.vip = response.vip;
            ClientConfigs.User.level = response.level;

            // The message shows the received amount, then any Ring bonus, then any Xu bonus,
            // joined by a comma or standing on its own.
            string msg = "Nạp thành công, đại gia được nhận " + StringClass.FormatFormMoney(response.kimReceive) +
                         " Ring";
            if (response.kimBonus > 0)
            {
                msg += " và được tặng " + StringClass.FormatFormMoney(response.kimBonus) + " Ring";
                if (response.kimkhoaBonus > 0)
                {
                    msg += ", " + StringClass.FormatFormMoney(response.kimkhoaBonus) + " Xu";
                }
            }
            else if (response.kimkhoaBonus > 0)
            {
                msg += " và được tặng " + StringClass.FormatFormMoney(response.kimkhoaBonus) + " Xu";
            }

            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thành công", msg, null, null, null, null);
            Broadcast.UpdateUserMoney(response.totalKim, 0);
            Broadcast.UpdateUserMoney(response.totalKimK, 1);
            Broadcast.UpdateUserVip(response.vip);
        }

        public override void OnLoadData()
        {
            initMenhGiaTheApi();
            // Dereferences card without a check, so bind must have run first.
            MenhGiaTheApi.sendRequest(ClientConfigs.User.userId, card.type);
        }

        public void OnBtnNaptheClicked()
        {
            // Checks run serial, then PIN, then card, and each failure stops before any request is
            // made.
            if (string.IsNullOrEmpty(seri.text))
            {
                DialogManager.ShowNotification("Mã Seri không hợp lệ", 0);
                return;
            }

            if (string.IsNullOrEmpty(pin.text))
            {
                DialogManager.ShowNotification("Mã thẻ không hợp lệ", 0);
                return;
            }

            if (card == null)
            {
                return;
            }

            initNapTheApi();
            // Sends the PIN before the serial, plus the card name in lowercase.
            napTheApi.sendRequest(ClientConfigs.User.userId, pin.text, seri.text, card.name.ToLower(), 0);
        }

        public void bind(CardType data, int index)
        {
            card = data;
        }
    }
}
