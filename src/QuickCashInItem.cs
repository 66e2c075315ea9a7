/*
 * Renders one payment option and reports clicks with its stored index. That index holds the SMS
 * amount for type-2 cards and the product position for type-3 cards. The shown amount is
 * re-rendered whenever the VIP broadcast fires.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using JetBrains.Annotations;

public class QuickCashInItem : MonoBehaviour
{
    public Text txtName;
    public Text txtPrice;
    public Text txtKim;

    private CardType data;
    private int index;
    private UnityAction<int> clickCallback;

    private void Awake()
    {
        Broadcast.RegisterUpdateVip(gameObject, UpdateVip);
    }

    private void UpdateVip(int vipLevel)
    {
        if (this.gameObject.activeSelf)
        {
            // A VIP level above zero selects the kimVip amount, otherwise kim, as in Setup.
            txtKim.text = data.type == 2 ? GetKimFromMoney(index) : StringClass.FormatFormMoney(ClientConfigs.User.vip > 0 ? data.kimVip : data.kim);
        }
    }

    public void OnCardClicked()
    {
        if (this.clickCallback != null)
        {
            this.clickCallback(this.index);
        }
    }

    public void Setup(CardType data, int index, UnityAction<int> clickCallback)
    {
        this.clickCallback = clickCallback;
        this.index = index;
        this.data = data;
        if(data.type == 2)
        {
            txtName.text = "SMS";
            txtPrice.text = StringClass.FormatFormMoney(index) + " VNĐ";
            txtKim.text = GetKimFromMoney(index);
        }

        if (data.type == 3)
        {
            txtName.text = data.name;
            txtPrice.text = StringClass.FormatFormMoney(data.price) + " VNĐ";
            txtKim.text = StringClass.FormatFormMoney(ClientConfigs.User.vip > 0 ? data.kimVip : data.kim);
        }

    }

    /// <summary>
    /// Looks up the SMS config entry whose price equals the amount and returns "0" when none
    /// matches.
    /// </summary>
    private string GetKimFromMoney(int money)
    {
        foreach(var item in ServerConfigs.SmsConfig.smsType)
        {
            if(item.price == money)
            {
                return StringClass.FormatFormMoney(ClientConfigs.User.vip > 0 ? item.kimVip : item.kim);
            }
        }
        return "0";
    }
}
