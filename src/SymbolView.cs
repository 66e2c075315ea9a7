/*
 * Shows one reel symbol as a sprite taken from whichever main view is assigned, with
 * SlotMachineMainView checked before Slot33MainView. SetImage picks the sprite by index plus the
 * free-spin flag, the mini-game flag or the symbol type. RandomSymbol feeds SetImage a random
 * index. ClearEffect undoes both the highlight object and the pulsing scale tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SymbolView : MonoBehaviour
{
    public SlotMachineMainView SlotMachineMainView;
    public Slot33MainView Slot33MainView;
    public GameObject objEffect;
    public bool isSymbolMiniGame = false;

    private Image image;

    public enum SymbolType
    {
        Normal,
        Bonus
    }

    public SymbolType symbolType = SymbolType.Normal;

    private void Awake()
    {
        GetImage();
    }

    /// <summary>
    /// Caches the Image lazily, so SetImage also works when called before Awake.
    /// </summary>
    private Image GetImage()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        return image;
    }

    public void ShowEffectHighlight()
    {
        if (objEffect != null)
        {
            objEffect.SetActive(true);
        }
    }

    internal void ShowEffectTween()
    {
        // Pulses the scale between 1 and 1.2 every 0.5 s with endless yoyo loops (-1); it stops
        // only when DOKill in ClearEffect is called.
        transform.DOScale(Vector3.one * 1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    public void ShowEffect()
    {
    }

    internal void SetImage(int index, bool isFreeSpin)
    {
        if (SlotMachineMainView != null)
        {
            if (!isSymbolMiniGame)
            {
                GetImage().sprite = SlotMachineMainView.GetSlotSprite(index, isFreeSpin);
            }
            else
            {
                GetImage().sprite = SlotMachineMainView.GetSlotMiniGameSprite(index);
            }
            // For indices 0, 8, 9 and 10 the main view may supply an effect object, which is
            // reparented under this symbol and centred on it.
            if (index == 8 || index == 10 || index == 9 || index == 0)
            {
                Transform effect = SlotMachineMainView.GetEffect((Global.SymbolType)index);
                if (effect != null)
                {
                    effect.parent = transform;
                    effect.localPosition = Vector2.zero;
                }
            }
        }
        else if (Slot33MainView != null)
        {
            switch (symbolType)
            {
                case SymbolType.Normal:
                    GetImage().sprite = Slot33MainView.GetSlotSprite(index, isFreeSpin);
                    break;
                case SymbolType.Bonus:
                    GetImage().sprite = Slot33MainView.GetBonusSprite(index);
                    break;
            }
        }
    }

    internal void ClearEffect()
    {
        if (objEffect != null)
        {
            objEffect.SetActive(false);
        }
        // The looping tween is killed first; otherwise it would overwrite the reset scale on the
        // next frame.
        transform.DOKill();
        transform.localScale = Vector3.one;
    }

    internal void RandomSymbol()
    {
        if (SlotMachineMainView != null)
        {
            // Range(int, int) excludes its maximum, so this yields 0–10, and the Slot33 branch
            // yields 0–6.
            var index = UnityEngine.Random.Range(0, 11);
            SetImage(index, false);
        }
        else if (Slot33MainView != null)
        {
            var index = UnityEngine.Random.Range(0, 7);
            SetImage(index, false);
        }
    }
}
