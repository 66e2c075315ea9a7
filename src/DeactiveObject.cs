/*
 * Hides objDeactive while this component is enabled and shows it again once it is disabled.
 */
using UnityEngine;

public class DeactiveObject : MonoBehaviour
{
    public GameObject objDeactive;
    private void OnEnable()
    {
        objDeactive.SetActive(false);
    }
    private void OnDisable()
    {
        objDeactive.SetActive(true);
    }
}
