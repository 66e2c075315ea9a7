using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class SubContentTitleView : ViewBase
{
    protected bool show;
    public TextMeshProUGUI text;

    protected override void AwakeView()
    {
    }

    public void SetTitle(string title)
    {
        text.text = title;
    }

    private void Start()
    {
    }

    public virtual void OnMainContentChange(string title)
    {
        Debug.LogError("Top panel view update title: " + title);

        // A real title is written and the bar is shown; an empty title hides it.
        if (!string.IsNullOrEmpty(title))
        {
            text.text = title;
            Show();
            return;
        }

        Hide();
    }
}
