/*
 * Whenever this component is enabled, it sets the target GameObject's active state from
 * activeOnAndroid.
 */
using UnityEngine;

public class ActiveObjectPlf : MonoBehaviour
{
    public bool activeOnIOS;
    public bool activeOnAndroid;
    public GameObject target;

    void OnEnable()
    {
        target.SetActive(activeOnAndroid);
    }
}
