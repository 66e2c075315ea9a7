/*
 * Drives the mini Tai/Xiu panel for the room held in currentRoomId, where 696969 selects the Kim
 * room data and any other value the KimKhoa data. The main view pushes step changes, timers and
 * entity updates in. The player picks a side with ShowBetPanel, adds chips with BtnUserBetClicked
 * or BtnUserBetAllClicked, and SendUserBet forwards the amount to MiniTaiXiuMainView. Results go
 * from ShowResultAnimation, which plays the dice clip and stores the entity, to
 * OnDiceAnimationDone. That method either shows the result at once or leaves a draggable bowl that
 * ForceOpenBowl opens after seven seconds. Coin items and history rows come from named pools and
 * are tracked in lists so they can be despawned later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using XocDia.Models.TaiXiu.Classes;
using Assets.Scripts.XocDia.Network.TXM;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using Spine.Unity;

public class TaiXiuMiniView : ViewBase
{
	public MiniTaiXiuMainView MiniTaiXiuMainView;

	/// <summary>
	/// Set in AwakeView, so the last view to wake becomes the static instance.
	/// </summary>
	public static TaiXiuMiniView Instance;

	public Animator diceAnimator;

	public DiceAnimTrigger diceAnimTrigger;

	public GameObject betPanel;

	//button panel
	public GameObject betBigSelected;

	public GameObject btnBetBig;

	public GameObject betSmallSelected;

	public GameObject btnBetSmall;

	//history detail panel
	public MiniTaiXiuHistoryDetail miniHistoryDetail;

	//label
	public Text txtNumberBetBig;

	public Text txtNumberBetSmall;

	public Text txtCountDownTime;

	public GameObject objCountDownTimeSmall;

	public Text txtCountDownTimeSmall;

	public GameObject objResult;

	public Text txtTXResult;

	public Text txtTotalBetBig;

	public Text txtTotalBetSmall;

	public Text txtTotalUserBetBig;

	public Text txtTotalUserBetSmall;

	public Text txtCurrentBetBig;

	public Text txtCurrentBetSmall;

	public UIWindowBase batDrag;

	public Transform objDia;

	/// <summary>
	/// Three dice images; SetResultImage writes only indexes 0 to 2.
	/// </summary>
	public List<Image> lstResultImage;

	public Transform diceRenderTexture;

	/// <summary>
	/// House result image from 1 -> 6
	/// </summary>
	public List<Sprite> lstResultSprite;

	/// <summary>
	/// 696969 selects the Kim room, history, balance and detail flag; any other value selects the
	/// KimKhoa counterparts.
	/// </summary>
	public int currentRoomId = 696969;

	#region history

	public List<Transform> lstHistory;

	/// <summary>
	/// InitHistory trims its input to this many rounds.
	/// </summary>
	private int TotalHistoryToShow = 16;

	public Transform historyParent;

	#endregion

	#region anim

	public GameObject objTaiWin;

	public GameObject objXiuWin;

	public Transform objSpawnBet;

	public Text txtStepText;

	public CanvasGroup groupStepText;

	/// <summary>
	/// 0 means no side, 1 the big side, 2 the small side; the chip buttons act only on 1 or 2.
	/// </summary>
	private int betSelected;

	private long currentBetBig = 0;

	private long currentBetSmall = 0;

	public PopUpReceiveMoney scrollDialog;

	List<Transform> lstBetItems = new List<Transform>();

	/// <summary>
	/// Set true in StartBetAnim and false in ShowResultTaiXiu, each time only for the room being
	/// shown.
	/// </summary>
	private bool canBetKim;

	private bool canBetKimKhoa;

	#endregion

	/// <summary>
	/// Defers StartBetAnim when StartBet arrives while the object is inactive; OnEnable runs it
	/// once and clears it, and ShowResultAnimation clears it too.
	/// </summary>
	private bool isShowBetAnimWhenEnable;

	/// <summary>
	/// Flipped by OnBtnNanClicked and read only in OnDiceAnimationDone.
	/// </summary>
	public bool isAutoOpenBowl = true;

	public Color textRed;

	public Text txtRoundId;

	protected override void AwakeView()
	{
		base.AwakeView();
		Instance = this;
		// ShowResultAnimation relies on this callback to continue the result flow once the dice
		// clip ends.
		diceAnimTrigger.SetupCallback(OnDiceAnimationDone);
	}

	internal void UpdateRoomId(int roomId)
	{
		this.currentRoomId = roomId;
	}

	/// <summary>
	/// Clears the pending amounts before UpdateUI so no stale bet carries into the refreshed view,
	/// then hides the result and highlight objects.
	/// </summary>
	internal void ResetUI(TXMEntity txmEntity)
	{
		currentBetBig = 0;
		currentBetSmall = 0;
		UpdateUI(txmEntity);
		objResult.SetActive(false);
		RemoveAllScaleAnim();
	}

	public void ShowResultMoney(string text, int responseRoomId)
	{
		// The suffix follows the response's room, not currentRoomId: "100" for room 696969 becomes
		// "100 Ring", for any other room "100 Xu".
		if (responseRoomId == 696969)
		{
			text = text + " Ring";
		}
		else
		{
			text = text + " Xu";
		}
		ShowReceiveMoney(text);
	}

	TXMEntity txmentity;

	#region history detail panel

	/// <summary>
	/// Returns the entry page positions away from the round with roundId, e.g. a match at index 4
	/// with page -1 returns index 3; null when the history is missing or empty, the id is not
	/// found, or the target index is out of range.
	/// </summary>
	internal RoundHistory GetNextHistory(string roundId, int page)
	{
		// The rounds of the room being shown: the detail of a Xu round walks the Xu history.
		var history = MiniTaiXiuMainView != null && MiniTaiXiuMainView.txmEntity != null ? (currentRoomId == 696969 ? MiniTaiXiuMainView.txmEntity.HistoryKim : MiniTaiXiuMainView.txmEntity.HistoryKimKhoa) : null;
		if (history != null && history.Count > 0)
		{
			for (int i = 0; i < history.Count; i++)
			{
				if (history[i].roundId == roundId)
				{
					int t = i + page;
					if (t >= 0 && t < history.Count)
					{
						return history[t];
					}
				}
			}
			return null;
		}
		else
		{
			return null;
		}
	}

	#endregion

	#region Ui Action

	/// <summary>
	/// Show the bet panel
	/// </summary>
	public void ShowBetPanel(bool isBig)
	{
		// Opens only in the Bet step; picking a side zeroes both amounts, shows the chosen side's
		// amount and puts the placeholder label on the other side.
		if (MiniTaiXiuMainView.CurrentStep == Steps.Bet)
		{                                                    //Neu la phien cuoc
			if (isBig) // neu la cua Tai
			{
				betSelected = 1;            //Dat cua TAI                                       
				betBigSelected.SetActive(true);                 // Hien len UI cua TAI
				btnBetBig.SetActive(true);

				betSmallSelected.SetActive(false);                 // Tat UI cua XIU khi dat cua Tai
				btnBetSmall.SetActive(false);
				currentBetBig = 0;                             //gia tri cua cuoc TAI
				txtCurrentBetBig.text = StringClass.FormatFormMoney(currentBetBig);      // Cap nhat len label TAI
				currentBetSmall = 0;                           //gia tri cua cuoc XIU
				txtCurrentBetSmall.text = "Đặt cược";
			}
			else
			{
				betSelected = 2;

				betSmallSelected.SetActive(true);
				btnBetSmall.SetActive(true);

				btnBetBig.SetActive(false);
				betBigSelected.SetActive(false);
				currentBetBig = 0;
				txtCurrentBetBig.text = "Đặt cược";
				currentBetSmall = 0;
				txtCurrentBetSmall.text = StringClass.FormatFormMoney(currentBetSmall);
			}
			betPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Unlike HideBetPannel, this resets labels and betSelected but leaves betPanel active and the
	/// amounts unchanged.
	/// </summary>
	public void HideBetPanel()
	{
		txtCurrentBetBig.text = "Đặt cược";
		txtCurrentBetSmall.text = "Đặt cược";
		if (betBigSelected.gameObject.activeSelf)
		{
			betBigSelected.SetActive(false);
			btnBetBig.SetActive(false);
		}
		if (betSmallSelected.gameObject.activeSelf)
		{
			betSmallSelected.SetActive(false);
			btnBetSmall.SetActive(false);
		}
		betSelected = 0;
	}

	/// <summary>
	/// Package 10 100 1000 10000
	/// </summary>
	/// <param name="bet"></param>
	public void BtnUserBetClicked(int bet)
	{
		//kiem tra neu la huyen cuoc
		if (MiniTaiXiuMainView.CurrentStep == Steps.Bet)
		{
			// Chips add to the selected side only, e.g. 100 then 1000 gives 1100; with no side
			// selected a click does nothing.
			if (betSelected == 1)    //neu la phan cua tai
			{
				currentBetBig += bet;
				txtCurrentBetBig.text = StringClass.FormatFormMoney(currentBetBig);
			}
			else if (betSelected == 2) //neu la phan cua xiu
			{
				currentBetSmall += bet;
				txtCurrentBetSmall.text = StringClass.FormatFormMoney(currentBetSmall);
			}
		}
	}

	/// <summary>
	/// Called when user bet all.
	/// </summary>
	public void BtnUserBetAllClicked()
	{
		if (MiniTaiXiuMainView.CurrentStep == Steps.Bet)
		{
			// Bet all takes the whole balance of the shown room's currency: money for room 696969,
			// money_k otherwise.
			var kAvailableCoin = currentRoomId == 696969 ? ClientConfigs.User.money : ClientConfigs.User.money_k;
			if (betSelected == 1)
			{
				currentBetBig = kAvailableCoin;
				txtCurrentBetBig.text = StringClass.FormatFormMoney(currentBetBig);
			}
			else if (betSelected == 2)
			{
				currentBetSmall = kAvailableCoin;
				txtCurrentBetSmall.text = StringClass.FormatFormMoney(currentBetSmall);
			}
		}

	}

	/// <summary>
	/// Called when user cancel bet.
	/// </summary>
	public void BtnUserCancelBetClicked()
	{
		// With nothing pending, a cancel closes the panel; otherwise it only zeroes the selected
		// side's amount during the Bet step.
		if (currentBetBig == 0 && currentBetSmall == 0)
		{
			HideBetPannel();
		}
		if (MiniTaiXiuMainView.CurrentStep == Steps.Bet)
		{
			if (betSelected == 1)
			{
				currentBetBig = 0;
				txtCurrentBetBig.text = "Đặt cược";
			}
			else if (betSelected == 2)
			{
				currentBetSmall = 0;
				txtCurrentBetSmall.text = "Đặt cược";
			}
		}
	}

	/// <summary>
	/// Called when user clicked confirm bet.
	/// </summary>
	public void SendUserBet()
	{
		// Slot 0 carries the big side and slot 1 the small side. Amounts from 1 to 4 are not sent,
		// yet the selection is still cleared and the panel closed below; an amount of 0 returns
		// early and leaves the panel open.
		if (betSelected == 1)
		{
			if (currentBetBig == 0)
			{
				return;
			}
			if (currentBetBig >= 5)
			{
				MiniTaiXiuMainView.SendUserBet(currentRoomId, 0, currentBetBig);
				txtCurrentBetBig.text = "Đặt cược";
				if (betBigSelected.gameObject.activeSelf)
				{
					betBigSelected.SetActive(false);
					btnBetBig.SetActive(false);
				}
			}
		}
		else if (betSelected == 2)
		{
			if (currentBetSmall == 0)
			{
				return;
			}
			if (currentBetSmall >= 5)
			{
				MiniTaiXiuMainView.SendUserBet(currentRoomId, 1, currentBetSmall);
				txtCurrentBetSmall.text = "Đặt cược";
				if (betSmallSelected.gameObject.activeSelf)
				{
					betSmallSelected.SetActive(false);
					btnBetSmall.SetActive(false);
				}
			}
		}
		betSelected = 0;
		HideBetPannel();
	}
	#endregion

	/// <summary>
	/// Called when server send timer, new round,...
	/// </summary>
	/// <param name="response"></param>
	internal void TXMStepPush(TXM2_Push response)
	{
		// The round id is shown on every push; only the BET and CAN states change the UI, and
		// other states are ignored.
		txtRoundId.text = "#" + response.roundId;
		switch (response.step.state)
		{
			case "BET":
				txtTXResult.text = string.Empty;
				ShowStepTitle("Đặt cược");
				break;
			// CAN replaces both amount labels with a waiting label and hides the side highlights.
			case "CAN":
				txtCurrentBetSmall.text = "Chờ";
				txtCurrentBetBig.text = "Chờ";

				betBigSelected.SetActive(false);
				betSmallSelected.SetActive(false);

				ClearTotalUserBet();
				ShowStepTitle("Cân cửa");
				break;
			default:
				break;
		}
	}

	void ShowStepTitle(string step)
	{
		txtStepText.text = step;
		// Fades the title in over 0.3 s, then after a 2 s delay fades it out over 0.3 s, so each
		// title is visible for about 2.6 s.
		groupStepText.DOFade(1, 0.3f).OnComplete(() =>
		{
			var tween = groupStepText.DOFade(0, 0.3f);
			tween.SetDelay(2);
		});
	}

	/// <summary>
	/// Update the view.
	/// </summary>
	/// <param name="time"></param>
	internal void UpdateTimeView(int time)
	{
		if (gameObject == null) //Hiện tại đang bị lỗi khi balance quay sang màn hình mini
		{
			Debug.LogError("DM phát hiện ra lỗi rồi");
		}
		else
		{
			if (MiniTaiXiuMainView.CurrentStep == Steps.Bet)
			{
				// Seconds are shown as 00:SS, e.g. 7 becomes 00:07; values from 0 to 5 use textRed
				// and higher values black.
				string str = "00:" + time.ToString("00");
				txtCountDownTime.gameObject.SetActive(true);
				objResult.SetActive(false);
				objCountDownTimeSmall.SetActive(false);
				txtCountDownTime.text = str;

				if (time < 6)
				{
					txtCountDownTime.color = textRed;
				}
				else
				{
					txtCountDownTime.color = Color.black;
				}
			}
			else if (MiniTaiXiuMainView.CurrentStep == Steps.Start || MiniTaiXiuMainView.CurrentStep == Steps.Pay)
			{
				// During Start and Pay the time goes to the small counter instead; other steps
				// leave both counters unchanged.
				objCountDownTimeSmall.SetActive(true);
				txtCountDownTimeSmall.gameObject.SetActive(true);
				txtCountDownTimeSmall.text = "00:" + time.ToString("00");
			}
		}
	}

	/// <summary>
	/// Initialize items
	/// </summary>
	/// <param name="txmEntity"></param>
	internal void UpdateUI(TXMEntity txmEntity)
	{
		TXMRoom room;

		// Bet and Balance reset the bowl to its start pose and hide the dice; any other step
		// redraws the finished result without animation before the totals are filled.
		if (MiniTaiXiuMainView.CurrentStep == Steps.Bet || MiniTaiXiuMainView.CurrentStep == Steps.Balance)
		{
			diceRenderTexture.gameObject.SetActive(false);
			batDrag.enabled = false;
			batDrag.transform.localPosition = Vector2.zero;
			batDrag.transform.localScale = Vector2.one;
			batDrag.GetComponent<CanvasGroup>().alpha = 1;

			txtTXResult.text = string.Empty;
			batDrag.gameObject.SetActive(false);
		}
		else
		{
			ShowResultWithoutAnim(txmEntity);
		}

		// Totals always come from the shown room's data, using the same Kim/KimKhoa choice as the
		// result methods.
		if (currentRoomId == 696969)
		{
			room = txmEntity.RoomKim;
		}
		else
		{
			room = txmEntity.RoomKimKhoa;
		}
		//bet
		txtNumberBetBig.text = StringClass.FormatFormMoney(room.SlotBig.NumberUserBet);
		txtTotalBetBig.text = StringClass.FormatFormMoney(room.SlotBig.TotalBet);
		txtTotalUserBetBig.text = StringClass.FormatFormMoney(room.SlotBig.TotalUserBet);
		txtNumberBetSmall.text = StringClass.FormatFormMoney(room.SlotSmall.NumberUserBet);
		txtTotalBetSmall.text = StringClass.FormatFormMoney(room.SlotSmall.TotalBet);
		txtTotalUserBetSmall.text = StringClass.FormatFormMoney(room.SlotSmall.TotalUserBet);
	}

	/// <summary>
	/// doi trang thai cua UI va tra gia tri trong phien
	/// </summary>
	internal void StartBet()
	{
		txtCurrentBetSmall.text = "Đặt cược";
		txtCurrentBetBig.text = "Đặt cược";
		// StartBetAnim needs an active object, so an inactive view sets the flag and OnEnable runs
		// it later.
		if (!gameObject.activeSelf)
		{
			isShowBetAnimWhenEnable = true;
		}
		else
		{
			StartBetAnim();
		}
	}

	private void OnEnable()
	{
		if (isShowBetAnimWhenEnable)
		{
			isShowBetAnimWhenEnable = false;
			StartBetAnim();
		}
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// Start the animation 
	/// </summary>
	internal void StartBetAnim()
	{
		//an tat ca cac dice o phan result
		diceRenderTexture.gameObject.SetActive(false);
		// Hides the previous round's dice and reopens betting only for the room being shown.
		foreach (var item in lstResultImage)
		{
			item.gameObject.SetActive(false);
		}
		if (currentRoomId == 696969)
		{
			canBetKim = true;
		}
		else
		{
			canBetKimKhoa = true;
		}

		// Returns the bowl to its origin with scale one and full alpha, undoing the move and fade
		// from ShowAnimMoBat.
		batDrag.enabled = false;
		batDrag.transform.localPosition = Vector2.zero;
		batDrag.transform.localScale = Vector2.one;
		batDrag.GetComponent<CanvasGroup>().alpha = 1;
		batDrag.gameObject.SetActive(false);
		txtCountDownTime.gameObject.SetActive(true);

		RemoveAllScaleAnim();
	}

	/// <summary>
	/// Show the animation with result
	/// </summary>
	/// <param name="txmEntity"></param>
	internal void ShowResult(TXMEntity txmEntity)
	{
		// Skipped during Pay and Start; the coroutine checks the step again after a frame because
		// it can change in the meantime.
		if (MiniTaiXiuMainView.CurrentStep == Steps.Pay || MiniTaiXiuMainView.CurrentStep == Steps.Start)
		{
			return;
		}
		RemoveAllScaleAnim();
		txtCountDownTime.gameObject.SetActive(false);
		HideBetPannel();
		// Hosted on the IEnumeratorHelper singleton rather than this view, so deactivating this
		// view does not stop the coroutine.
		Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowResultTaiXiu(txmEntity));
	}

	IEnumerator ShowResultTaiXiu(TXMEntity txmEntity)
	{
		yield return new WaitForEndOfFrame();
		foreach (var item in lstResultImage)
		{
			item.gameObject.SetActive(true);
		}
		if (MiniTaiXiuMainView.CurrentStep == Steps.Pay || MiniTaiXiuMainView.CurrentStep == Steps.Start)
		{
			yield break;
		}
		if (currentRoomId == 696969)
		{
			canBetKim = false;
			// The last history entry picks the banner: result 0 shows objTaiWin, while any other
			// result or an empty history shows objXiuWin.
			if (txmEntity.HistoryKim != null && txmEntity.HistoryKim.Count > 0 && txmEntity.HistoryKim[txmEntity.HistoryKim.Count - 1].result == 0)
			{
				objTaiWin.SetActive(true);
			}
			else
			{
				objXiuWin.SetActive(true);
			}
			// The displayed total is the sum of the room's dice.
			txtTXResult.text = GetTotalResult(txmEntity.RoomKim.Result);
			InitHistory(txmEntity.HistoryKim);
		}
		else
		{
			canBetKimKhoa = false;
			if (txmEntity.HistoryKimKhoa != null && txmEntity.HistoryKimKhoa.Count > 0 && txmEntity.HistoryKimKhoa[txmEntity.HistoryKimKhoa.Count - 1].result == 0)
			{
				objTaiWin.SetActive(true);
			}
			else
			{
				objXiuWin.SetActive(true);
			}
			txtTXResult.text = GetTotalResult(txmEntity.RoomKimKhoa.Result);
			InitHistory(txmEntity.HistoryKimKhoa);
		}
		objResult.SetActive(true);
	}

	/// <summary>
	/// Sums the dice, e.g. [3, 5, 6] gives "14"; a null or empty list gives "0".
	/// </summary>
	string GetTotalResult(System.Collections.Generic.List<int> dices)
	{
		if (dices == null)
		{
			return "0";
		}
		int result = 0;
		for (int i = 0; i < dices.Count; i++)
		{
			result += dices[i];
		}
		return result.ToString();
	}

	/// <summary>
	/// Hides the win banners and side highlights only; buttons and panel stay as they are.
	/// </summary>
	void RemoveAllScaleAnim()
	{
		objTaiWin.SetActive(false);
		objXiuWin.SetActive(false);
		betBigSelected.SetActive(false);
		betSmallSelected.SetActive(false);
	}

	/// <summary>
	/// Puts the dice faces up directly, then ShowResult adds banner, total and history; because
	/// ShowResult returns early in Pay and Start, only the dice are shown then.
	/// </summary>
	internal void ShowResultWithoutAnim(TXMEntity txmEntity)
	{
		//hide countdown time
		txtCountDownTime.gameObject.SetActive(false);
		HideBetPannel();
		batDrag.gameObject.SetActive(false);
		//hide the dice animation
		diceRenderTexture.gameObject.SetActive(false);
		//dat dice 
		if (currentRoomId == 696969)
		{
			SetResultImage(txmEntity.RoomKim.Result);
		}
		else
		{
			SetResultImage(txmEntity.RoomKimKhoa.Result);
		}
		//hien thi dice ket qua
		foreach (var item in lstResultImage)
		{
			item.gameObject.SetActive(true);
		}
		ShowResult(txmEntity);
	}

	/// <summary>
	/// Show the result animation
	/// </summary>
	/// <param name="txmEntity"></param>
	internal void ShowResultAnimation(TXMEntity txmEntity)
	{
		// Clearing the flag keeps a later OnEnable from running StartBetAnim and hiding the dice
		// shown here.
		isShowBetAnimWhenEnable = false;
		//hide the result dice
		foreach (var item in lstResultImage)
		{
			item.gameObject.SetActive(false);
		}
		//dat dice 
		if (currentRoomId == 696969)
		{
			SetResultImage(txmEntity.RoomKim.Result);
		}
		else
		{
			SetResultImage(txmEntity.RoomKimKhoa.Result);
		}
		//show the dice animation
		diceRenderTexture.gameObject.SetActive(true);
		//resetting the animtion state
		diceAnimator.Play("DiceAnimation", 0, 0);
		//store reference to the txm entity
		this.txmentity = txmEntity;
	}

	public void OnDiceAnimationDone()
	{
		//hide the dice animation
		diceRenderTexture.gameObject.SetActive(false);
		//check neu autoOpenBowl or not
		if (isAutoOpenBowl)
		{
			ShowResult(txmentity);
		}
		else
		{
			//show the closing hat
			batDrag.gameObject.SetActive(true);
			//hide coundown text
			txtCountDownTime.gameObject.SetActive(false);
			//tat bet panel
			HideBetPannel();
			//switic qua trang thai shake animation
			batDrag.transform.DOShakePosition(1.5f, new Vector3(30, 30, 30), 30, 90, false, true);
			//cho 7 giay de tu dong mo bat
			Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ForceOpenBowl(txmentity));
			// Dragging is enabled after the timer starts; ForceOpenBowl disables it again before
			// opening.
			batDrag.enabled = true;
			//dat dice 
			if (currentRoomId == 696969)
			{
				SetResultImage(txmentity.RoomKim.Result);
			}
			else
			{
				SetResultImage(txmentity.RoomKimKhoa.Result);
			}
			//hien thi dice ket qua
			foreach (var item in lstResultImage)
			{
				item.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Closes the panel and both side objects but leaves labels, amounts and betSelected untouched.
	/// </summary>
	void HideBetPannel()
	{
		betBigSelected.SetActive(false);
		btnBetBig.SetActive(false);
		betSmallSelected.SetActive(false);
		btnBetSmall.SetActive(false);
		betPanel.SetActive(false);
	}

	IEnumerator ForceOpenBowl(TXMEntity txmEntity)
	{
		yield return new WaitForSeconds(7.0f);
		// Acts only when the bowl is still active after seven seconds; otherwise it does nothing.
		if (batDrag.gameObject.activeSelf)
		{
			batDrag.enabled = false;
			ShowAnimMoBat(txmEntity);
		}
	}

	//animation mo bat 
	void ShowAnimMoBat(TXMEntity txmEntity)
	{
		// Moves the bowl up to local y 250 and fades it out over one second while the result
		// shows; StartBetAnim and UpdateUI restore its pose later.
		batDrag.transform.DOLocalMoveY(250, 1);
		batDrag.GetComponent<CanvasGroup>().DOFade(0, 1f);
		ShowResult(txmEntity);
	}

	void SetResultImage(List<int> result)
	{
		// Needs exactly three values from 1 to 6, each mapped to sprite index value minus one,
		// e.g. [2, 4, 6] picks sprites 1, 3 and 5; any other count leaves the old faces.
		if (result != null && result.Count == 3)
		{
			lstResultImage[0].sprite = lstResultSprite[result[0] - 1];
			lstResultImage[1].sprite = lstResultSprite[result[1] - 1];
			lstResultImage[2].sprite = lstResultSprite[result[2] - 1];
		}
	}

	/// <summary>
	/// Khi an vao nut nan, neu dang la auto, bo chay co do, chuyen qua mo bat
	/// </summary>
	public void OnBtnNanClicked()
	{
		// Only flips the mode; it takes effect at the next OnDiceAnimationDone.
		isAutoOpenBowl = !isAutoOpenBowl;
	}

	#region bet panel

	public void ShowBetMoney(TXM3_Response response)
	{
		// Spawns a coin for a bet under objSpawnBet at a random x from -500 to 499; the item flies
		// toward the big total for slot 0 and the small total for any other slot.
		if (PoolManager.Pools["TXMiniBetMoney"] != null)
		{
			Transform itemObj = PoolManager.Pools["TXMiniBetMoney"].Spawn("BetMoney", objSpawnBet);
			// Tracked so that RemoveAllBetItem can despawn it later.
			lstBetItems.Add(itemObj);
			int x = UnityEngine.Random.Range(-500, 500);
			itemObj.transform.localPosition = new Vector3(x, 0, 0);
			itemObj.transform.localScale = Vector3.one;
			Transform wincore;
			if (response.slotId == 0)
			{
				wincore = txtTotalBetBig.transform;
			}
			else
			{
				wincore = txtTotalBetSmall.transform;
			}
			itemObj.GetComponent<BetMoneyItemView>().Init(wincore, response.userName, response.bet);
		}
	}

	public void RemoveBetItem(Transform betItem)
	{
		// Don't forget to kill the anim
		DG.Tweening.DOTween.Kill(betItem, false);

		// Tweens on the item are killed first, without completing, so a running tween does not
		// keep moving a despawned pooled object.
		if (lstBetItems.Contains(betItem))
		{
			lstBetItems.Remove(betItem);
		}

		if (PoolManager.Pools["TXMiniBetMoney"] != null)
		{
			PoolManager.Pools["TXMiniBetMoney"].Despawn(betItem, PoolManager.Pools["TXMiniBetMoney"].transform);
		}
	}

	public void RemoveAllBetItem()
	{
		// Don't forget to kill the anim
		foreach (var item in lstBetItems)
		{
			DG.Tweening.DOTween.Kill(item, false);
			if (PoolManager.Pools["TXMiniBetMoney"] != null)
			{
				PoolManager.Pools["TXMiniBetMoney"].Despawn(item, PoolManager.Pools["TXMiniBetMoney"].transform);
			}
		}
		// The list is cleared after the loop so it is not changed during enumeration.
		lstBetItems.Clear();
	}

	#endregion

	#region history panel

	public void InitHistory(List<RoundHistory> history)
	{
		// Trims the caller's list in place, dropping the oldest entries from the front until 16
		// remain, e.g. 20 rounds lose the first 4.
		while (history.Count > TotalHistoryToShow)
		{
			history.RemoveAt(0);
		}
		ClearHistory();

		for (int i = 0; i < history.Count; i++)
		{
			// Only the newest round, the last entry, is passed isTheLast true.
			if (i == history.Count - 1)
			{
				AddHistory(history[i], true);
			}
			else
			{
				AddHistory(history[i], false);
			}
		}
	}

	//'belong to the queue history in the main page'

	public void AddHistory(RoundHistory roundHistory, bool isTheLast)
	{
		if (PoolManager.Pools["MiniTaiXiuHistory"] != null)
		{
			// Drops the oldest row only once the list exceeds TotalHistoryToShow; InitHistory
			// clears first, so this matters only for direct calls.
			if (lstHistory.Count > TotalHistoryToShow)
			{
				Transform itemToRemove = lstHistory[0];
				lstHistory.RemoveAt(0);
				PoolManager.Pools["MiniTaiXiuHistory"].Despawn(itemToRemove, PoolManager.Pools["MiniTaiXiuHistory"].transform);
			}

			// Result 0 spawns the Tai prefab and any other result the Xiu prefab.
			var itemName = roundHistory.result == 0 ? "Tai" : "Xiu";
			var itemObj = PoolManager.Pools["MiniTaiXiuHistory"].Spawn(itemName, historyParent);
			var item = itemObj.GetComponent<MiniTaiXiuHistoryItemView>();
			item.Init(roundHistory, isTheLast);
			lstHistory.Add(itemObj);
		}
	}

	void ClearHistory()
	{
		for (int i = 0; i < lstHistory.Count; i++)
		{
			if (PoolManager.Pools["MiniTaiXiuHistory"] != null)
			{
				PoolManager.Pools["MiniTaiXiuHistory"].Despawn(lstHistory[i], PoolManager.Pools["MiniTaiXiuHistory"].transform);
			}

		}
		lstHistory.Clear();
	}

	#endregion

	/// <summary>
	/// reset all the data and clear any stuffs such as animations, text,...
	/// </summary>
	public void ClearContent()
	{
		RemoveAllBetItem();
	}


	/// <summary>
	/// Sets both sides' displayed totals to the same amount.
	/// </summary>
	public void CanCua(long money)
	{
		txtTotalBetBig.text = StringClass.FormatFormMoney(money);
		txtTotalBetSmall.text = StringClass.FormatFormMoney(money);
	}


	#region HistoryDetail
	public void ShowHistoryDetail(RoundHistory roundHistory)
	{
		// The room flag is 0 for room 696969 and 1 otherwise.
		miniHistoryDetail.Init(roundHistory, currentRoomId == 696969 ? 0 : 1);
		miniHistoryDetail.ShowDialog();
	}
	#endregion

	public void OnBtnTopPlayerClicked()
	{
		TopHonorView.Instance.ShowTopHonorByGameId("TXM", string.Empty);
	}

	internal void ClearTotalUserBet()
	{
	}

	public void ShowReceiveMoney(string message)
	{
		scrollDialog.ShowReceiveMoney(message);
	}
}
