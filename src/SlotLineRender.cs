/*
 * Switches a UI Image between the sprite it started with and a disabled sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotLineRender : MonoBehaviour
{
    public bool isLeft;
    public Sprite disableSprite;

    private Image image;
    private Sprite normalSprite;
    public void SetImageEnable(bool isEnable)
    {
        GetImage();
        if (isEnable)
        {
            image.sprite = normalSprite;
        }
        else
        {
            image.sprite = disableSprite;
        }
    }

    /// <summary>
    /// Caches the Image and its starting sprite only on first use, so enabling restores that
    /// starting sprite.
    /// </summary>
    private void GetImage()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
            normalSprite = image.sprite;
        }
    }
}
