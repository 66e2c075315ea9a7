/*
 * Plays a short scroll-style message: the panel rises and fades in, widens from 100 to the
 * content's width, holds for 1.5 seconds, then rises out, fades and narrows. The two show methods
 * differ only in whether the object returns to the ScrollDialog pool at the end.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollDialog : MonoBehaviour
{
    public CanvasGroup groupContent;
    public Text textContent;
    public RectTransform rectScroll;
    public RectTransform rectContent;
    private bool CanDespawn;
    private int smallestWidth = 100;

    public void ShowDialog(string message)
    {
        CanDespawn = false;
        // Activation comes first because Unity cannot start a coroutine on an inactive object.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        StartCoroutine(IEShowDialog(message));
    }

    public void ShowDialogCanDespawn(string message)
    {
        CanDespawn = true;
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        StartCoroutine(IEShowDialog(message));
    }

    IEnumerator IEShowDialog(string message)
    {
        //Prepare
        groupContent.transform.localPosition = new Vector2(0, -100);
        groupContent.alpha = 0;

        rectScroll.sizeDelta = new Vector2(smallestWidth, rectScroll.rect.height);

        gameObject.SetActive(true);
        //Show mesage
        groupContent.transform.DOLocalMoveY(0, 0.3f);
        groupContent.DOFade(1, 0.3f);
        this.textContent.text = message; 
        this.textContent.color = new Color(textContent.color.r, textContent.color.g, textContent.color.b, 0);
        yield return new WaitForSeconds(0.1f);
        // The content width is read only after the 0.1 second wait that follows assigning the new
        // text.
        rectScroll.DOSizeDelta(new Vector2(rectContent.rect.width, rectScroll.rect.height), 0.3f);
        this.textContent.DOFade(1, 0.2f).SetDelay(0.1f);
        //Delay
        yield return new WaitForSeconds(1.5f);
        //Hide Scroll down

        groupContent.transform.DOLocalMoveY(100, 0.3f);

        groupContent.DOFade(0, 0.3f);
        this.textContent.DOFade(0, 0.2f);
        // The whole run is about 1.6 seconds of waits plus this 0.3 second tween; without
        // CanDespawn the object stays active afterwards.
        rectScroll.DOSizeDelta(new Vector2(100, rectScroll.rect.height), 0.3f).OnComplete(() =>
        {
            if (CanDespawn)
            {
                PoolManager.Pools["ScrollDialog"].Despawn(transform);
            }
        });
    }
}
