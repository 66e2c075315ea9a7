/*
 * Plays a win banner. Each static Show method starts the same coroutine on the persistent
 * singleton, passing one of four panel sets (canvas group, effect object and value text). The
 * coroutine resets the panel, waits, fades it in, counts the amount up from zero, and hides it
 * after a fixed time. Two calls on the same panel run two coroutines that share that panel's
 * objects.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TopEffect : Singleton<TopEffect>
{
    public CanvasGroup groupPot;
    public Text potValue;
    public GameObject objPotEffect;

    public CanvasGroup groupThangTo;
    public Text thangToValue;
    public GameObject objThangToEffect;

    public CanvasGroup groupTrungLon;
    public Text trungLonValue;
    public GameObject objTrungLonEffect;

    public CanvasGroup groupTrungSieuLon;
    public Text trungSieuLonValue;
    public GameObject objTrungSieuLonEffect;

    void Awake()
    {
        // Keeps the object alive across scene loads, so the static calls still reach Instance.
        DontDestroyOnLoad(gameObject);
    }

    public static void ShowPotEffect(long winMoney, string ext = "")
    {
        Debug.LogError("ShowPotEffect " + winMoney);
        Instance.StartCoroutine(Instance.IEShowEffect(Instance.groupPot, Instance.objPotEffect, Instance.potValue, winMoney, ext));
    }


    public static void ShowThangToEffect(long winMoney, string ext = "")
    {
        Instance.StartCoroutine(Instance.IEShowEffect(Instance.groupThangTo, Instance.objThangToEffect, Instance.thangToValue, winMoney, ext));
    }

    public static void ShowTrungLonEffect(long winMoney, string ext = "")
    {
        Instance.StartCoroutine(Instance.IEShowEffect(Instance.groupTrungLon, Instance.objTrungLonEffect, Instance.trungLonValue, winMoney, ext));
    }

    public static void ShowTrungSieuLonEffect(long winMoney, string ext = "")
    {
        Instance.StartCoroutine(Instance.IEShowEffect(Instance.groupTrungSieuLon, Instance.objTrungSieuLonEffect, Instance.trungSieuLonValue, winMoney, ext));
    }

    private IEnumerator IEShowEffect(CanvasGroup groupCanvas, GameObject target, Text textValue, long winMoney, string ext)
    {
        groupCanvas.alpha = 0;
        textValue.text = "0";
        target.SetActive(true);
        // Timeline: hidden for 0.3 s, then a 0.3 s fade-in while the count runs for 1 s. The
        // object is disabled 3 s after the fade starts, about 3.3 s in total.
        yield return new WaitForSeconds(0.3f);
        groupCanvas.DOFade(1, 0.3f);
        // The tween writes into the captured local running, and OnUpdate reformats it each frame.
        // For example, with winMoney 5000 the text rises from "+0" to "+" plus the formatted 5000
        // over one second.
        long running = 0;
        DOTween.To(() => running, x => running = x, winMoney, 1f).OnUpdate(() =>
        {
            textValue.text = "+" + StringClass.FormatFormMoney(running);
        });
        yield return new WaitForSeconds(3);
        target.SetActive(false);
    }
}
