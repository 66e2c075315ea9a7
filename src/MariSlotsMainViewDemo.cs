/*
 * Runs a demo slot spin. Pressing play clears each slot's effect and starts a coroutine that
 * highlights slots in turn: fast steps that speed up, a steady middle run, then slowing steps, and
 * finally a last call on the stopping slot. The isSpinning flag blocks a second spin until the
 * coroutine finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MariSlotsMainViewDemo : ViewBase
{
    public List<MariSlotsItemView> lstSlots;

    public int loop = 3;
    public float timeStart = 0.2f;
    public float offsetStart = 0.03f;
    public float minOffset = 0.015f;
    public float timeStop = 0.5f;
    public int index = 5;
    public float lifeTime = 0.15f;
    public float fadeTime = 0.05f;

    #region Public methods

    bool isSpinning = false;

    public void OnBtnPlayClicked()
    {
        if (!isSpinning)
        {
            foreach (var slot in lstSlots)
            {
                slot.StopEffect();
            }
            StartCoroutine(SpinSlots());
        }
    }

    IEnumerator SpinSlots()
    {
        isSpinning = true;
        // The three phases add up to totalStep, so the spin stops on slot index % count; for
        // example, 3 laps of 24 slots plus 5 stops on slot 5.
        var totalStep = loop * lstSlots.Count + index;
        // The int overload of Range excludes its upper bound, so there are 8 or 9 slowing steps.
        var stepToStop = UnityEngine.Random.Range(8, 10);
        var timeOffsetStop = (timeStop - minOffset) / stepToStop;

        yield return new WaitForSeconds(0.5f);

        int currentStep = 0;
        // With the defaults, (0.2 - 0.015) / 0.03 = 6.17, which truncates to 6 opening steps.
        // lstSlots is indexed by i directly here, so it needs at least that many entries.
        int startTotalStep = (int)((timeStart - minOffset) / offsetStart);

        for(int i = 0; i < startTotalStep; i++)
        {
            currentStep++;
            lstSlots[i].SelectItem(lifeTime, fadeTime);
            // The wait shrinks by offsetStart each step (0.2, 0.17, ... 0.05 with the defaults),
            // and Max keeps it from going below minOffset.
            var waitTime = timeStart - i * offsetStart;
            waitTime = Mathf.Max(waitTime, minOffset);
            yield return new WaitForSeconds(waitTime);
        }

        for(int i = 0; i < totalStep - startTotalStep - stepToStop; i++)
        {
            currentStep++;
            lstSlots[currentStep % lstSlots.Count].SelectItem(lifeTime, fadeTime);
            yield return new WaitForSeconds(minOffset);
        }

        for(int i = 0; i < stepToStop; i++)
        {
            currentStep++;
            lstSlots[currentStep % lstSlots.Count].SelectItem(lifeTime, fadeTime);
            // The wait grows by timeOffsetStop each step. With 8 steps that is (0.5 - 0.015) / 8 ≈
            // 0.061, so the waits rise from 0.015 to about 0.44.
            yield return new WaitForSeconds(minOffset + timeOffsetStop * i);
        }
        // Selects the slot that the last step landed on again, this time passing true as the extra
        // argument.
        lstSlots[currentStep % lstSlots.Count].SelectItem(lifeTime, fadeTime, true);

        // This is only reset when the coroutine runs to its end.
        isSpinning = false;
    }

    #endregion
}
