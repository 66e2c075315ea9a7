/*
 * Runs the dog racing scene: betting in two rooms (one per money type), the race animation and the
 * results. Awake wires each request and push API to a handler and enters both rooms. Enter, bet
 * and cancel replies refresh roomInfo and the cages, and other players' bets only update the
 * totals shown. A start-racing push sets finishRank and starts the clip. Then ShowDogRuningAnim,
 * DogRun, one IEDogRun per dog, FinishRace and the pop-up run in that order. A later BET step push
 * hides the pop-up and puts the dogs back at startPos.
 */
using Assets.Scripts.XocDia.Controllers.Api.DRG;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.DRG;
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DogRacingView : SceneBase
{
    public const int KingRoomId = 1000;
    public const int QuinRoomId = 1100;

    public List<DogCageItemView> lstDogCage;
    public UIDogRacing UIDogRacing;
    public UIPopUp finishPopUp;
    public Animator animRacing;
    public AnimationClip animClipRacing;
    public List<Animator> lstDogRacingAnim;
    public GameObject objUIBet;
    public GameObject objUIRacing;
    public GameObject objBetSingle;
    public GameObject objBetCouple;
    public DogProfileView dogProfileView;
    public GameObject objHelp;
    public GameObject objTop;
    public GameObject objBtnPlayByMoney;
    public GameObject objBtnPlayByMoneyK;
    public GameObject objTotalMoney;
    public GameObject objTotalMoneyK;
    public GameObject objBtnBetNormal;
    public GameObject objBtnBetCouple;
    public Text txtTotalMoneyBet;
    public Text txtMoney;
    public Text txtMoneyK;

    /// <summary>
    /// Chip amount added per click on a slot; set to 100 on an enter reply when it is not positive.
    /// </summary>
    public long currentBetSelected;
    public int moneyType;

    /// <summary>
    /// Index into lstDog for the profile view; the prev/next buttons wrap it modulo 6.
    /// </summary>
    private int currentDogSelected;
    private List<Dog> lstDog;
    private string[] dogName = new string[] {
        "Phắc",
        "Phèo",
        "Phọt",
        "Phụt",
        "Phang",
        "Phập"
    };
    /// <summary>
    /// Realtime at which the racing clip started, used to work out how much of the clip is left
    /// when the dogs start.
    /// </summary>
    private float startRacingTime;
    /// <summary>
    /// Dogs whose run sequence has not finished yet; the last one to finish starts FinishRace.
    /// </summary>
    private int dogsRunning;
    /// <summary>
    /// Set once the dogs start running for the current race (ShowDogRuningAnim).
    /// </summary>
    private bool isDogRunning;
    /// <summary>
    /// Seconds from the start of the racing clip until the gates open, when the clip's event starts the dogs.
    /// </summary>
    private float racingStartTime = 2;
    /// <summary>
    /// Pending couple (forest) stakes by index in roomInfo.drForestSlots, not yet sent.
    /// </summary>
    private Dictionary<int, long> forestBets = new Dictionary<int, long>();
    /// <summary>
    /// Scales path positions to local X: a position of -0.5 becomes -256.
    /// </summary>
    private float XSize = 512;
    /// <summary>
    /// Local units per second for the moves in FinishRace: 1000 units take 1000/600 ≈ 1.67 s.
    /// </summary>
    private float finishSpeed = 600;
    /// <summary>
    /// Dog indexes in finishing order, winner first; each valid start-racing push replaces it.
    /// </summary>
    private List<int> finishRank = new List<int>
    {
        4,
        3,
        1,
        5,
        2,
        0,
    };
    /// <summary>
    /// Starting local x of each racing dog, indexed like lstDogRacingAnim; HideFinishPopUp restores
    /// it.
    /// </summary>
    private List<float> startPos = new List<float>();
    private SlotTableInfo roomInfo;

    private DRGEnterApi DRGEnterApi;
    private DRGBetApi DRGBetApi;
    private DRGCancelBetApi DRGCancelBetApi;
    private DRGStepPushApi DRGStepPushApi;
    private DRGBetPushApi DRGBetPushApi;
    private DRGStartRacingPushApi DRGStartRacingPushApi;
    private DRGResultPushApi DRGResultPushApi;

    private void Awake()
    {
        DRGEnterApi = new DRGEnterApi();
        DRGEnterApi.attachViewBase(this);
        DRGEnterApi.handler += HandleGameEnterResponse;

        DRGBetApi = new DRGBetApi();
        DRGBetApi.attachViewBase(this);
        DRGBetApi.handler = HandleBetSlotResponse;

        DRGCancelBetApi = new DRGCancelBetApi();
        DRGCancelBetApi.attachViewBase(this);
        // A cancel reply is handled like an enter reply, so the cages fall back to the server's
        // stakes.
        DRGCancelBetApi.handler = HandleGameEnterResponse;

        DRGStepPushApi = new DRGStepPushApi();
        DRGStepPushApi.attachViewBase(this);
        DRGStepPushApi.handler = HandleStepPush;

        DRGBetPushApi = new DRGBetPushApi();
        DRGBetPushApi.attachViewBase(this);
        DRGBetPushApi.handler = HandleBetPush;

        DRGStartRacingPushApi = new DRGStartRacingPushApi();
        DRGStartRacingPushApi.attachViewBase(this);
        DRGStartRacingPushApi.handler = HandleStartRacingPush;

        DRGResultPushApi = new DRGResultPushApi();
        DRGResultPushApi.attachViewBase(this);
        DRGResultPushApi.handler = HandleResultPushPush;

        // Both rooms are entered; HandleGameEnterResponse keeps only the reply for the current
        // money type.
        DRGEnterApi.sendRequest(KingRoomId);
        DRGEnterApi.sendRequest(QuinRoomId);
    }

    /// <summary>
    /// The room of the money type played: KingRoomId plays Ring, QuinRoomId Xu.
    /// </summary>
    private int CurrentRoomId
    {
        get
        {
            return moneyType == 0 ? KingRoomId : QuinRoomId;
        }
    }

    private void HandleGameEnterResponse(DRG0_Response response)
    {
        // The cages show the room of the money type played; the other room's reply is not shown.
        if (response.roomId != CurrentRoomId)
        {
            return;
        }
        roomInfo = response.info;
        // Pending couple stakes are dropped whenever the table is reloaded from the server.
        forestBets.Clear();
        lstDog = response.info.dogs;
        if (currentBetSelected <= 0)
        {
            currentBetSelected = 100;
        }

        // Each dog's index is set to its list position, so later code can refer back into lstDog.
        for (int i = 0; i < lstDog.Count; ++i)
        {
            lstDog[i].index = i;
        }

        // Cage i takes three consecutive slots, 3i to 3i+2 (cage 2 gets slots 6, 7 and 8). drSlots
        // needs three entries per cage, and lstDog needs at least as many dogs as there are cages.
        for (int i = 0; i < lstDogCage.Count; ++i)
        {
            lstDogCage[i].SetData(this, lstDog[i], new List<DRSlot>() { response.info.drSlots[i * 3], response.info.drSlots[i * 3 + 1] , response.info.drSlots[i * 3 + 2] });
        }

        for(int i = 0; i < lstDogRacingAnim.Count; ++i)
        {
            startPos.Add(lstDogRacingAnim[i].transform.localPosition.x);
        }

        SetUserMoney(response.info.user);
        UpdateTotalMoney();
    }

    /// <summary>
    /// The table after the player's own bet: its stakes are now the server's, and the money left.
    /// </summary>
    private void HandleBetSlotResponse(DRG1_Response response)
    {
        // The dogs from the last enter reply are kept; only the slots and the money are refreshed
        // here.
        roomInfo = response;
        forestBets.Clear();
        for (int i = 0; i < lstDogCage.Count; ++i)
        {
            lstDogCage[i].SetData(this, lstDog[i], new List<DRSlot>() { response.drSlots[i * 3], response.drSlots[i * 3 + 1], response.drSlots[i * 3 + 2] });
        }
        SetUserMoney(response.user);
        UpdateTotalMoney();
    }

    /// <summary>
    /// The race is over: the player's money after the pay, and the win if any.
    /// </summary>
    private void HandleResultPushPush(DRG6_Push response)
    {
        // The place slots won name the first three dogs (stt is the dog's number, from 1).
        string[] places = { "Về nhất", "Về nhì", "Về ba" };
        List<string> podium = new List<string>();
        foreach (SlotWin slot in response.slotWins)
        {
            // A slot goes on the podium only if it belongs to this room, its rank is 1 to 3 and
            // its dog number is in range. For example, rank 2 with stt 4 gives the second place
            // text plus lstDog[3]'s name.
            if (roomInfo != null && roomInfo.drSlots.Exists(s => s.id == slot.id) && slot.rank >= 1 && slot.rank <= places.Length && slot.stt >= 1 && slot.stt <= lstDog.Count)
            {
                podium.Add(places[slot.rank - 1] + ": " + lstDog[slot.stt - 1].dogName);
            }
        }
        // With no matching slot the notification text is empty.
        DialogManager.ShowNotification(string.Join(", ", podium.ToArray()));
        SetUserMoney(response.user);
        if (response.win > 0)
        {
            DialogManager.ShowReceiveMoney("+" + StringClass.FormatFormMoney(response.win) + (moneyType == 0 ? " Ring" : " Xu"));
        }
    }

    /// <summary>
    /// results is the finishing order (dog indexes, winner first): the race runs to it.
    /// </summary>
    private void HandleStartRacingPush(DRG5_Push response)
    {
        // A push whose order does not list exactly one entry per racing dog is ignored.
        if (response.results == null || response.results.Count != lstDogRacingAnim.Count)
        {
            return;
        }
        finishRank = response.results;
        // Cleared so that the dogs start from whichever comes first, the clip event or WaitDogRun.
        isDogRunning = false;
        StartRacing();
        StartCoroutine(WaitDogRun());
    }

    /// <summary>
    /// The racing clip's event starts the dogs when the gates open; if it has not come by then,
    /// they start here.
    /// </summary>
    IEnumerator WaitDogRun()
    {
        yield return new WaitForSeconds(racingStartTime);
        if (!isDogRunning)
        {
            ShowDogRuningAnim();
        }
    }

    /// <summary>
    /// Another player's bet: the slots' totals change, the player's own stakes stay as they are.
    /// </summary>
    private void HandleBetPush(DRG1_Response response)
    {
        for (int i = 0; i < lstDogCage.Count; ++i)
        {
            // Bet view j of cage i shows slot 3i+j; the bound on drSlots keeps a short list from
            // overrunning.
            for (int j = 0; j < lstDogCage[i].lstDogCageBet.Count && i * 3 + j < response.drSlots.Count; ++j)
            {
                lstDogCage[i].lstDogCageBet[j].txtTotalBet.text = StringClass.FormatFormMoney(response.drSlots[i * 3 + j].totalBet);
            }
        }
    }

    /// <summary>
    /// A new round (BET): the finish pop-up closes, the betting table comes back and the room's
    /// table is fetched afresh.
    /// </summary>
    private void HandleStepPush(DRStep response)
    {
        if (response.drState != "BET")
        {
            return;
        }
        // The racing UI still being up means the last race's view has not been reset yet.
        if (objUIRacing.activeSelf)
        {
            StartCoroutine(HideFinishPopUp());
        }
        DRGEnterApi.sendRequest(CurrentRoomId);
    }

    public void OnBtnBackToLobbyClicked()
    {
        LoadAssetBundle.LoadScene("scene_lobby", "Lobby");
    }

    public void OnBtnHelpClicked()
    {
        objHelp.SetActive(true);
    }

    public void OnBtnHistoryClicked()
    {
    }

    public void OnBtnTopHonorClicked()
    {
        objTop.SetActive(true);
    }

    public void OnBtnSoundClicked()
    {
    }

    public void OnBtnAcceptBetClicked()
    {
        List<DrSlotBet> currentBetData = GetBetData();
        List<DrSlotBet> forestBetData = GetForestBetData();
        DRGBetApi.sendRequest(CurrentRoomId, currentBetData, forestBetData);
    }

    public void OnBtnCancelBetClicked()
    {
        DRGCancelBetApi.sendRequest(CurrentRoomId);
    }

    public void OnBtnPlayByMoneyClicked()
    {
        objBtnPlayByMoney.SetActive(false);
        objBtnPlayByMoneyK.SetActive(true);
        objTotalMoney.SetActive(true);
        objTotalMoneyK.SetActive(false);

        // The buttons flip on every click, but the room is entered again only when the money type
        // actually changes.
        if (moneyType != 0)
        {
            moneyType = 0;
            ChangeMoneyType(moneyType);
            // CurrentRoomId already reflects the new money type, so this enters the newly chosen
            // room.
            DRGEnterApi.sendRequest(CurrentRoomId);
        }
    }
  
    public void OnBtnPlayByMoneyKClicked()
    {
        objBtnPlayByMoney.SetActive(true);
        objBtnPlayByMoneyK.SetActive(false);
        objTotalMoney.SetActive(false);
        objTotalMoneyK.SetActive(true);

        if(moneyType != 1)
        {
            moneyType = 1;
            ChangeMoneyType(moneyType);
            DRGEnterApi.sendRequest(CurrentRoomId);
        }
    }

    public void OnBtnBetNormalClicked()
    {
        objBetSingle.SetActive(true);
        objBetCouple.SetActive(false);
        dogProfileView.gameObject.SetActive(false);
        objHelp.SetActive(false);
        objTop.SetActive(false);
        objBtnBetNormal.SetActive(false);
        objBtnBetCouple.SetActive(true);
    }

    public void OnBtnBetCoupleClicked()
    {
        objBetSingle.SetActive(false);
        objBetCouple.SetActive(true);
        dogProfileView.gameObject.SetActive(false);
        objHelp.SetActive(false);
        objTop.SetActive(false);
        objBtnBetNormal.SetActive(true);
        objBtnBetCouple.SetActive(false);
    }

    public void OnBtnPrevDogClicked()
    {
        // Adding 5 modulo 6 steps back one and wraps: 0 becomes 5.
        currentDogSelected = (currentDogSelected + 5) % 6;
        dogProfileView.ShowDogInfo(lstDog[currentDogSelected]);
    }

    public void OnBtnNextDogClicked()
    {
        currentDogSelected = (currentDogSelected + 1) % 6;
        dogProfileView.ShowDogInfo(lstDog[currentDogSelected]);
    }

    public void OnBtnDogCageClicked(int dogIndex)
    {
        currentDogSelected = dogIndex;
        dogProfileView.ShowDogInfo(lstDog[currentDogSelected]);
    }

    /// <summary>
    /// Adds the selected chip to the couple (forest) slot at that index of the room's list: its two
    /// dogs must finish first and second in that order.
    /// </summary>
    public void OnBtnBetForestClicked(int forestIndex)
    {
        if (roomInfo == null || forestIndex < 0 || forestIndex >= roomInfo.drForestSlots.Count)
        {
            return;
        }
        long bet;
        // TryGetValue leaves bet at 0 for a new slot, so clicks accumulate: two clicks with a 100
        // chip store 200.
        forestBets.TryGetValue(forestIndex, out bet);
        forestBets[forestIndex] = bet + currentBetSelected;
        // The total shown is the server's confirmed stake plus all pending couple stakes.
        txtTotalMoneyBet.text = StringClass.FormatFormMoney(roomInfo.totalUserBet + PendingForestBet());
    }

    private long PendingForestBet()
    {
        long total = 0;
        foreach (long bet in forestBets.Values)
        {
            total += bet;
        }
        return total;
    }

    public void OnBtnSelectBetClicked(int betMoney)
    {
        currentBetSelected = betMoney;
    }

    public void OnBtnCloseFinishPopUpClicked()
    {
        StartCoroutine(HideFinishPopUp());
    }

    #region DOG RACING
    private void StartRacing()
    {
        objUIBet.SetActive(false);
        objUIRacing.SetActive(true);
        MasterAudio.PlaySound("DogRacingSound", 1, null, 0, "start_race");
        animRacing.Play("Racing");
        // Realtime is recorded so that ShowDogRuningAnim can measure how much of the clip has
        // already played.
        startRacingTime = Time.realtimeSinceStartup;
    }

    public void ShowDogRuningAnim()
    {
        isDogRunning = true;

        float clipTime = animClipRacing.length;
        // Example: with a 12 s clip started 2 s ago, the dogs and the time bar both get 10 s.
        float remainingTime = clipTime - (Time.realtimeSinceStartup - startRacingTime);
        UIDogRacing.StartDogRacingTime(remainingTime);
        StartCoroutine(DogRun(remainingTime));
    }

    IEnumerator DogRun(float racingTime)
    {
        yield return new WaitForFixedUpdate();
        foreach (Animator item in lstDogRacingAnim)
        {
            item.Play("run");
        }
        yield return new WaitForFixedUpdate();
        // Fresh random tracks are drawn for each race, shaped to finishRank.
        RacingPath[] racingData = DogRacingLogic.CanculateDogRacingPosition(finishRank);
        // Set before any run sequence starts, so the shared countdown in IEDogRun starts from the
        // full number of dogs.
        dogsRunning = racingData.Length;
        for (int i = 0; i < racingData.Length; ++i)
        {
            // racingData[i] is the path for dog index i, so it drives lstDogRacingAnim[i].
            StartCoroutine(IEDogRun(lstDogRacingAnim[i].transform, racingData[i], racingTime));
        }
    }

    IEnumerator IEDogRun(Transform target, RacingPath path, float racingTime)
    {
        yield return new WaitForFixedUpdate();
        Sequence runSequence = DOTween.Sequence();

        for (int i = 0; i < path.dogsPosition.Count; ++i)
        {
            float time = 0;
            if(i == 0)
            {
                // timeLine values are cumulative fractions, so each move lasts the gap to the
                // previous keyframe. With a 10 s race, keyframes at 0.12 and 0.3 give moves of 1.2
                // s and 1.8 s. The last keyframe at 1 makes the total exactly 10 s.
                time = path.dogsPosition[i].timeLine * racingTime;
            }
            else
            {
                time = (path.dogsPosition[i].timeLine - path.dogsPosition[i-1].timeLine) * racingTime;
            }
            
            // The winner's final position is 0, so it ends at local x 0; the other dogs end at
            // negative x.
            runSequence.Append(target.DOLocalMoveX(path.dogsPosition[i].position * XSize, time).SetEase(Ease.InOutQuad));
        }

        runSequence.AppendCallback(() =>
        {
            // Each dog's sequence counts down the shared counter, and only the last one to end
            // starts FinishRace.
            if (--dogsRunning == 0)
                StartCoroutine(FinishRace());
        });
        runSequence.Play();
    }

    IEnumerator FinishRace()
    {
        float takePhotoTime = 0.4f;
        float takePhotoWaitingTime = 0.6f;

        foreach (Animator item in lstDogRacingAnim)
        {
            // The animators are disabled to freeze the dogs' poses during the photo flash.
            item.enabled = false;
            item.DOKill();
        }

        UIDogRacing.TakePhotoEffect(takePhotoTime);
        yield return new WaitForSeconds(takePhotoWaitingTime);

        foreach (Animator item in lstDogRacingAnim)
        {
            item.enabled = true;
        }

        // Two more photos follow, for second and third place. Every dog moves right by the
        // distance of that place's dog from x 0, which brings that dog to where the winner
        // finished. Example: a second-place dog at -153.6 gives a 0.256 s move at speed 600.
        for (int i = 1; i < 3; ++i)
        {
            float distance = Mathf.Abs(lstDogRacingAnim[finishRank[i]].transform.localPosition.x);
            float time = distance / finishSpeed;

            foreach (Animator item in lstDogRacingAnim)
            {
                item.transform.DOLocalMoveX(item.transform.localPosition.x + distance, time).SetEase(Ease.Linear);
            }

            yield return new WaitForSeconds(time);

            foreach (Animator item in lstDogRacingAnim)
            {
                item.enabled = false;
                item.DOKill();
            }

            UIDogRacing.TakePhotoEffect(takePhotoTime);
            yield return new WaitForSeconds(takePhotoWaitingTime);

            foreach (Animator item in lstDogRacingAnim)
            {
                item.enabled = true;
            }
        }

        // All dogs then run 1000 units further on, taking 1000/600 ≈ 1.67 s, before the pop-up
        // shows.
        foreach (Animator item in lstDogRacingAnim)
        {
            item.transform.DOLocalMoveX(item.transform.localPosition.x + 1000, 1000/ finishSpeed).SetEase(Ease.Linear);
        }

        yield return new WaitForSeconds(1000 / finishSpeed);
        finishPopUp.ShowDialog();
        animRacing.Play("Default");
    }

    IEnumerator HideFinishPopUp()
    {
        finishPopUp.HideDialog();
        // Waits 0.3 s for the pop-up to close before resetting the track.
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < lstDogRacingAnim.Count; ++i)
        {
            // Each dog is hidden and moved back to its recorded start x, keeping its y.
            lstDogRacingAnim[i].gameObject.SetActive(false);
            lstDogRacingAnim[i].transform.localPosition = new Vector2(startPos[i], lstDogRacingAnim[i].transform.localPosition.y);
        }

        objUIBet.SetActive(true);
        objUIRacing.SetActive(false);
    }
    #endregion
    #region UPDATE UI
    private void ChangeMoneyType(int moneyType)
    {
        foreach (DogCageItemView item in lstDogCage)
        {
            item.ChangeMoneyType(moneyType);
        }
    }

    private void UpdateTotalMoney()
    {
        // Shows 0 until a room's table has arrived.
        long totalMoneyBet = roomInfo != null ? roomInfo.totalUserBet : 0;
        txtTotalMoneyBet.text = StringClass.FormatFormMoney(totalMoneyBet);
    }

    private void SetUserMoney(User user)
    {
        // A null user keeps the stored money and only redraws it.
        if (user != null)
        {
            ClientConfigs.User.money = user.money;
            ClientConfigs.User.money_k = user.money_k;
        }
        UpdateMoney();
    }

    private void UpdateMoney()
    {
        txtMoney.text = StringClass.FormatFormMoney(ClientConfigs.User.money);
        txtMoneyK.text = StringClass.FormatFormMoney(ClientConfigs.User.money_k);
    }
    #endregion

    #region GET SEND BET DATA
    private List<DrSlotBet> GetBetData()
    {
        List<DrSlotBet> betData = new List<DrSlotBet>();
        for(int i = 0; i < lstDogCage.Count; ++i)
        {
            for(int j = 0; j < lstDogCage[i].lstSlot.Count; ++j)
            {
                // Slots beyond the server's list are skipped.
                if(roomInfo.drSlots.Count > i * 3 + j)
                {
                    // Only the increase is sent: a local stake of 500 against a server stake of
                    // 300 sends 200. Slots with no increase are left out.
                    long bet = lstDogCage[i].lstSlot[j].totalUserBet - roomInfo.drSlots[i * 3 + j].totalUserBet;
                    if (bet > 0)
                        betData.Add(new DrSlotBet()
                        {
                            slotId = lstDogCage[i].lstSlot[j].id,
                            bet = bet
                        });
                }
            }
        }
        return betData;
    }

    private List<DrSlotBet> GetForestBetData()
    {
        List<DrSlotBet> betData = new List<DrSlotBet>();
        foreach (KeyValuePair<int, long> bet in forestBets)
        {
            // Keys are indexes into drForestSlots, range-checked when the stake was added; each
            // pending amount is sent whole.
            betData.Add(new DrSlotBet()
            {
                slotId = roomInfo.drForestSlots[bet.Key].id,
                bet = bet.Value
            });
        }
        return betData;
    }
    #endregion
}
