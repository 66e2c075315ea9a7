/*
 * Drives the bottom bar of the table. For an ordinary player it shows the balance, the total
 * staked, the chip row and the cancel, rebet and double buttons. For the master seat it shows the
 * even and odd stakes, their total, and the sell and cancel buttons. Other code reaches it through
 * the static Instance to push chip values, money and stakes. Its button handlers forward taps to
 * XocDiaGameManager, most of them only while XocDiaMainView is at the matching step. SetListBet
 * must run before GetCurrentBet or GetChipFromBetMoney, because lstBetValue is null until then.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Entity;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class XocDiaBottomView : ViewBase
{
    /// <summary>
    /// Assigned in AwakeView; if several instances wake, the last one is kept.
    /// </summary>
    public static XocDiaBottomView Instance;

    public XocDiaTimeSheetView TimeSheet;

    /// <summary>
    /// Indexed in step with lstBetValue, so this list and lstCurrentBetMoney need at least as many
    /// entries as the array given to SetListBet.
    /// </summary>
    public List<Image> lstCurrentBet;
    public List<TextMeshProUGUI> lstCurrentBetMoney;

    /// <summary>
    /// Looked up by sprite name equal to the bet value's text; the last sprite is the fallback.
    /// </summary>
    public List<Sprite> lstBetSprite;

    public Transform objEffectSelected;

    public GameObject MasterPanel, UserPanel;

    public Transform ObjCurrentUserMoney, ObjMasterView;

    public GameObject objLockIcons, objBtnBets;

    [Header("Phần dành cho user thường")]
    public Text txtMoney;
    public Text txtCurrentBet;
    public UIButton btnHuyCuoc;
    public UIButton btnDatLai;
    public UIButton btnDatX2;

    [Header("Phần dành cho nhà cái")]

    public Text txtMasterMoney;
    public Text txtCurrentBetEven;
    public Text txtCurrentBetOdd;
    public Text txtTotalCurrentBet;

    public UIButton btnBanChan;
    public UIButton btnBanLe;
    public UIButton btnCanHet;

    private List<long> lstBetValue;
    /// <summary>
    /// Starts at 0, so the first chip is the current bet until another is picked.
    /// </summary>
    private int currentBetIndex;

    /// <summary>
    /// Recorded in StartView so DisableHighLightCurrentMoney and DisableHighLightMasterView can put
    /// the moved objects back in their original place and order.
    /// </summary>
    private Transform currentMoneyParent;
    private Transform currentMasterViewParent;
    private int currentMoneySiblingIndex;
    private int currentMasterViewSiblingIndex;

    /// <summary>
    /// Kept so EnableMasterButtonController can enable selling only for a side that has stakes.
    /// </summary>
    private long currentBetEven, currentBetOdd;

    [HideInInspector]
    public long totalMoneyBet;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;
        objBtnBets.SetActive(false);
        // Lock icons show only when BetType is 1; BetType 0 shows money, any other value shows
        // money_k.
        objLockIcons.SetActive(ClientConfigs.BetType == 1);
        txtMoney.text = ClientConfigs.BetType == 0 ? StringClass.FormatFormMoney(ClientConfigs.User.money) : StringClass.FormatFormMoney(ClientConfigs.User.money_k);
        EnablePlayerButtonController(false);
        ShowBtnDatLai(false);
        DisableMasterButtonController();
        // Every money broadcast reaches UpdateCurrentMoney, which ignores other money types.
        Broadcast.RegisterUpdateMoney(gameObject, new UnityAction<long, int>(UpdateCurrentMoney));
    }

   protected override void StartView()
    {
        base.StartView();
        currentMoneyParent = ObjCurrentUserMoney.parent;
        currentMoneySiblingIndex = ObjCurrentUserMoney.GetSiblingIndex();
        currentMasterViewParent = ObjMasterView.parent;
        currentMasterViewSiblingIndex = ObjMasterView.GetSiblingIndex();
    }

    internal void SetListBet(long[] lstBet)
    {
        this.lstBetValue = new List<long>(lstBet);
        for (int i = 0; i < this.lstBetValue.Count; i++)
        {
            SetBetImage(this.lstCurrentBet[i], this.lstBetValue[i]);

            this.lstCurrentBetMoney[i].text = StringClass.FormatShortMoney(this.lstBetValue[i]);
        }
        // The chip row stays hidden from AwakeView until its values are known.
        objBtnBets.SetActive(true);
    }

    private void SetBetImage(Image image, long bet)
    {
        for (int i = 0; i < lstBetSprite.Count; i++)
        {
            // For example, a bet of 5000 matches a sprite named "5000".
            if (lstBetSprite[i].name == bet.ToString())
            {
                image.sprite = lstBetSprite[i];
                return;
            }
        }
        image.sprite = lstBetSprite[lstBetSprite.Count - 1];
    }

    internal long GetCurrentBet()
    {
        return lstBetValue[currentBetIndex];
    }

    public void OnSelectedBet(int index)
    {
        if (currentBetIndex != index)
        {
            // Only the newly chosen chip pulses; reselecting the same index does nothing.
            SetBetSelected(index, true);
            currentBetIndex = index;
            // Moves the selection effect under the chosen chip and centres it there.
            objEffectSelected.parent = lstCurrentBet[currentBetIndex].transform;
            objEffectSelected.localPosition = Vector2.zero;
        }
    }

    /// <summary>
    /// Greedy split into chip numbers, scanning from the last chip value down. Entries are 1-based
    /// indexes as text. With values [1000, 5000, 10000], 17000 gives "3", "2", "1", "1". A bet of
    /// zero or less gives an empty list.
    /// </summary>
    internal List<string> GetChipFromBetMoney(long bet)
    {
        List<string> lstChips = new List<string>();
        long BetNew = bet;
        while (BetNew > 0)
        {
            for (int i = lstBetValue.Count; i > 0; i--)
            {
                if (BetNew >= lstBetValue[i - 1])
                {
                    lstChips.Add(i.ToString());
                    BetNew -= lstBetValue[i - 1];
                    break;
                }
            }
            // A remainder below the first value adds one more "1" and ends the loop. For example,
            // 1500 gives "1", "1".
            if (BetNew > 0 && BetNew < lstBetValue[0])
            {
                lstChips.Add(1.ToString());
                BetNew = 0;
            }
        }
        return lstChips;
    }

    private void SetBetSelected(int index, bool isSelected)
    {
        float scale = isSelected ? 1.1f : 1f;
        // Scales to 1.1 over 0.1s, then back to 1. With isSelected false, both tweens target 1.
        this.lstCurrentBet[index].transform.DOScale(scale, 0.1f).OnComplete(() => {
            this.lstCurrentBet[index].transform.DOScale(1f, 0.1f);
        });
    }

    internal void UpdateUserMoney(long money, long totalMoneyBet)
    {
        // A negative money skips the text updates, but the buttons still follow the totalMoneyBet
        // argument.
        if (money >= 0)
        {
            txtMoney.text = StringClass.FormatFormMoney(money);
            this.totalMoneyBet = totalMoneyBet;
            this.txtCurrentBet.text = StringClass.FormatFormMoney(totalMoneyBet);
        }

        // Cancel and double are usable only while something is staked.
        if (totalMoneyBet == 0)
        {
            EnablePlayerButtonController(false);
        }
        else
        {
            EnablePlayerButtonController(true);
        }
    }

    internal void UpdateMasterMoney(long money)
    {
        this.txtMasterMoney.text = StringClass.FormatFormMoney(money);
        // Clears the stake texts but not the currentBetEven and currentBetOdd fields.
        this.txtCurrentBetEven.text = "0";
        this.txtCurrentBetOdd.text = "0";
        this.txtTotalCurrentBet.text = "0";
    }

    internal void SetCurrentBet(long moneyBetEven, long moneyBetOdd)
    {
        this.currentBetEven = moneyBetEven;
        this.currentBetOdd = moneyBetOdd;
        this.txtCurrentBetEven.text = StringClass.FormatFormMoney(moneyBetEven);
        this.txtCurrentBetOdd.text = StringClass.FormatFormMoney(moneyBetOdd);
        this.txtTotalCurrentBet.text = StringClass.FormatFormMoney(moneyBetEven + moneyBetOdd);
    }

    internal void ShowMasterPanel(bool isShow)
    {
        MasterPanel.SetActive(isShow);
        UserPanel.SetActive(!isShow);
    }

    internal void AddResult(int result)
    {
        TimeSheet.AddToTimeSheet(result);
    }

    public void OnBtnSellEvenClicked()
    {
        if (XocDiaMainView.Instance.CurrentStep == Steps.MasterSell)
        {
            // The even button sells slot 2 and the odd button sells slot 1, both only during the
            // MasterSell step.
            XocDiaGameManager.Instance.SellSlot(2);
        }
    }

    public void OnBtnSellOddClicked()
    {
        if (XocDiaMainView.Instance.CurrentStep == Steps.MasterSell)
        {
            XocDiaGameManager.Instance.SellSlot(1);
        }
    }

    public void OnBtnCancelSellClicked()
    {
        if (XocDiaMainView.Instance.CurrentStep == Steps.MasterSell)
        {
            XocDiaGameManager.Instance.CanCua();
        }
    }

    public void OnBtnCancelClicked()
    {
        // Unlike rebet, cancel and double are sent without a step check.
        XocDiaGameManager.Instance.CancelBet();
    }

    public void OnBtnReBetClicked()
    {
        if (XocDiaMainView.Instance.CurrentStep == Steps.Bet)
        {
            XocDiaGameManager.Instance.ReBet();
            // After one rebet the button stays disabled until ShowBtnDatLai(true) is called.
            ShowBtnDatLai(false);
        }
    }

    public void OnBtnDoubleBetClicked()
    {
        XocDiaGameManager.Instance.DoubleBet();
    }

    private void EnablePlayerButtonController(bool isEnable)
    {
        btnHuyCuoc.SetEnableUIButton(isEnable);
        btnDatX2.SetEnableUIButton(isEnable);
    }

    internal void ShowBtnDatLai(bool isEnable)
    {
        btnDatLai.SetEnableUIButton(isEnable);
    }

    public void DisableMasterButtonController()
    {
        btnBanChan.SetEnableUIButton(false);
        btnBanLe.SetEnableUIButton(false);
        btnCanHet.SetEnableUIButton(false);
    }

    public void EnableMasterButtonController()
    {
        // Each sell button follows its own side's stake, set by SetCurrentBet; cancel-all is
        // enabled whenever this runs.
        if (currentBetEven > 0)
        {
            btnBanChan.SetEnableUIButton(true);
        }
        else
        {
            btnBanChan.SetEnableUIButton(false);
        }
        if (currentBetOdd > 0)
        {
            btnBanLe.SetEnableUIButton(true);
        }
        else
        {
            btnBanLe.SetEnableUIButton(false);
        }
        btnCanHet.SetEnableUIButton(true);
    }

    public void StopBet()
    {
        EnablePlayerButtonController(false);
        ShowBtnDatLai(false);
    }

    /// <summary>
    /// Leaves the balance texts and the button states unchanged.
    /// </summary>
    internal void Reset()
    {
        totalMoneyBet = 0;
        txtCurrentBet.text = "0";

        txtCurrentBetEven.text = "0";
        txtCurrentBetOdd.text = "0";
        txtTotalCurrentBet.text = "0";

        currentBetEven = 0;
        currentBetOdd = 0;
    }

    internal void SetParentObjUserMoney(Transform transformParent = null)
    {
        if (transformParent != null)
        {
            ObjCurrentUserMoney.SetParent(transformParent);
            // Placed as the second child of the new parent.
            ObjCurrentUserMoney.SetSiblingIndex(1);
        }
        else
        {
            // Moves it back to UserPanel without restoring the sibling index recorded in
            // StartView.
            ObjCurrentUserMoney.SetParent(UserPanel.transform);
        }

    }

    public void HighLightCurrentMoney(Transform newParent)
    {
        // Assigning parent keeps the world position; DisableHighLightCurrentMoney undoes this.
        ObjCurrentUserMoney.parent = newParent;
    }

    public void HighLightMasterView(Transform newParent)
    {
        ObjMasterView.parent = newParent;
    }

    public void DisableHighLightCurrentMoney()
    {
        ObjCurrentUserMoney.parent = currentMoneyParent;
        ObjCurrentUserMoney.SetSiblingIndex(currentMoneySiblingIndex);
    }

    public void DisableHighLightMasterView()
    {
        ObjMasterView.parent = currentMasterViewParent;
        ObjMasterView.SetSiblingIndex(currentMasterViewSiblingIndex);
    }

    public void UpdateCurrentMoney(long cash, int moneyType)
    {
        // Writes both the user and master balance texts, since only one panel is visible at a
        // time.
        if (moneyType == ClientConfigs.BetType)
        {
            this.txtMoney.text = StringClass.FormatFormMoney(cash);
            this.txtMasterMoney.text = StringClass.FormatFormMoney(cash);
        }
    }

    public void UpdateUserBottomPanel(UserStage stage)
    {
        switch (stage)
        {
            // VIEW and SEAT both show the user panel; any other stage leaves the panels as they
            // are.
            case UserStage.VIEW:
            case UserStage.SEAT:
                ShowMasterPanel(false);
                break;
            case UserStage.MASTER:
                ShowMasterPanel(true);
                break;
        }
    }
}
