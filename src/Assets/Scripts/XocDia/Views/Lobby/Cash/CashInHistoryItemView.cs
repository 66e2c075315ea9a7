/*
 * Renders one cash-in history record: both amounts, a creation time converted from Unix time, and
 * a label and color chosen by record type. OnClick hands the bound record to callback once one has
 * been bound.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using Core.Utilities;

namespace Assets.Scripts.XocDia.Views.Lobby.Cash
{
	public class CashInHistoryItemView : MonoBehaviour, IBindable<CashInHistory>
	{
		public TextMeshProUGUI type;
		public TextMeshProUGUI amount;
		public TextMeshProUGUI money;
		public TextMeshProUGUI day;

		public UnityAction<CashInHistory> callback;

		private CashInHistory data;

		/// <summary>
		/// Components are written on a 0–255 scale and divided by 255 into Unity's 0–1 range; the
		/// last two entries are identical.
		/// </summary>
		private readonly Color[] colors = new Color[] {
			new Color(31, 134, 42, 255) / 255,
			new Color(25, 173, 132, 255) / 255,
			new Color(42, 90, 139, 255) / 255,
			new Color(42, 90, 139, 255) / 255
		};

		public void OnClick()
		{
			if (callback != null && data != null)
			{
				callback(data);
			}
		}

		public void bind(CashInHistory data, int index)
		{
			this.data = data;
			amount.text = StringClass.FormatFormMoney(data.amount);
			money.text = StringClass.FormatFormMoney(data.money);
			DateTime dateTime = DateTimeUtils.FromUnixTime(data.created);
			// hh is the 12-hour clock without AM/PM, so 14:05 shows as 02:05; the date follows
			// inside a color tag.
			day.text = dateTime.ToString("hh:mm") + " <color=#B50000FF>" + dateTime.ToString("dd/MM/yyyy") + "</color>";
			// Types above 3 leave the label text from the previous bind.
			switch(data.type)
			{
				case 0:
					type.text = "Viettel";
					break;
				case 1:
					type.text = "Vina";
					break;
				case 2:
					type.text = "Mobifone";
					break;
				case 3:
					type.text = "Visa";
					break;
			}
			type.color = getTextColor(data.type);
		}

		private Color getTextColor(int type)
		{
			// Types past the end of colors fall back to the first entry; for example, type 5 gets
			// colors[0].
			if(type > colors.Length - 1)
			{
				return colors[0];
			}
			return colors[type];
		}
	}
}
