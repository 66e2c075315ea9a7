/*
 * Sets the top-up header when shown: the visa label if the user's active config has none_iap set,
 * otherwise the Ring label in upper case.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashInView : MonoBehaviour
{
    public Text cashInText;
    void OnEnable()
    {
        if (ClientConfigs.User.activeConfig != null && ClientConfigs.User.activeConfig.none_iap)
        {
            cashInText.text = "NẠP VISA";
        }
        else
        {
            cashInText.text = "NẠP " + "Ring".ToUpper();
        }
    }
}
