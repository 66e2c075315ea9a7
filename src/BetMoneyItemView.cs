/*
 * Animates a floating bet label: it shows a player name and formatted amount, rises, fades out,
 * then flies to a target transform. On arrival it plays a chip sound and asks TaiXiuMiniView to
 * remove it. Init stores the target and either starts the animation at once or, when the object is
 * inactive, sets isShowEffect so OnEnable starts it later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BetMoneyItemView : MonoBehaviour
{
    public Text TxtName;
    public Text TxtMoney;
    Transform targetPos;
    /// <summary>
    /// Set when Init runs on an inactive object; Unity cannot start a coroutine there, so OnEnable
    /// checks this flag instead.
    /// </summary>
    bool isShowEffect;

    public void Init(Transform targetPos, string playerName, long money)
    {
        this.targetPos = targetPos;
        // Alpha is reset to 1 because ShowBetMoney fades both texts to 0, so a reused item would
        // otherwise stay invisible.
        TxtName.color = new Color(TxtName.color.r, TxtName.color.g, TxtName.color.b, 1);
        TxtName.text = playerName;
        TxtMoney.text = StringClass.FormatFormMoney(money);
        TxtMoney.color = new Color(TxtMoney.color.r, TxtMoney.color.g, TxtMoney.color.b, 1);

        if (gameObject.activeSelf)
        {
            StartCoroutine(ShowBetMoney(targetPos));
        }
        else
        {
            isShowEffect = true;
        }
    }

    void OnEnable()
    {
        if (isShowEffect)
        {
            StartCoroutine(ShowBetMoney(targetPos));
        }
    }

    /// <summary>
    /// Timeline: rise to local Y 50 over 1 s; at 0.5 s both texts fade over 0.5 s; at 1 s the item
    /// moves to the target in 0.5 s.
    /// </summary>
    IEnumerator ShowBetMoney(Transform targetPos)
    {
        isShowEffect = false;
        transform.DOLocalMoveY(50, 1);
        yield return new WaitForSeconds(0.5f);
        TxtName.DOFade(0, 0.5f);
        TxtMoney.DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        transform.DOMove(targetPos.position, 0.5f).OnComplete(() =>
        {
            AudioManager.PlaySound(SoundGroup.Sound, SoundType.ChipFly);
            TaiXiuMiniView.Instance.RemoveBetItem(transform);
        });
    }

}
