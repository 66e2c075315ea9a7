/*
 * Spin page with twelve segments. The spin button sends one request per enable. The reply rotates
 * the pivot onto the returned segment over five seconds. The result popup then shows for five
 * seconds, cached balances are updated, and after one more second the lobby is notified and the
 * page hides.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Network.CHD;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Assets.Scripts.XocDia.Controllers.Api.CHD;

public class ZodiacView : UIPage {
    public Transform pivot;
    public UIPopUp popUpResult;
    public Text txtResult;

    const int roundNumber = 5;
    /// <summary>
    /// 12 segments, so each covers 360/12 = 30 degrees.
    /// </summary>
    int resultNumber = 12;
    float offset;
    bool canSpin = true;

    ZodiacApi zodiacApi;
    protected override void AwakeView () {
        base.AwakeView ();
        zodiacApi = new ZodiacApi ();
        zodiacApi.attachViewBase (this);
        zodiacApi.handler = ZodiacResponse;
        // Starts at 15, half a segment. ZodiacResponse sets it to 0 before it is used in the
        // angle.
        offset = 360f / resultNumber / 2f;
    }

    protected override void OnEnable () {
        base.OnEnable ();
        // Re-arms the button each time the page is enabled. OnBtnSpinClicked clears it, so only
        // one request goes out per enable.
        canSpin = true;
    }

    void ZodiacResponse (CHD0_Response response) {
        offset = 0;
        // The current angle is reduced modulo 360 so that earlier spins' full turns are not
        // carried into the new target.
        pivot.localEulerAngles = new Vector3 (0, 0, pivot.localEulerAngles.z % 360);
        // Example: index 3 gives -5*360 + 90 = -1710 degrees, five full turns then the segment's
        // angle, less the current angle so the pivot ends on that segment.
        float zOffset = -roundNumber * 360 + (360 * response.result.index / resultNumber) + offset - pivot.localEulerAngles.z;
        // LocalAxisAdd adds zOffset to the current angle over 5 seconds.
        pivot.DORotate (new Vector3 (0, 0, zOffset), 5, RotateMode.LocalAxisAdd).OnComplete (() => {
            // The coroutine runs on the IEnumeratorHelper singleton. Because of this, it is not
            // tied to this page's active state, so it keeps running when HidePage deactivates the
            // page.
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine (ShowResult (response));
        });
    }

    IEnumerator ShowResult (CHD0_Response response) {
        txtResult.text = response.GetResult ();
        popUpResult.ShowDialog ();
        UpdateCredits (response.user);
        // The popup stays up for 5 seconds. There is then a 1-second gap before the lobby is told
        // and the page hides.
        yield return new WaitForSeconds (5);
        popUpResult.HideDialog ();
        yield return new WaitForSeconds (1);
        if (LobbyMainView.Instance != null) {
            LobbyMainView.Instance.ShowZodiacComplete ();
        }
        HidePage ();
    }

    public void OnBtnSpinClicked () {
        if (canSpin) {
            canSpin = false;
            zodiacApi.sendRequest ();
        }
    }

    void UpdateCredits (UserResult user) {
        // Only money and money_k are copied into the cached user. A null user leaves the balances
        // as they were.
        if (user != null) {
            ClientConfigs.User.money = user.money;
            ClientConfigs.User.money_k = user.money_k;
        }
    }
}
