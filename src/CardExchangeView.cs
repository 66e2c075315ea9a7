/*
 * Binds an IAPCard by writing its formatted value into the name label; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Controllers.Entity;

public class CardExchangeView : MonoBehaviour, IBindable<IAPCard>
{
	public RectTransform CardContent;
	public Text name;

	public void bind(IAPCard data, int index)
	{
		this.name.text = StringClass.FormatFormMoney(data.value) + string.Empty;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
