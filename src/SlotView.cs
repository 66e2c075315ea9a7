/*
 * Runs one betting slot, keeping the chips now on it in lstChip and moving them with DOTween
 * between seats, the slot and the master. Chips arrive through Init, which lays out a list of
 * bets, or through MoveChipToSlot for a single bet. At round end MoveChipToMaster sends them to
 * the master, or MasterPayChip adds a copy of every chip before PlayerWinChip flies each chip to
 * its stored seat. PlayerClearBet withdraws one user's chips, and ClearChip resets the chips,
 * labels and highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Scripts.XocDia.Controllers.Entity;

public class SlotView : MonoBehaviour
{
    public SlotEnum slotIndex;
    public Text txtTotalMoney;
    public Text txtUserMoney;
    public Transform PosForBuySlot;
    public GameObject objHighlight;

    /// <summary>
    /// Chips land at a random local offset inside an 80 by 80 box around the slot's centre.
    /// </summary>
    private const int betContainerWith = 80, betContainerHeight = 80;

    private long totalMoney = 0;

    /// <summary>
    /// Every chip currently spawned on this slot; each ChipView records its owner's user id and the
    /// seat Transform it flies back to.
    /// </summary>
    private List<ChipView> lstChip = new List<ChipView>();


    internal void Init(List<Bet> lstBet, bool isTween = true)
    {
        // Sums into a local total; the totalMoney field is left as it is.
        long totalMoney = 0;
        long UserInSlotMoney = 0;
        for (int i = 0; i < lstBet.Count; i++)
        {
            Bet bet = lstBet[i];

            totalMoney += bet.bet;
            // Keeps the last matching bet of the local user rather than adding them up.
            if (bet.userId == ClientConfigs.User.userId)
            {
                UserInSlotMoney = bet.bet;
            }

            SeatView SeatView = XocDiaMainView.Instance.GetSeatFromUserId(bet.userId);
            // Bets by users who have no seat view count toward the total but spawn no chips.
            if (SeatView != null)
            {
                MoveChipToSlot(bet.bet, SeatView.gameObject.GetComponent<Transform>(), bet.userId, isTween);
            }
        }

        txtTotalMoney.text = StringClass.FormatFormMoney(totalMoney);
        txtUserMoney.text = StringClass.FormatFormMoney(UserInSlotMoney);
    }

    public void OnSlotClicked()
    {
        // Only non-master users can bet, and only during the Bet step. The request carries the
        // bottom view's selected chip value and the slot index as an int.
        if (ClientConfigs.Stage != UserStage.MASTER && XocDiaMainView.Instance.CurrentStep == Steps.Bet)
        {
            long chipIndex = XocDiaBottomView.Instance.GetCurrentBet();
            XocDiaGameManager.Instance.Bet(chipIndex, (int)slotIndex);
        }
        else
        {
            LogManager.LogError("ClientConfigs.Stage: " + ClientConfigs.Stage + ", XocDiaMainView.Instance.CurrentStep: " + XocDiaMainView.Instance.CurrentStep);
        }
    }

    void Awake()
    {
        txtTotalMoney.text = "0";
        txtUserMoney.text = "0";
        objHighlight.SetActive(false);
    }

    internal void MoveChipToSlot(long bet, Transform fromSeat, string userId, bool isTween = true)
    {
        // The bottom view breaks the bet into chip prefab names, and one chip is spawned per name.
        List<string> lstChipName = XocDiaBottomView.Instance.GetChipFromBetMoney(bet);

        for (int i = 0; i < lstChipName.Count; i++)
        {
            string chipName = lstChipName[i];
            Transform chip = PoolManager.Pools["XocDiaChip"].Spawn(chipName, transform);
            ChipView chipView = chip.GetComponent<ChipView>();
            chipView.Init(chipName, fromSeat, userId);
            lstChip.Add(chipView);
            // Each chip starts at the seat's world position and moves to a local offset of
            // Random.Range(0, 80) - 40, that is -40 to 39 on each axis. It is either tweened there
            // or placed there at once.
            chipView.transform.localScale = Vector3.one;
            chipView.transform.position = fromSeat.transform.position;
            int rix = Random.Range(0, betContainerWith) - (betContainerWith / 2);
            int riy = Random.Range(0, betContainerHeight) - (betContainerHeight / 2);

            if (isTween)
            {
                chipView.transform.DOLocalMove(new Vector3(rix, riy, 0f), EffectConfigs.ChipFlyTime);
            }
            else
            {
                chipView.transform.localPosition = new Vector3(rix, riy, 0f);
            }
        }

        // One sound plays per call, however many chips were spawned.
        AudioManager.PlaySound(SoundGroup.Sound, SoundType.ChipFly);
    }

    internal void ClearChip()
    {
        for (int i = 0; i < lstChip.Count; i++)
        {
            // Pending tweens are killed before despawning so none keeps moving a pooled chip after
            // it is reused.
            DOTween.Kill(lstChip[i].transform);
            PoolManager.Pools["XocDiaChip"].Despawn(lstChip[i].transform);
        }
        lstChip.Clear();
        txtTotalMoney.text = "0";
        txtUserMoney.text = "0";
        objHighlight.SetActive(false);
        totalMoney = 0;
    }

    internal void UpdateTotalMoneyBet(Assets.Scripts.XocDia.Controllers.Entity.Player player, Bet bet)
    {
        // The total is replaced by the server's bet.totalBet rather than added to.
        totalMoney = bet.totalBet;
        txtTotalMoney.text = StringClass.FormatFormMoney(bet.totalBet);
        if (player.userId == ClientConfigs.User.userId)
        {
            txtUserMoney.text = StringClass.FormatFormMoney(bet.totalUserInSlotBet);
            // The highlight is switched on here and turned off only by ClearChip or
            // PlayerClearBet.
            if (bet.totalUserInSlotBet > 0)
            {
                objHighlight.SetActive(true);
            }
        }
    }

    internal void MoveChipToMaster(Vector3 masterPos)
    {
        for (int i = 0; i < lstChip.Count; i++)
        {
            var chip = lstChip[i];
            // The list is cleared at once, and each chip is despawned when its own tween
            // completes. Because chip is declared inside the loop, each callback keeps its own
            // chip.
            chip.transform.DOMove(masterPos, EffectConfigs.ChipFlyTime).OnComplete(() =>
            {
                PoolManager.Pools["XocDiaChip"].Despawn(chip.transform);
            });
        }
        lstChip.Clear();
    }

    internal void MasterPayChip(Vector3 masterPos, string userId)
    {
        if (lstChip.Count > 0)
        {
            // m holds the count before the loop, so only the original chips are copied even though
            // new ones are appended. Three chips become six, and each copy uses the original's
            // name and seat but the given userId.
            for (int m = lstChip.Count, i = 0; i < m; i++)
            {
                Transform goTrans = PoolManager.Pools["XocDiaChip"].Spawn(lstChip[i].ChipName, transform);
                ChipView chipView = goTrans.GetComponent<ChipView>();
                chipView.Init(lstChip[i].ChipName, lstChip[i].Seat, userId);
                lstChip.Add(chipView);
                chipView.gameObject.SetActive(true);
                chipView.transform.localScale = Vector3.one;
                // Copies start at the master position and fly to a random spot on the slot.
                chipView.transform.position = masterPos;
                int rix = Random.Range(0, betContainerWith) - (betContainerWith / 2);
                int riy = Random.Range(0, betContainerHeight) - (betContainerHeight / 2);
                chipView.transform.DOLocalMove(new Vector3(rix, riy, 0f), EffectConfigs.ChipFlyTime);
            }
        }
    }

    internal void PlayerWinChip()
    {
        for (int i = 0; i < lstChip.Count; i++)
        {
            var chip = lstChip[i];
            // Each chip flies back to the seat stored on it, which ChangeChipToBuyer may have
            // replaced.
            chip.transform.DOMove(chip.Seat.transform.position, EffectConfigs.ChipFlyTime).OnComplete(() =>
            {
                PoolManager.Pools["XocDiaChip"].Despawn(chip.transform);
            });
        }
        lstChip.Clear();
    }

    internal long PlayerClearBet(string playerId, long bet, long totalBet)
    {
        LogManager.LogError("PlayerClearBet: cash " + bet + ", userId: " + playerId + ", totalBet: " + totalBet);

        for (int i = 0; i < lstChip.Count; i++)
        {
            var chip = lstChip[i];
            // Removing a chip shifts later entries down, so i steps back to recheck the same
            // index. With owners [A, B, A] and A cleared, both A chips go and B stays.
            if (chip.userId != null && chip.userId == playerId)
            {
                chip.transform.DOMove(chip.Seat.transform.position, EffectConfigs.ChipFlyTime).OnComplete(() =>
                   {
                       PoolManager.Pools["XocDiaChip"].Despawn(chip.transform);
                   });
                lstChip.Remove(chip);
                i--;
            }
        }

        // The player's seat redraws money from its stored Player, not from the bet amount.
        var s = XocDiaMainView.Instance.GetSeatFromUserId(playerId);
        if (s != null)
        {
            s.UpdateMoney();
        }

        // The server's new slot total replaces the current one and is returned to the caller.
        totalMoney = totalBet;

        txtTotalMoney.text = (totalMoney != 0) ? StringClass.FormatFormMoney(totalMoney) : "0";
        // Only the local user's own label and highlight are reset.
        if (playerId == ClientConfigs.User.userId)
        {
            txtUserMoney.text = "0";
            objHighlight.SetActive(false);
        }

        return totalMoney;
    }

    internal void ChangeChipToBuyer(SeatView seat)
    {
        for (int i = 0; i < lstChip.Count; i++)
        {
            // Every chip is reassigned to the buyer's seat, so later PlayerWinChip or
            // PlayerClearBet moves go there.
            lstChip[i].Seat = seat.gameObject.GetComponent<Transform>();
        }
    }
}
