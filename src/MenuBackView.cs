using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Behaviour with empty Unity callbacks.
/// </summary>
public class MenuBackView : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
