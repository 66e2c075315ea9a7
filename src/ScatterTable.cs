/*
 * Sets Title to a scatter heading on enable and restores the plain heading on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScatterTable : MonoBehaviour
{
    public Text Title;

    void OnEnable()
    {
        Title.text = "BẢNG THƯỞNG SCATTER";
    }

    void OnDisable()
    {
        Title.text = "BẢNG THƯỞNG";
    }
}
