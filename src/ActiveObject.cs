/*
 * Shows or hides GameObjects according to boolean feature switches read from
 * ServerConfigs.ActiveConfig. Each component picks one switch through activeConfig. When the
 * component is enabled, OnEnable turns that switch into a flag. It applies the flag to every
 * object in lstObject, or to the component's own GameObject when the list is null or empty. The
 * static UpdateState lets callers re-run that check on every ActiveObject in the scene, or hide
 * their listed objects, after the switches change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActiveObject : MonoBehaviour
{
    /// <summary>
    /// Chooses which switch OnEnable reads; a few values combine two switches, as shown in the
    /// switch below.
    /// </summary>
    public ActiveConfigEnum activeConfig;
    /// <summary>
    /// Objects to toggle; leave it null or empty to toggle this component's own GameObject instead.
    /// </summary>
    public List<GameObject> lstObject;

    void OnEnable()
    {
        // Stays false for any activeConfig value that the switch does not handle, which hides the
        // targets.
        bool isActive = false;
        switch (activeConfig)
        {
            case ActiveConfigEnum.vip:
                isActive = ServerConfigs.ActiveConfig.vip;
                break;
            case ActiveConfigEnum.cashout:
                isActive = ServerConfigs.ActiveConfig.cashout;
                break;
            case ActiveConfigEnum.money_k:
                isActive = ServerConfigs.ActiveConfig.money_k;
                break;
            case ActiveConfigEnum.ex_money:
                isActive = ServerConfigs.ActiveConfig.ex_money;
                break;
            case ActiveConfigEnum.level:
                isActive = ServerConfigs.ActiveConfig.level;
                break;
            case ActiveConfigEnum.mission_tab:
                isActive = ServerConfigs.ActiveConfig.mission_tab;
                break;
            case ActiveConfigEnum.iap:
                isActive = ServerConfigs.ActiveConfig.iap;
                break;
            case ActiveConfigEnum.none_iap:
                isActive = ServerConfigs.ActiveConfig.none_iap;
                break;
            case ActiveConfigEnum.mail_cashout:
                isActive = ServerConfigs.ActiveConfig.mail_cashout;
                break;
            case ActiveConfigEnum.support:
                isActive = ServerConfigs.ActiveConfig.support;
                break;
            case ActiveConfigEnum.popup_mission:
                isActive = ServerConfigs.ActiveConfig.popup_mission;
                break;
            case ActiveConfigEnum.popup_ads:
                isActive = ServerConfigs.ActiveConfig.popup_ads;
                break;
            case ActiveConfigEnum.notify:
                isActive = ServerConfigs.ActiveConfig.notify;
                break;
            // The card and SMS cases also need none_iap, and the cashout_bank, cashout_card and
            // daily cases also need cashout. For example, cashout_bank true with cashout false
            // yields false.
            case ActiveConfigEnum.cashin_card:
                isActive = (ServerConfigs.ActiveConfig.cashin_card && ServerConfigs.ActiveConfig.none_iap);
                break;
            case ActiveConfigEnum.cashin_sms:
                isActive = (ServerConfigs.ActiveConfig.cashin_sms && ServerConfigs.ActiveConfig.none_iap);
                break;
            case ActiveConfigEnum.cashout_bank:
                isActive = (ServerConfigs.ActiveConfig.cashout_bank && ServerConfigs.ActiveConfig.cashout);
                break;
            case ActiveConfigEnum.cashout_card:
                isActive = (ServerConfigs.ActiveConfig.cashout_card && ServerConfigs.ActiveConfig.cashout);
                break;
            case ActiveConfigEnum.daily:
                isActive = (ServerConfigs.ActiveConfig.daily && ServerConfigs.ActiveConfig.cashout);
                break;
        }

        // When the fallback hides this GameObject, Unity will not call OnEnable again until
        // something re-activates it, which is why UpdateState calls OnEnable directly.
        if (lstObject != null && lstObject.Count > 0)
        {
            for (int i = 0; i < lstObject.Count; i++)
            {
                lstObject[i].SetActive(isActive);
            }
        }
        else
        {
            gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Hides only the objects in lstObject and never falls back to this GameObject, so lstObject
    /// must be assigned before this is called.
    /// </summary>
    public void HideObject()
    {
        for (int i = 0; i < lstObject.Count; i++)
        {
            lstObject[i].SetActive(false);
        }
    }

    /// <summary>
    /// Reapplies or hides after the switches change. FindObjectsOfType includes inactive objects here,
    /// so self-hidden ones are reached too.
    /// </summary>
    public static void UpdateState(bool isActive = true)
    {
        ActiveObject[] objects = UnityEngine.Object.FindObjectsOfType<ActiveObject>(true);
        foreach (ActiveObject o in objects)
        {
            // True re-evaluates each component's switch through OnEnable; false hides the listed
            // objects whatever the switches say.
            if (isActive)
            {
                o.OnEnable();
            }
            else
            {
                o.HideObject();
            }
        }
    }
}
