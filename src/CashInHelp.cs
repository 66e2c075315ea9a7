/*
 * Stores the toggle state in ClientConfigs.DontShowCashInHelp, which CashInContentView.Show checks
 * before opening the help popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers;

public class CashInHelp : MonoBehaviour
{
	public UnityEngine.UI.Toggle dontShowToday;

	public void OnToggleChange()
	{
		ClientConfigs.DontShowCashInHelp = dontShowToday.isOn;
	}
}
