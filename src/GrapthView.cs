/*
 * Plots the recent total-point history as a line with one pooled icon per round. InitData trims
 * the list to maxHistory, dropping the oldest entries first, then starts ShowData on the shared
 * IEnumeratorHelper. ShowData returns the previous icons to the "MiniTaiXiuHistory" pool before it
 * spawns new ones. Each point's x is its index times widthOfset and its y is its dice total scaled
 * against 18.
 */
using System.Linq;
using Assets.Scripts.XocDia.Network.TXM;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine.UI.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;


public class GraphTotalBigSmall : TXMGraph
{
    public override void InitData(List<TXMHistory> data)
    {
        
    }
}

public class GraphTotalPoint : TXMGraph
{
    public UILineTextureRenderer lineRender;
    List<Transform> lstIcon = new List<Transform>();

    public override void InitData(List<TXMHistory> data)
    {
        // The list passed in is kept and trimmed in place, so the caller's list loses its oldest
        // entries too.
        this.history = data;
        while (history.Count> maxHistory)
        {
            history.RemoveAt(0);
        }

        Singleton<IEnumeratorHelper>.Instance.StartCoroutine(this.ShowData());
    }

    IEnumerator ShowData()
    {
        // Waits one frame before despawning and spawning.
        yield return null;
        DespawnIcons();
        List<Vector2> lstPoint = new List<Vector2>();
        for (int i = 0; i < history.Count; i++)
        {
            TXMHistory item = history[i];
            int total = item.result.Sum();
            // Example: with height 90, a total of 9 plots at y = 90 * 9 / 18 = 45.
            Vector2 position = new Vector2(i * widthOfset, (height * total) / (18.0f));
            ShowTaiXiuIcon(total, position);
            lstPoint.Add(position);
        }

        lineRender.Points = lstPoint.ToArray();
    }

    void DespawnIcons()
    {
        foreach(Transform t in lstIcon) {
            // Scale is reset before the icon goes back to the pool, so the next spawn starts at
            // scale one.
            t.localScale = Vector3.one;
            PoolManager.Pools["MiniTaiXiuHistory"].Despawn(t);
        }
        lstIcon.Clear();
    }

    void ShowTaiXiuIcon(int total, Vector2 point)
    {
        // Totals below 11 use the "HXiu" prefab; 11 and above use "HTai".
        string ClipName = total < 11 ? "HXiu" : "HTai";
        Transform icon = PoolManager.Pools["MiniTaiXiuHistory"].Spawn(ClipName, transform);
        icon.localScale = Vector3.one;
        icon.localPosition = point;
        icon.GetComponent<GrapthItemView>().SetValue(total);
        lstIcon.Add(icon);
    }

    
}

public class GraphTotal : TXMGraph
{
    public override void InitData(List<TXMHistory> data)
    {

    }
}
