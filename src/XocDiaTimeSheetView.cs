using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result board of the table: one mark per opened bowl, "C" for even (Chẵn) and "L" for odd (Lẻ),
/// newest last, with the even and odd counts of the rounds shown.
/// </summary>
public class XocDiaTimeSheetView : MonoBehaviour
{
    public Text txtTimeSheet;
    public Text txtCountEven;
    public Text txtCountOdd;

    /// <summary>
    /// Oldest results drop off once the board holds this many.
    /// </summary>
    public int maxResult = 40;

    private List<int> lstResult = new List<int>();

    /// <summary>
    /// result is the number of red coins (0 to 4); an even count is a win for the even side.
    /// </summary>
    public void AddToTimeSheet(int result)
    {
        lstResult.Add(result);
        while (lstResult.Count > maxResult)
        {
            lstResult.RemoveAt(0);
        }

        int countEven = 0;
        StringBuilder sheet = new StringBuilder();
        for (int i = 0; i < lstResult.Count; i++)
        {
            bool isEven = lstResult[i] % 2 == 0;
            if (isEven)
            {
                countEven++;
            }
            if (i > 0)
            {
                sheet.Append(' ');
            }
            sheet.Append(isEven ? "C" : "L");
        }

        txtTimeSheet.text = sheet.ToString();
        txtCountEven.text = countEven.ToString();
        txtCountOdd.text = (lstResult.Count - countEven).ToString();
    }
}
