/*
 * Shows one level entry's title and message and sets its active marker from the entry's isActive
 * flag.
 */
using Assets.Scripts.XocDia.Network.TML;
using UnityEngine;
using UnityEngine.UI;

public class LevelItemView : MonoBehaviour
{
    public Text txtMailTitle;
    public Text txtMailContent;
    public GameObject objActive;

    internal void InitData(Mail data)
    {
        txtMailTitle.text = data.title;
        txtMailContent.text = data.message;
        objActive.SetActive(data.isActive);
    }
}
