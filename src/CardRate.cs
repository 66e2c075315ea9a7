using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the card rate table: face value and the amount received. Every other row, starting
/// with the first, has a background.
/// </summary>
public class CardRate : MonoBehaviour
{
    public Text txtPrice;
    public Text txtReceive;
    public GameObject objBackground;

    public void Setup(int index, string price, string receive)
    {
        txtPrice.text = price;
        txtReceive.text = receive;
        objBackground.SetActive(index % 2 == 0);
    }
}
