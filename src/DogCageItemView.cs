/*
 * Shows one dog's cage (name, stats graph, average and three bet slots) and tracks the player's
 * stakes on those slots for each money type. SetData must run first. It records the parent view,
 * copies the slots and seeds the confirmed stakes from the server for the current money type. Each
 * bet click adds the parent's selected chip value to a pending stake, shows the confirmed stake
 * plus the pending one, and writes that sum into the copied slot. ChangeMoneyType redraws the
 * slots from the confirmed stakes of the chosen type.
 */
using Assets.Scripts.XocDia.Network.DRG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DogCageItemView : MonoBehaviour
{

    public Animator animDog;
    public Text txtDogName;
    public StatsGraphView dogStatsGraph;
    public Text txtDogStatsValue;
    public List<DogCageBetItemView> lstDogCageBet;


    private DogRacingView dogRacingView;
    private Dog data;
    public List<DRSlot> lstSlot;
    /// <summary>
    /// Confirmed stakes for money type 0 live in lstCurrentBet, and those for any other type in the
    /// K lists. Pending additions go in the temp lists. Each list holds one value per slot, three
    /// in all.
    /// </summary>
    List<long> lstCurrentBet = new List<long>() { 0, 0, 0 };
    List<long> lstCurrentBetK = new List<long>() { 0, 0, 0 };
    List<long> lstTempBetK = new List<long>() { 0, 0, 0 };
    List<long> lstTempBet = new List<long>() { 0, 0, 0 };
    public void SetData(DogRacingView target, Dog data, List<DRSlot> lstSlot)
    {
        this.dogRacingView = target;
        this.data = data;
        // Own copies: pending stakes are added here, while the view's room info keeps the server's,
        // and the bet sent is the difference.
        this.lstSlot = lstSlot.ConvertAll(slot => new DRSlot() { rank = slot.rank, id = slot.id, rate = slot.rate, totalBet = slot.totalBet, totalUserBet = slot.totalUserBet });
        txtDogName.text = data.dogName;
        dogStatsGraph.SetData(data);
        txtDogStatsValue.text = data.avg.ToString("0.0");
        // This expects no more slots than the three-entry stake lists and lstDogCageBet can hold.
        for (int i = 0; i < lstSlot.Count; i++)
        {
            lstDogCageBet[i].SetData(lstSlot[i].rate, lstSlot[i].totalBet, lstSlot[i].totalUserBet);
            // The server's stakes in the table's money type are the confirmed ones; nothing is pending.
            if (target.moneyType == 0)
            {
                lstCurrentBet[i] = lstSlot[i].totalUserBet;
                lstTempBet[i] = 0;
            }
            else
            {
                lstCurrentBetK[i] = lstSlot[i].totalUserBet;
                lstTempBetK[i] = 0;
            }
        }
    }

    /// <summary>
    /// betIndex selects the slot, 0 to 2. Pending stakes accumulate until SetData seeds the lists
    /// again.
    /// </summary>
    public void OnBtnBetClicked(int betIndex)
    {
        long currentBetSelected = dogRacingView.currentBetSelected;
        int moneyType = dogRacingView.moneyType;
        if (moneyType == 0)
        {
            lstTempBet[betIndex] += currentBetSelected;
            // Example: a confirmed stake of 5,000 and two clicks with a 1,000 chip give a pending
            // 2,000, so 7,000 is shown as both the total and the player's stake.
            long newValue = lstTempBet[betIndex] + lstCurrentBet[betIndex];
            lstDogCageBet[betIndex].SetMoney(newValue, newValue);
            lstSlot[betIndex].totalUserBet = newValue;
        }
        else
        {
            lstTempBetK[betIndex] += currentBetSelected;
            long newValue = lstTempBetK[betIndex] + lstCurrentBetK[betIndex];
            lstDogCageBet[betIndex].SetMoney(newValue, newValue);
            lstSlot[betIndex].totalUserBet = newValue;
        }
    }

    internal void ChangeMoneyType(int moneyType)
    {
        // Only confirmed stakes are redrawn here, and each loop covers exactly three slots.
        if (moneyType == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                lstDogCageBet[i].SetMoney(lstCurrentBet[i], lstCurrentBet[i]);
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                lstDogCageBet[i].SetMoney(lstCurrentBetK[i], lstCurrentBetK[i]);
            }
        }
    }
}
