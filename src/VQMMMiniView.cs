/*
 * Runs a prize wheel popup. A spin click sends a request through slotMachineMainView, and each
 * response updates the free-spin count and rotates the wheel. After the rotation, ShowResult shows
 * the prize and updates the money. It then closes the popup when no free spins remain, or else
 * requests the next spin itself.
 */
using Assets.Scripts.XocDia.Network.SLO;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class VQMMMiniView : UIPopUp
{
    public SlotMachineMainView slotMachineMainView;
    public Transform vqmmBig;
    public Text txtResult;
    public Text txtFreeSpin;

    private int resultNumber = 10;
    private bool canSpin = true;
    private const int roundNumber = 5;
    private float offset;

    protected override void AwakeView()
    {
        base.AwakeView();
        offset = (360f / resultNumber) / 2;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        canSpin = true;
    }

    void SpinWheel(SLOVQMMSpin_Response response)
    {
        offset = 0;
        // Reduces the current angle to within one turn, so the absolute target below starts from a
        // small angle.
        vqmmBig.localEulerAngles = new Vector3(0, 0, vqmmBig.localEulerAngles.z % 360);
        // Five full turns backwards plus 36 degrees per index using integer division: index 3
        // gives -1800 + 108 + 0 = -1692.
        var angle = (-360 * roundNumber) + ((360 * response.index) / resultNumber) + offset;
        vqmmBig.DORotate(new Vector3(0, 0, angle), 5, RotateMode.FastBeyond360).OnComplete(() =>
        {
            // Runs on the shared IEnumeratorHelper, so the coroutine keeps going even if this
            // popup is deactivated.
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowResult(response));
        });
    }

    IEnumerator ShowResult(SLOVQMMSpin_Response response)
    {
        DialogManager.ShowReceiveMoney(response.item.GetDescription());
        yield return new WaitForSeconds(1);
        slotMachineMainView.UpdateMoney(response.user);
        if (response.freeCount == 0)
        {
            slotMachineMainView.CloseVQMMMini();
        }
        else
        {
            slotMachineMainView.SendVQMMSpin(SpinResponse);
        }
    }

    void SpinResponse(SLOVQMMSpin_Response response)
    {
        txtFreeSpin.text = response.freeCount.ToString();
        SpinWheel(response);
    }

    public void OnBtnSpinClicked()
    {
        if (canSpin)
        {
            canSpin = false;
            slotMachineMainView.SendVQMMSpin(SpinResponse);
        }
    }

    internal void CheckAutoSpin()
    {
        Debug.LogError("Checking auto spin VQMM Mini " + canSpin);
        OnBtnSpinClicked();
    }
}
