/*
 * Distinguishes a tap from a half-second hold. Pointer down shows the pressed sprite and starts a
 * 0.5 s timer on the shared coroutine helper. If the press is still active when the timer fires,
 * the long-press sprite is shown and _onLongPress runs. Otherwise pointer up stops the timer and
 * runs _onClick. Whichever path runs first clears isPressing, so one press fires at most one of
 * the two events.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UILongPressButton : MonoBehaviour, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
{
	public virtual void Awake()
	{
		this.image = base.GetComponent<Image>();
	}

	private void OnEnable()
	{
		this.SetSpriteImage(this.normalSprite);
	}

	private void SetSpriteImage(Sprite sprite)
	{
		if (this.image != null && sprite != null)
		{
			this.image.sprite = sprite;
		}
	}

	public virtual void OnPointerExit(PointerEventData e)
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// Ignored while disabled or while a press is already in progress, so a second pointer
		// cannot restart the timer.
		if (!this.isEnable || this.isPressing)
		{
			return;
		}
		this.isPressing = true;
		this.SetSpriteImage(this.pressSprite);
		// The handle is kept so that OnPointerUp can stop the same coroutine on the helper.
		this.clickCoroutine = Singleton<IEnumeratorHelper>.Instance.StartCoroutine(this.CheckingLongPress());
	}

	private IEnumerator CheckingLongPress()
	{
		yield return new WaitForSeconds(0.5f);
		this.CallbackLongPress();
		yield break;
	}

	private void CallbackLongPress()
	{
		// If pointer up already cleared isPressing, the timer fires without effect.
		if (this.isPressing)
		{
			this.isPressing = false;
			this.SetSpriteImage(this.longPressSprite);
			if (this._onLongPress != null)
			{
				this._onLongPress.Invoke();
			}
		}
	}

	internal void SetEnableButton(bool enable)
	{
		this.isEnable = enable;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (!this.isEnable)
		{
			return;
		}
		// This is only true before the timer fires; after a long press isPressing is already
		// false, so releasing raises no click.
		if (this.isPressing)
		{
			this.isPressing = false;
			Singleton<IEnumeratorHelper>.Instance.StopCoroutine(this.clickCoroutine);
			// Sprites are compared by name: the normal sprite is restored unless the long-press
			// sprite is the one currently shown.
			if (this.image != null && (this.longPressSprite == null || this.image.sprite.name != this.longPressSprite.name))
			{
				this.SetSpriteImage(this.normalSprite);
			}
			if (this._onClick != null)
			{
				this._onClick.Invoke();
			}
		}
	}

	/// <summary>
	/// Clears the press state without stopping the timer; if the timer fires while isPressing is
	/// still false, it does nothing.
	/// </summary>
	public void ResetButton()
	{
		this.isPressing = false;
		this.SetSpriteImage(this.normalSprite);
	}

	public UnityEvent _onClick;

	public UnityEvent _onLongPress;

	public Sprite normalSprite;

	public Sprite pressSprite;

	public Sprite longPressSprite;

	private Image image;

	private Coroutine clickCoroutine;

	private bool isPressing;

	private bool isEnable = true;
}
