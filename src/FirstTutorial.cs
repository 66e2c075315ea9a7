/*
 * Keeps the page toggles and the Next/Finish buttons in step with a scroll-snap carousel. On each
 * page change only that page's toggle is on. Only the last page shows Finish instead of Next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class FirstTutorial : MonoBehaviour
{
    public ScrollSnap scrollSnap;
    public List<Toggle> lstToggle;
    public GameObject btnNext;
    public GameObject btnFinish;

    private void Awake()
    {
        scrollSnap.onPageChange += OnPageChanged;    
    }

    private void OnPageChanged(int page)
    {
        foreach(var item in lstToggle)
        {
            item.isOn = false;
        }

        // A page number past the toggles leaves them all off.
        if(page < lstToggle.Count)
        {
            lstToggle[page].isOn = true;
        }

        if(page == lstToggle.Count - 1)
        {
            btnNext.SetActive(false);
            btnFinish.SetActive(true);
        }
        else
        {
            btnNext.SetActive(true);
            btnFinish.SetActive(false);
        }
    }
}
