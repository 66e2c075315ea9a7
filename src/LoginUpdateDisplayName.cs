/*
 * Popup for setting the user's display name. ShowDialog(UnityAction) stores a callback. The update
 * button runs the validators and sends the cleaned name through UpdateInfoApi. A valid reply
 * writes the name into ClientConfigs.User, hides the popup, and then runs the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Assets.Scripts.XocDia.Network.INF;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Controllers.Api.INF;
using UnityEngine.UI;
using UnityEngine.Events;

public class LoginUpdateDisplayName : UIPopUp
{
    UpdateInfoApi updateInfoApi;
    /// <summary>
    /// Checked in list order. The first failing validator decides which message is shown.
    /// </summary>
    List<AbstractValidator> validators;
    public InputField displayName;
    UnityAction updatedCallback;

    protected override void StartView()
    {
        updateInfoApi = new UpdateInfoApi();
        updateInfoApi.attachViewBase(this);
        updateInfoApi.handler += this.HandleResponse;
        validators = new List<AbstractValidator>();
        validators.Add(new NonNullValidator(displayName, "Tên hiển thị"));
        validators.Add(new DisplayNameValidator(displayName, "Tên hiển thị"));
        validators.Add(new SizeValidator(displayName, "Tên hiển thị", 4, 32));
    }

    public void HandleResponse(OkResponse response)
    {
        // Only a valid reply is acted on. Otherwise this handler does nothing.
        if (response.valid())
        {
            ClientConfigs.User.displayName = displayName.text;
            Hide(() =>
            {
                DialogManager.ShowLoading(false, false);
                // This is the callback stored by ShowDialog(UnityAction). It runs after the hide
                // animation ends.
                updatedCallback();
                gameObject.SetActive(false);
            });
        }
    }

    public void OnBtnUpdateClicked()
    {
        // TryCheckValidate returns true when a check failed, so the request path runs only when
        // every validator passed.
        if (!TryCheckValidate())
        {
            string displayName = StringClass.RemoveMultiSpace(this.displayName.text);
            // If StringClass.RemoveMultiSpace leaves an empty string, no request is sent and the
            // loading indicator is not shown.
            if (displayName != string.Empty)
            {
                DialogManager.ShowLoading(true, false);
                INF2_Request request = new INF2_Request();
                request.displayName = displayName;
                updateInfoApi.sendRequest(request);
            }
        }
    }

    public void ClearDisplayName()
    {
        displayName.text = string.Empty;
    }

    /// <summary>
    /// Returns true on the first validator whose Valid() gives a non-null result and shows that
    /// validator's error message. Returns false when all of them pass.
    /// </summary>
    bool TryCheckValidate()
    {
        int validatorCount = validators.Count;
        for (int i = 0; i < validatorCount; i++)
        {
            string sResult = validators[i].Valid();
            if (sResult != null)
            {
                DialogManager.ShowNotification(validators[i].GetErrorMessage());
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The callback is stored before the popup opens, so HandleResponse uses the one from this
    /// call.
    /// </summary>
    public void ShowDialog(UnityAction updatedCallback)
    {
        this.updatedCallback = updatedCallback;
        ShowDialog();
    }
}
