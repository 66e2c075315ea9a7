using Assets.Scripts.XocDia.Controllers.PushApi;
using UnityEngine;
using UnityEngine.UI;

public class PopUpGift : UIPopUp
{
    public Text title;
    public Text txtGift;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only the first gift entry's value is shown; an empty or null list keeps the previous text.
    /// </summary>
    internal void SetupData(GiftPush giftData)
    {
        title.text = giftData.message;
        if (giftData.gift != null && giftData.gift.Count > 0)
        {
            txtGift.text = StringClass.FormatFormMoney(giftData.gift[0].value);
        }
    }
}
