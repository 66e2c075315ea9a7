/*
 * ViewBase that creates a horizontal slide helper at wake-up and forwards Show and Hide to it
 * after the base call, passing the same callback to both.
 */
using UnityEngine;
using UnityEngine.Events;

public class SimpleTranformView : ViewBase
{
    private SimpleTranformHelper simpleTranform;
    protected override void AwakeView()
    {
        base.AwakeView();

        simpleTranform = new SimpleTranformHelper(this);
        simpleTranform.AwakeView();
    }

    public override void Show(UnityAction callback = null)
    {
        base.Show(callback);
        simpleTranform.Show(callback);
    }

    public override void Hide(UnityAction callback = null)
    {
        base.Show(callback);
        simpleTranform.Hide(callback);
    }
}
