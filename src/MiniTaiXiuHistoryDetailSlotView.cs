using System;
using Assets.Scripts.XocDia.Network.HIS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One bet of a round detail on one side: time, player, stake and refund. A null slot (the
/// shorter side's column) shows an empty row.
/// </summary>
public class MiniTaiXiuHistoryDetailSlotView : MonoBehaviour
{
    public Text txtTime;
    public Text txtName;
    public Text txtBet;
    public Text txtRefund;

    public void SetUpData(TXMBetSlot slot, int index)
    {
        if (slot == null)
        {
            txtTime.text = string.Empty;
            txtName.text = string.Empty;
            txtBet.text = string.Empty;
            txtRefund.text = string.Empty;
            return;
        }
        // timeCreated is Unix seconds, shown at UTC+7.
        DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(slot.timeCreated).AddHours(7);
        txtTime.text = time.ToString("HH:mm:ss");
        txtName.text = slot.displayName;
        txtBet.text = StringClass.FormatFormMoney(slot.bet);
        txtRefund.text = StringClass.FormatFormMoney(slot.refund);
    }
}
