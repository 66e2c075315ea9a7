/*
 * Cash-in screen container that shows the current balances and delegates showing, hiding and tab
 * switching to the TabButtonManager on the same object. Balance text is filled from the cached
 * user on enable and kept current through the money broadcast, where type 0 targets txtMoney and
 * any other type targets txtMoneyK. Showing the screen also opens the help popup unless the user
 * has turned it off through CashInHelp.
 */
using Assets.Scripts.XocDia.Views.Lobby;
using Assets.Scripts.XocDia.Views.Lobby.Cash;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using XocDia.Views.Lobby.Cash;

public class CashInContentView : BaseContentView
{
    public TextMeshProUGUI txtMoney;
    public TextMeshProUGUI txtMoneyK;
    public GameObject objOngGia;
    public UIPopUp CashinPopUp;

    public override string GetContentTitle()
    {
        return "Nạp kim";
    }

    private TabButtonManager tab;

    protected override void AwakeView()
    {
        base.AwakeView();
        tab = GetComponent<TabButtonManager>();
        // dispatchIndexing is hooked only once the tab manager reports its own awake through
        // tabInit.
        tab.awakeCallback += tabInit;
        tab.callback = OnTabSelected;
        Broadcast.RegisterUpdateMoney(gameObject, UpdateMoney);
        tab.tabChangeAfterAnimation += OnTabChangeAfterAnimation;
    }

    void OnTabChangeAfterAnimation(Selection arg0, int index)
    {
        LogManager.LogError("index " + index);
        // objOngGia is hidden on tabs 0 and 1 and shown on every other tab, after the switch
        // animation ends.
        if (index == 0 || index == 1)
        {
            objOngGia.SetActive(false);
        }
        else
        {
            objOngGia.SetActive(true);
        }
    }

    void OnTabSelected(Selection selection, int index)
    {
    }

    private void UpdateMoney(long cash, int moneyType)
    {
        if (moneyType == 0)
            txtMoney.text = StringClass.FormatFormMoney(cash);
        else
            txtMoneyK.text = StringClass.FormatFormMoney(cash);
    }

    void OnEnable()
    {
        base.OnEnable();
        if (txtMoney != null)
            txtMoney.text = StringClass.FormatFormMoney(ClientConfigs.User.money);
        if (txtMoneyK != null)
            txtMoneyK.text = StringClass.FormatFormMoney(ClientConfigs.User.money_k);
    }

    void tabInit()
    {
        tab.dispatchIndexing += OnTabDispatchIndexing;
    }

    int OnTabDispatchIndexing(int index)
    {
        LogManager.LogError("index " + index);

        // Returns the index unchanged.
        return index;
    }

    public override void Show(UnityAction callback = null)
    {
        Debug.LogError("CashIn Show");
        tab.Show(callback);
        if (!ClientConfigs.DontShowCashInHelp)
        {
            CashinPopUp.ShowDialog();
        }
    }

    public override void Hide(UnityAction callback = null)
    {
        tab.Hide(callback);
    }
}
