/*
 * Shows the VIP badge sprite for a level, hiding the whole object at level 0 and using the last
 * sprite for any level above the list's size. When isUser is set, it shows the local user's level
 * on every enable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VipImageView : MonoBehaviour {

    public List<Sprite> lstVipSprite;

    public Image vipImage;
    public bool isUser;

    public void ShowVipImage(int vipLevel)
    {
        if (vipLevel == 0)
        {
            vipImage.enabled = false;
            gameObject.SetActive(false);
        }
        else if (vipLevel <= lstVipSprite.Count)
        {
            vipImage.enabled = true;
            // Levels start at 1, so level 3 uses index 2. With 3 sprites, level 5 falls to the
            // else branch and also uses index 2.
            vipImage.sprite = lstVipSprite[vipLevel-1];
            gameObject.SetActive(true);
        }
        else
        {
            vipImage.enabled = true;
            vipImage.sprite = lstVipSprite[lstVipSprite.Count - 1];
            gameObject.SetActive(true);
        }
    }

    public void OnEnable()
    {
        if (isUser)
        {
            ShowVipImage(ClientConfigs.User.vip);
        }
    }
}
