/*
 * One row in the exchange list. bind shows the entry's money and value and keeps the entry, and a
 * click passes that entry to the action that the owning list assigned.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;

namespace Assets.Scripts.XocDia.Views.Lobby.Cash
{
	public class CashInExchangeItemView : MonoBehaviour, IBindable<MenhGia>
	{
		public TextMeshProUGUI money;
		public TextMeshProUGUI moneyKhoa;

		private MenhGia data;

		public UnityAction<MenhGia> action;

		public void bind(MenhGia data, int index)
		{
			this.data = data;
			money.text = StringClass.FormatFormMoney(data.money);
			moneyKhoa.text = StringClass.FormatFormMoney(data.value);
		}

		public void OnBtnClick()
		{
			// With no action assigned, a click does nothing.
			if (action != null)
			{
				action(data);
			}
		}
	}
}
