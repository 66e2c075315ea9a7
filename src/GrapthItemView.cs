using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One point of the Tai Xiu total graph, labelled with the dice total.
/// </summary>
public class GrapthItemView : MonoBehaviour
{
    public Text txtValue;

    public void SetValue(int total)
    {
        txtValue.text = total.ToString();
    }
}
