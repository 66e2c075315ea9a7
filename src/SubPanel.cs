/*
 * Animates every child of the panel as a group, each through a horizontal anchor helper that exits
 * to the right. Show and Hide start the children one by one, TransformViewItemDelay apart, and
 * pass the callback only to the last child's tween. The show flag flips after the last delay, so
 * Toogle and IsShow report the old state while a sequence is running. The parameterless Hide also
 * deactivates the panel once the last child finishes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Assets.Scripts.XocDia.Views.Lobby;

/**
 *this class use to animate x of sum panels
 */
public class SubPanel : ViewBase
{
    private List<float> inPos;
    private List<float> outPos;
    private float parentHeight;
    private List<SimpleAnchorHelper> animateObjs = new List<SimpleAnchorHelper>();
    private List<float> originalPos;
    private bool show;
    private GridLayoutGroup layout;

    protected override void AwakeView()
    {
        base.AwakeView();
        layout = gameObject.GetComponent<GridLayoutGroup>();
        int size = gameObject.transform.childCount;
        for (int i = 0; i < size; i++)
        {
            // Children are gathered once at wake-up, and each must carry an AnimatableInGroupView,
            // since the helper reads it right away.
            animateObjs.Add(new SimpleAnchorHelper(gameObject.transform.GetChild(i).gameObject.GetComponent<AnimatableInGroupView>(), true));
        }
    }

    public void Toogle(UnityAction callback = null)
    {
        if (show)
        {
            Hide(callback);
        }
        else
        {
            Show(callback);
        }
    }

    public override void Show(UnityAction callback = null)
    {
        StartCoroutine(ShowAnimateObjs(callback));
    }

    public override void Hide(UnityAction callback = null)
    {
        StartCoroutine(HideAnimateObjs(callback));
    }

    public void Hide()
    {
        StartCoroutine(HideAnimateObjs(() =>
        {
            gameObject.SetActive(false);
        }));
    }

    private IEnumerator ShowAnimateObjs(UnityAction callback = null)
    {
        int size = animateObjs.Count;
        for (int i = 0; i < size; i++)
        {
            // Only the last child gets the callback, so it fires when the final slide completes;
            // with no children it never fires.
            if (i == size - 1)
            {
                animateObjs[i].Show(callback);
            }
            else
            {
                animateObjs[i].Show(null);
            }
            yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
        }
        show = true;
    }

    private IEnumerator HideAnimateObjs(UnityAction callback = null)
    {
        int size = animateObjs.Count;
        for (int i = 0; i < size; i++)
        {
            if (i == size - 1)
            {
                animateObjs[i].Hide(callback);
            }
            else
            {
                animateObjs[i].Hide(null);
            }
            yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
        }
        show = false;
    }

    public bool IsShow()
    {
        return show;
    }
}
