/*
 * Buy-in picker page. ShowBuyIn stores the callback, switches between gold and silver icons, fills
 * the amount labels and opens the page. Buttons record a choice through OnBuyInSelected, and the
 * accept button passes it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelectBuyInView : MonoBehaviour
{
    public UIPage page;
    public List<GameObject> lstGoldIcon;
    public List<GameObject> lstSilverIcon;
    public List<Text> lstTextBuyIn;

    private UnityAction<int> selectedCallback;
    private int buyIn;

    public void ShowBuyIn(int moneyType, List<long> lstBuyIn, UnityAction<int> callback)
    {
        selectedCallback = callback;
        // moneyType 0 shows the gold icons; any other value shows the silver ones.
        ChangeMoneyType(moneyType == 0);
        SetMoneyBuyIn(lstBuyIn);
        page.ShowPage();
    }

    /// <summary>
    /// Needs at least as many labels as amounts. With 3 amounts and 5 labels, labels 0 to 2 get
    /// formatted values and labels 3 to 4 are hidden.
    /// </summary>
    private void SetMoneyBuyIn(List<long> lstBuyIn)
    {
        for (int i = 0; i < lstBuyIn.Count; i++)
        {
            lstTextBuyIn[i].text = StringClass.FormatFormMoney(lstBuyIn[i]);
            lstTextBuyIn[i].gameObject.SetActive(true);
        }
        for (int i = lstBuyIn.Count; i < lstTextBuyIn.Count; i++)
        {
            lstTextBuyIn[i].gameObject.SetActive(false);
        }
    }

    private void ChangeMoneyType(bool isGold)
    {
        if (lstGoldIcon != null && lstGoldIcon.Count > 0)
        {
            foreach (GameObject icon in lstGoldIcon)
            {
                icon.SetActive(isGold);
            }
        }
        if (lstSilverIcon != null && lstSilverIcon.Count > 0)
        {
            foreach (GameObject icon in lstSilverIcon)
            {
                icon.SetActive(!isGold);
            }
        }
    }

    public void OnBuyInSelected(int buyIn)
    {
        // The choice persists between openings and starts at 0, so accepting without picking sends
        // 0 or the previous choice.
        this.buyIn = buyIn;
    }

    public void OnBtnAcceptClicked()
    {
        if (selectedCallback != null)
        {
            selectedCallback(buyIn);
        }
    }
}
