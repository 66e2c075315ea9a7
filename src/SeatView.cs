/*
 * Drives one seat at the table. While the seat is empty it shows a sit-down or invite button,
 * chosen by the local user's stage. Once a Player is assigned it shows that player's name, money,
 * avatar and VIP badge. Clicks become seat-join, invite or master-registration requests on
 * XocDiaGameManager, and broadcast callbacks keep the local user's money and VIP current. Chat
 * bubbles, emotions and win, lose and exp effects are spawned from PoolManager pools at the seat's
 * position, and Start caches the parent so HighLight and DisableHighLight can move the seat out
 * and back.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;
using UnityEngine.Events;
using Assets.Scripts.XocDia;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.INF;

public class SeatView : MonoBehaviour
{
    public RawImage Avatar;
    public GameObject objInvite;
    public GameObject objSitdown;
    public GameObject objInfo;
    public Text txtUsername;
    public Text txtMoney;
    public GameObject masterJointBtn;

    /// <summary>
    /// Seat number sent with join and invite requests; when it equals Seat.MASTER this is the
    /// master seat.
    /// </summary>
    public int Index;
    /// <summary>
    /// Occupant of the seat; null means empty, which is what UpdateStage and the click handler
    /// test.
    /// </summary>
    public Player player;
    public VipImageView vipImageView;
    /// <summary>
    /// Parent and sibling position captured in Start, used by DisableHighLight to undo HighLight.
    /// </summary>
    private Transform parent;
    private int siblingIndex;

    void Awake()
    {
        // The seat starts empty, so the viewing stage shows the sit-down button and hides the
        // invite button.
        UpdateStage(UserStage.VIEW);
        objInfo.SetActive(false);
        Avatar.gameObject.SetActive(false);

        // Both handlers check for the local user themselves, so every seat can register them.
        Broadcast.RegisterUpdateVip(this.gameObject, UpdateUserVip);
        Broadcast.RegisterUpdateMoney(this.gameObject, UpdateUserMoney);
    }

    private void UpdateUserMoney(long cash, int moneyType)
    {
        // Only the local user's seat reacts, and only when the broadcast money type matches the
        // table's BetType, so a balance in another currency does not replace the shown one.
        if (player != null && player.userId == ClientConfigs.User.userId && moneyType == ClientConfigs.BetType)
        {
            txtMoney.text = StringClass.FormatFormMoney(cash);
        }
    }

    private void UpdateUserVip(int vipLevel)
    {
        if (player != null && player.userId == ClientConfigs.User.userId)
        {
            vipImageView.ShowVipImage(vipLevel);
        }
    }

    void Start()
    {
        // HighLight should only be called after these are cached, since DisableHighLight restores
        // exactly these values.
        parent = transform.parent;
        siblingIndex = transform.GetSiblingIndex();
        if (player == null)
        {
            vipImageView.gameObject.SetActive(false);
        }
    }

    internal void UpdateStage(UserStage userStage)
    {
        // Buttons only change while the seat is empty, so an occupied seat keeps its info panel.
        // Viewers get the sit-down button, seated players and the master get the invite button,
        // and any other stage leaves the buttons as they are.
        if (player == null)
        {
            switch (userStage)
            {
                case UserStage.VIEW:
                    objInvite.SetActive(false);
                    objSitdown.SetActive(true);
                    break;
                case UserStage.SEAT:
                case UserStage.MASTER:
                    objInvite.SetActive(true);
                    objSitdown.SetActive(false);
                    break;
                default:
                    break;
            }
        }
    }

    public void OnBtnSeatClicked()
    {
        LogManager.Log("BtnSeatClicked " + Index);

        // An unregistered master seat always asks for confirmation first, whether or not someone
        // sits there, and returns without going further.
        if (Index == Seat.MASTER && !XocDiaMainView.Instance.IsMasterRegisted)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Thông báo", "Đại gia có muốn đăng ký làm cái không?",
            () =>
            {
                // The flag is set on OK before the request, so later clicks on the master seat
                // skip this dialog and take the normal path.
                XocDiaMainView.Instance.IsMasterRegisted = true;
                LogManager.Log("MasterRequest");
                XocDiaGameManager.Instance.MasterRequest(0);
            });
            return;
        }

        // Clicks on an occupied seat do nothing beyond logging.
        if (player == null)
        {
            if (Index == Seat.MASTER && !XocDiaMainView.Instance.IsMasterRegisted)
            {
                DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Thông báo", "Đại gia có muốn đăng ký làm cái không?",
                    () =>
                    {
                        XocDiaMainView.Instance.IsMasterRegisted = true;
                        LogManager.Log("MasterRequest");
                        XocDiaGameManager.Instance.MasterRequest(0);
                    });
            }
            else
            {
                LogManager.Log("OnBtnSeatClicked " + ClientConfigs.Stage);
                // The local user's stage picks the action: a viewer asks to sit in this seat,
                // while a seated player or master invites someone into it and sees a toast at the
                // seat.
                switch (ClientConfigs.Stage)
                {
                    case UserStage.VIEW:
                        XocDiaGameManager.Instance.SeatJoin(Index);
                        break;
                    case UserStage.SEAT:
                    case UserStage.MASTER:
                        XocDiaGameManager.Instance.InviteUser(Index);
                        DialogManager.ShowToast("Đã mời", transform.position);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    internal void UpdateUser(Player player)
    {
        // A non-null player fills the seat and hides both empty-seat buttons; null empties it
        // through ClearPlayerData.
        if (player != null)
        {
            this.player = player;

            objInvite.SetActive(false);
            objSitdown.SetActive(false);
            objInfo.SetActive(true);

            txtUsername.text = player.displayName;

            UpdateMoney();

            Avatar.gameObject.SetActive(true);
            // The avatar download runs as a coroutine on this seat and fills the RawImage when it
            // finishes.
            StartCoroutine(ImageLoader.HTTPLoadAvatarImage(Avatar, player.avatar));

            vipImageView.ShowVipImage(player.vip);

            // On the master seat, the join button appears only when the master is someone other
            // than the local user.
            if (Index == Seat.MASTER && masterJointBtn != null)
            {
                if (player.userId == ClientConfigs.User.userId)
                {
                    masterJointBtn.SetActive(false);
                }
                else
                {
                    masterJointBtn.SetActive(true);
                }
            }
        }
        else
        {
            Debug.LogError("Seat " + Index + " clear user");
            ClearPlayerData();
        }
    }

    internal void UpdateMoney(Player player, long totalMoneyBet)
    {
        // Money is copied only if the given player is the one already seated here, and the local
        // user's bottom bar also receives totalMoneyBet.
        if (this.player.userId == player.userId)
        {
            this.player.money = player.money;
            UpdateMoney();
            if (player.userId == ClientConfigs.User.userId)
            {
                XocDiaBottomView.Instance.UpdateUserMoney(player.money, totalMoneyBet);
            }
        }
        else
        {
            LogManager.LogError("Update wrong User");
        }
    }

    internal void ClearPlayerData()
    {
        // Player is cleared first because UpdateStage only changes the buttons while player is
        // null.
        player = null;
        UpdateStage(ClientConfigs.Stage);
        Avatar.gameObject.SetActive(false);
        objInfo.SetActive(false);
        // Level 0 hides the VIP badge object.
        vipImageView.ShowVipImage(0);
    }

    internal void UpdateMoney()
    {
        if (player != null)
        {
            txtMoney.text = StringClass.FormatFormMoney(player.money);
        }
    }

    internal void ShowChat(string mes)
    {
        // Short messages starting with '#' are emotion codes. "#12" has length 3, so the '#' is
        // removed and ChatEmotion12 is spawned. "#123" has length 4 and is shown as a text bubble.
        if (mes.Length < 4 && mes.StartsWith("#"))
        {
            StartCoroutine(ShowChatEmotion(mes.Remove(0, 1)));
        }
        else
        {
            ShowChatMessage(mes);
        }
    }

    void ShowChatMessage(string mes)
    {
        Transform goTrans = PoolManager.Pools["ChatMessage"].Spawn("ChatPopup");
        ChatPopupItem chat = goTrans.GetComponent<ChatPopupItem>();
        chat.transform.position = transform.position;
        chat.Show(mes);
    }

    IEnumerator ShowChatEmotion(string index)
    {
        // The prefab name is "ChatEmotion" plus the code, so each code needs a matching prefab in
        // the ChatEmotion pool.
        Transform item = PoolManager.Pools["ChatEmotion"].Spawn("ChatEmotion" + index);
        SkeletonAnimation anim = item.GetComponent<SkeletonAnimation>();
        item.transform.position = transform.position;
        item.transform.localScale = Vector3.one;
        anim.AnimationName = "animation";
        anim.loop = false;
        // The wait lasts as long as the first animation in the skeleton data; after it the
        // animation name is cleared and the item goes back to the pool.
        float animTime = anim.skeletonDataAsset.GetSkeletonData(true).animations.Items[0].duration;
        yield return new WaitForSeconds(animTime);
        anim.AnimationName = string.Empty;
        PoolManager.Pools["ChatEmotion"].Despawn(anim.transform);
    }

    internal void UpdatePlayerFinishGame(Assets.Scripts.XocDia.Controllers.Entity.PlayerResult playerResult, bool isShowGetMoneyAnim = true)
    {
        // Money is refreshed even when nothing was won or lost, and a zero winMoney shows no
        // floating text.
        if (playerResult != null)
        {
            if (player != null)
            {
                player.money = playerResult.money;
            }
            UpdateMoney();
            if (isShowGetMoneyAnim && playerResult.winMoney != 0)
            {
                // Positive amounts use the "Vang" effect and negative ones the "Do" effect.
                if (playerResult.winMoney > 0)
                    ShowWinMoneyAnim(playerResult.winMoney);
                else
                {
                    ShowLoseMoneyAnim(playerResult.winMoney);
                }
            }

            // Exp appears only on the local user's own seat with animations on, and only if it is
            // the master seat or the user bet this round. BetType 0 gives 10 exp and any other
            // type gives 1.
            if(isShowGetMoneyAnim && player != null && player.userId == ClientConfigs.User.userId ) // show exp
            {
                if (this.Index == Seat.MASTER || XocDiaBottomView.Instance.totalMoneyBet > 0)
                {
                    ShowExpAnim(ClientConfigs.BetType == 0 ? 10 : 1);
                }
               
            }
        }
    }

    internal void ShowExpAnim(int exp)
    {
        // The coroutine runs on IEnumeratorHelper instead of this seat, so it is not tied to this
        // seat object's coroutines.
        IEnumeratorHelper.Instance.StartCoroutine(ShowEXPEffect(exp));
    }

    IEnumerator ShowEXPEffect(int exp)
    {
        // A two-second delay lets the money effect play before the exp text appears.
        yield return new WaitForSeconds(2);

        Transform goTrans = PoolManager.Pools["MoneyEffect"].Spawn("Exp");

        goTrans.transform.position = this.transform.position;
        // The text starts 10 local units below the seat and fades in over 0.5 s. After a
        // one-second hold it rises 50 units while fading out over 0.5 s, and it is despawned when
        // the fade ends.
        goTrans.transform.localPosition -= new Vector3(0, 10);

        TextMeshProUGUI textMoney = goTrans.GetComponent<TextMeshProUGUI>();
        textMoney.text = "+" + exp + " exp";
        goTrans.transform.localScale = Vector2.one;

        textMoney.DOFade(1, 0.5f);

        yield return new WaitForSeconds(1f);

        goTrans.DOLocalMoveY(goTrans.transform.localPosition.y + 50f, 1f);
        textMoney.DOFade(0, 0.5f).OnComplete(() =>
        {
            PoolManager.Pools["MoneyEffect"].Despawn(goTrans);
        });

        yield return null;
    }

    internal void ShowWinMoneyAnim(long winMoney)
    {
        Transform goTrans = PoolManager.Pools["MoneyEffect"].Spawn("Vang", transform);
        IEnumeratorHelper.Instance.StartCoroutine(ShowEffect(goTrans, winMoney));
    }

    internal void ShowLoseMoneyAnim(long loseMoney)
    {
        Transform goTrans = PoolManager.Pools["MoneyEffect"].Spawn("Do", transform);
        goTrans.parent = transform;
        IEnumeratorHelper.Instance.StartCoroutine(ShowEffect(goTrans, loseMoney));
    }

    IEnumerator ShowEffect(Transform goTrans, long money)
    {
        goTrans.transform.position = this.transform.position;
        goTrans.transform.localPosition -= new Vector3(0, 10);

        Text textMoney = goTrans.GetComponent<Text>();
        // Negative amounts keep their own minus sign, so -500 shows "-500"; positive ones get a
        // plus, so 500 shows "+500".
        textMoney.text = (money < 0) ? money.ToString() : "+" + money;
        goTrans.transform.localScale = Vector2.one;

        textMoney.DOFade(1, 0.5f);



        yield return new WaitForSeconds(1f);

        goTrans.DOLocalMoveY(goTrans.transform.localPosition.y + 50f, 1f);
        // Despawn waits for the fade to complete so the pooled text is not reused mid-tween.
        textMoney.DOFade(0, 0.5f).OnComplete(() =>
        {
            PoolManager.Pools["MoneyEffect"].Despawn(goTrans);
        });

        yield return null;
    }

    public void HighLight(Transform newParent)
    {
        // Moves the seat under another transform; DisableHighLight later restores the parent and
        // sibling slot cached in Start.
        transform.parent = newParent;
    }

    public void DisableHighLight()
    {
        transform.parent = parent;
        transform.SetSiblingIndex(siblingIndex);
    }

    internal void UpdateMoney(INF0_Push response)
    {
        // Takes the balance straight from the push payload and writes it to the money label.
        player.money = response.user.money;
        txtMoney.text = StringClass.FormatFormMoney(player.money);
    }
}
