/*
 * Keeps toggle indicators in step with a ScrollSnap and can advance its pages on a timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UIPagingScrollView : MonoBehaviour
{
	private void Awake()
	{
		this.scrollSnap.onPageChange += this.PageChanged;
	}

	private void PageChanged(int currentPage)
	{
		// A page number beyond the toggle count leaves every toggle unchanged.
		if (this.navigations != null && this.navigations.Length > currentPage)
		{
			this.navigations[currentPage].isOn = true;
		}
	}

	private void LateUpdate()
	{
		if (!this.autoChange)
		{
			return;
		}
		this.currentTime += Time.deltaTime;
		// Every delayTime seconds the page advances, wrapping to 0 after the last toggle; with 3
		// toggles the sequence is 1, 2, 0. currentPage is this class's own counter and is not read
		// back from the scroll view.
		if (this.currentTime > this.delayTime)
		{
			this.currentTime = 0f;
			this.currentPage++;
			this.currentPage = ((this.currentPage >= this.navigations.Length) ? 0 : this.currentPage);
			this.scrollSnap.ChangePage(this.currentPage);
		}
	}

	public ScrollSnap scrollSnap;

	public Toggle[] navigations;

	public float delayTime = 10f;

	public bool autoChange;

	private float currentTime;

	private int currentPage;
}
