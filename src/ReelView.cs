/*
 * Animates one slot reel: Spin bumps the reel up, swaps the symbol views for a scrolling strip
 * image while loading the new results into the hidden symbols, then drops back with an overshoot
 * and checks the results. The list passed to Spin is kept as data and read afterwards by
 * ShowEffect. OnEnable resets symbol transforms and hides the expand-wild overlay so a re-enabled
 * reel starts plain.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReelView : MonoBehaviour
{
    public List<SymbolView> lstSymbol;
    public RawImage spinImage;
    public Image expandWildImage;

    /// <summary>
    /// Hides Component.transform with the RectTransform cached in Awake, which the
    /// anchored-position tweens in Spin need.
    /// </summary>
    private RectTransform transform;
    private List<int> data;
    private bool isExpandWild;
    private float effectTime = 0.2f;
    private void Awake()
    {
        transform = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        ClearEffect();
        CloseExpandWild();
    }

    private void ShowSymbols(bool isShow)
    {
        foreach (SymbolView view in lstSymbol)
        {
            view.gameObject.SetActive(isShow);
        }
    }

    private void SetSymbolsData(List<int> results, bool isFreeSpin)
    {
        // Keeps a reference to the caller's list; results needs at least as many entries as
        // lstSymbol.
        data = results;
        for (int i = 0; i < lstSymbol.Count; i++)
        {
            lstSymbol[i].gameObject.SetActive(false);
            lstSymbol[i].SetImage(data[i], isFreeSpin);
        }
    }

    public void Spin(List<int> results, float spinTime, float delayTime, bool isFreeSpin = false)
    {
        int round = 3;

        // Raises the reel 50 units, then jumps it to -100 so the final tween to 0 drops it in from
        // above.
        transform.DOAnchorPosY(50, 0.2f).OnComplete(() => {
            transform.DOAnchorPosY(-100, 0);
            ShowSymbols(false);
            spinImage.gameObject.SetActive(true);
            SetSymbolsData(results, isFreeSpin);
            float tweenY = 0f;
            // The strip scrolls at round/spinTime texture heights per second for spinTime +
            // delayTime seconds; e.g. spinTime 1, delayTime 0.5 gives 3 + 1.5 = 4.5 cycles over
            // 1.5 s, still 3 per second, so the delay adds scrolling at the same speed.
            DOTween.To(() => tweenY, x => tweenY = x, round + (delayTime * round)/spinTime, spinTime + delayTime).SetEase(Ease.Linear).OnUpdate(() => {
                spinImage.uvRect = new Rect(0, tweenY, 1, 1);
            }).OnComplete(() => {
                spinImage.gameObject.SetActive(false);
                ShowSymbols(true);
                transform.DOAnchorPosY(0, 0.3f).SetEase(Ease.OutBack).OnComplete(() => {
                    ShowEffect();
                });
            });
        });
    }

    private void ShowEffect()
    {
        // Expand wild fires when the first three results are all 0; data needs at least three
        // entries.
        if (data[0] == data[1] && data[0] == data[2] && data[0] == 0)
        {
            isExpandWild = true;
            ShowExpandWild();
        }
        else
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] == 8)//W
                {
                    continue;
                }
                else if (data[i] == 10)//free
                {
                    continue;
                }
                else if (data[i] == 9)//scatter
                {
                    continue;
                }
                else if (data[i] == 0)
                {
                }
                else
                {
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Bobs a symbol 50 units up and back, each leg taking effectTime.
    /// </summary>
    IEnumerator MoveSymbol(Transform symbol)
    {
        float oldY = symbol.localPosition.y;
        symbol.DOLocalMoveY(oldY + 50, effectTime).SetEase(Ease.Linear);

        yield return new WaitForSeconds(effectTime);

        symbol.DOLocalMoveY(oldY, effectTime).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Squashes the symbol to zero width while enlarging it to 1.2, restores it, then swings it
    /// endlessly between -15 and 15 degrees.
    /// </summary>
    IEnumerator ScaleSymbol(Transform symbol)
    {
        symbol.DOScale(new Vector3(0, 1.2f, 1.2f), effectTime).SetEase(Ease.Linear);

        yield return new WaitForSeconds(effectTime);

        symbol.DOScale(new Vector3(1, 1, 1), effectTime).SetEase(Ease.Linear);

        yield return new WaitForSeconds(effectTime);

        symbol.localEulerAngles = new Vector3(0, 0, -15);

        yield return new WaitForEndOfFrame();

        symbol.DOLocalRotate(new Vector3(0, 0, 15), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    public void ShowExpandWild()
    {
        // Starts fully transparent so the fade runs from zero every time.
        expandWildImage.color = new Color(1, 1, 1, 0);
        expandWildImage.gameObject.SetActive(true);
        expandWildImage.DOFade(1, 0.3f);
    }

    public void CloseExpandWild()
    {
        isExpandWild = false;
        // Guarded because OnEnable calls this and the image field may be unassigned.
        if(expandWildImage != null)
        {
            expandWildImage.gameObject.SetActive(false);
            expandWildImage.color = new Color(1, 1, 1, 0);
        }
    }

    internal void ClearEffect()
    {
        foreach(SymbolView view in lstSymbol)
        {
            view.DOKill();
            view.transform.localScale = Vector3.one;
            view.transform.localEulerAngles = Vector3.zero;
            view.ClearEffect();
        }
    }

    internal void RandomSymbols()
    {
        for (int i = 0; i < lstSymbol.Count; i++)
        {
            lstSymbol[i].RandomSymbol();
        }
    }
}
