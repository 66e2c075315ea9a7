/*
 * Drives a mini-game entry button that shows the live round's countdown and last result from a
 * room joined at startup. Awake wires the enter response and two push handlers and applies
 * maintenance flags to the downloaders. Start then sends the enter request, and ShowBtnMiniGame
 * repeats it until a response has set isRoomEnter. Enter responses and step pushes feed ShowTime,
 * which seeds three shared countdown fields that UpdateTimeCoroutine reads. Pay pushes, and an
 * enter response in the PAY state, switch between objTai and objXiu.
 */
using Assets.Scripts.XocDia.Controllers.Api.TXM;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.TXM;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class MiniGameLauncher : ViewBase
{
    public static MiniGameLauncher Instance;
    public GameObject btnMiniGame;
    public GameObject objShowResult;
    public GameObject objTai, objXiu;
    public GameObject objTimer1;
    public Text txtTimer1;
    public GameObject objTimer2;
    public Text txtTimer2;

    [SerializeField]
    public List<GameDownloader> GameDownloaders;

    private TXMEnterApi txmEnterAPI;
    private TXMStepPushApi txmStepPushApi;
    private TXMPayPushApi txmPayPushApi;
    private bool isRoomEnter;
    private float currentCountDownTime;
    private float startCountDownTime;
    private float totalCountDownTime;
    private Coroutine currentCoroutine;
    /// <summary>
    /// Handlers are attached here, before Start sends the first enter request, so its response
    /// already has a handler. Maintenance flags from ServerConfigs are applied after the
    /// availability check.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        this.txmEnterAPI = new TXMEnterApi();
        this.txmEnterAPI.attachViewBase(this);
        this.txmEnterAPI.handler = new ResponseDelegate.OnResponse<TXM0_Response>(TXMEnterResponse);
        this.txmStepPushApi = new TXMStepPushApi();
        this.txmStepPushApi.attachViewBase(this);
        this.txmStepPushApi.handler = new ResponseDelegate.OnResponse<TXM2_Push>(TXMStepPush);
        this.txmPayPushApi = new TXMPayPushApi();
        this.txmPayPushApi.attachViewBase(this);
        this.txmPayPushApi.handler = new ResponseDelegate.OnResponse<TXM5_Push>(TXMPayPush);

        this.CheckGameAvailable();
        foreach (var item in ServerConfigs.ListGameMaintenance)
        {
            this.SetGameMaintenance(item, true);
        }
    }

    private void Start()
    {
        SendRequestEnterRoom();
    }

    public void CheckGameAvailable()
    {
        for (int i = 0; i < GameDownloaders.Count; i++)
        {
            GameDownloaders[i].CheckAvailable();
        }
    }

    public void SendRequestEnterRoom()
    {
        // With no logged-in user nothing is sent and isRoomEnter stays false, so the next
        // ShowBtnMiniGame call tries again.
        if (ClientConfigs.User == null) return;
        this.txmEnterAPI.sendRequest(new object[] { 696969 });
    }

    public void ShowBtnMiniGame(bool isShow)
    {
        btnMiniGame.SetActive(isShow);
        // isRoomEnter is set only in TXMEnterResponse, whatever state that response carries, so
        // every show repeats the request until one enter response has arrived.
        if (!isRoomEnter)
        {
            SendRequestEnterRoom();
        }
    }

    private void TXMEnterResponse(TXM0_Response response)
    {
        this.isRoomEnter = true;

        switch (response.step.state)
        {
            case "IDLENEWROUND":
                ShowTime(response.step.currentTime, response.step.time);
                break;

            case "BET":
                this.objShowResult.SetActive(false);
                ShowTime(response.step.currentTime, response.step.time);
                break;

            case "PAY":
                // The result is drawn only when exactly three values arrive; a null or other-sized
                // list leaves the result object as it was.
                if (response.result != null && response.result.Count == 3)
                {
                    int sum = response.result.Sum();
                    // Three dice sum to 3..18, so 11..18 shows objTai and 3..10 shows objXiu.
                    if (sum >= 11)
                    {
                        objTai.SetActive(true);
                        objXiu.SetActive(false);
                    }
                    else
                    {
                        objTai.SetActive(false);
                        objXiu.SetActive(true);
                    }
                    this.objShowResult.SetActive(true);
                }
                break;
        }
    }

    private void TXMStepPush(TXM2_Push response)
    {
        // Step pushes have no PAY case, since results come through TXMPayPush; states other than
        // the three listed are ignored.
        switch (response.step.state)
        {
            case "IDLENEWROUND":
                ShowTime(response.step.currentTime, response.step.time);
                break;

            case "BET":
                this.objShowResult.SetActive(false);
                ShowTime(response.step.currentTime, response.step.time);
                break;

            case "CAN":
                objTimer1.SetActive(false);
                objTimer2.SetActive(false);
                break;
        }
    }

    private void TXMPayPush(TXM5_Push response)
    {
        this.StartCoroutine(ShowResult(response));
    }

    /// <summary>
    /// Waits five seconds before revealing the pay result; bigOrSmall 0 shows objTai and any other
    /// value shows objXiu.
    /// </summary>
    IEnumerator ShowResult(TXM5_Push response)
    {
        yield return new WaitForSeconds(5);
        if (response.bigOrSmall == 0)
        {
            objTai.SetActive(true);
            objXiu.SetActive(false);
        }
        else
        {
            objTai.SetActive(false);
            objXiu.SetActive(true);
        }
        this.objShowResult.SetActive(true);
    }

    private void ShowTime(long currentTime, long totalTime)
    {
        // Times arrive in milliseconds and are divided as longs, so fractions are dropped before
        // the float assignment. Example: time 30000 and currentTime 12500 give 17 remaining, a
        // total of 30 and a start point 12 seconds before now.
        this.currentCountDownTime = (totalTime - currentTime) / 1000;
        this.totalCountDownTime = totalTime / 1000;
        this.startCountDownTime = Time.realtimeSinceStartup - (currentTime / 1000);
        currentCoroutine = Singleton<IEnumeratorHelper>.Instance.StartCoroutine(UpdateTimeCoroutine());
    }

    IEnumerator UpdateTimeCoroutine()
    {
        objTimer1.SetActive(true);
        objTimer2.SetActive(true);
        // The loop ends once remaining time reaches zero; the timers stay visible showing "00",
        // and only the CAN step hides them again.
        while (this.currentCountDownTime > 0)
        {
            // Remaining time is recomputed from the real-time clock on each pass rather than
            // decremented. With a start 12 seconds ago and a total of 30 it reads 18, then keeps
            // falling.
            this.currentCountDownTime = this.startCountDownTime + this.totalCountDownTime - Time.realtimeSinceStartup;
            this.UpdateTimeCountdown();
            yield return new WaitForSeconds(0.05f);
        }


    }

    private void UpdateTimeCountdown()
    {
        if (this.currentCountDownTime > 0)
        {
            // The cast truncates, so 9.97 seconds displays as 09; the "00" format pads single
            // digits.
            int time = (int)this.currentCountDownTime;
            this.txtTimer1.text = time.ToString("00");
            this.txtTimer2.text = time.ToString("00");
        }
        else
        {
            this.txtTimer1.text = "00";
            this.txtTimer2.text = "00";
        }
        
    }

    /// <summary>
    /// Every downloader whose GameId matches gets the flag, so duplicates all change and an
    /// unmatched game changes nothing.
    /// </summary>
    public void SetGameMaintenance(GameEnum game, bool isMaintenance)
    {
        for (int i = 0; i < GameDownloaders.Count; i++)
        {
            if (GameDownloaders[i].GameId == game)
            {
                GameDownloaders[i].IsMaintenance = isMaintenance;
            }
        }
            
    }
}
