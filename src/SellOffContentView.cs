/*
 * Content view whose title is the fixed string SellOffContentView.
 */
using UnityEngine;

public class SellOffContentView : BaseContentView
{
    public override string GetContentTitle()
    {
        return "SellOffContentView";
    }
}
