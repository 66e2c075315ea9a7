/*
 * Opens a profile panel for one dog. It shows only the dog model and index icon at the dog's
 * index, plays that model's run animation, and fills the stat texts with one decimal each. Both
 * stats graphs are drawn at the end of the frame.
 */
using Assets.Scripts.XocDia.Network.DRG;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DogProfileView : MonoBehaviour
{
    public List<Animator> lstDog;
    public List<GameObject> lstIconIndex;
    public Text txtDogName;

    public StatsGraphView dogStatsGraphFill;
    public StatsGraphView dogStatsGraphLine;
    public Text txtStatsAverage;
    public Text txtTotalWin;
    public Text txtSpeed;
    public Text txtStamina;
    public Text txtStrength;
    public Text txtAccuration;
    public Text txtControl;
    internal void ShowDogInfo(Dog data)
    {
        // The object is activated first because StartCoroutine further down needs an active
        // GameObject.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // Every model and icon is hidden so that only the entry at data.index stays on. data.index
        // must be a valid index in both lists.
        for (int i = 0; i < lstDog.Count; i++)
        {
            lstDog[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < lstIconIndex.Count; i++)
        {
            lstIconIndex[i].SetActive(false);
        }
        lstDog[data.index].gameObject.SetActive(true);
        // "run" is played on layer 0 from its current state.
        lstDog[data.index].Play("run", 0);
        lstIconIndex[data.index].SetActive(true);

        txtDogName.text = data.dogName;
        // winHistory is shown with plain ToString, with no number formatting.
        txtTotalWin.text = data.winHistory.ToString();
        txtStatsAverage.text = data.avg.ToString("0.0");
        txtSpeed.text = data.speed.ToString("0.0");
        txtStamina.text = data.stamina.ToString("0.0");
        txtStrength.text = data.strength.ToString("0.0");
        txtAccuration.text = data.acceleration.ToString("0.0");
        txtControl.text = data.control.ToString("0.0");
        StartCoroutine(DrawGraph(data));
    }

    private IEnumerator DrawGraph(Dog data)
    {
        // The graphs are set only at the end of the current frame, after the panel activated above
        // has gone through that frame's layout.
        yield return new WaitForEndOfFrame();
        dogStatsGraphFill.SetData(data);
        dogStatsGraphLine.SetData(data);
    }
}
