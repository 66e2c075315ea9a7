/*
 * Shows one payment option as two labels, filled in bindData from the option's type and id; the
 * IBindable bind method is left empty. In Awake the view subscribes UpdateVip to VIP broadcasts,
 * so a type 3 option re-renders its price when the VIP state changes.
 */
using UnityEngine;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using TMPro;
using Assets.Scripts.XocDia.Controllers.Api.TRA.Response;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby.Cash
{
	public class CardTypeView : MonoBehaviour, IBindable<CardType>
	{
		public TextMeshProUGUI cardType;
		public TextMeshProUGUI cardName;

		private CardType data;

		private void UpdateVip(int vipLevel)
		{
			if (gameObject.activeSelf && data.type == 3)
			{
				// Reads the current user's vip field, not the broadcast argument: any vip above
				// zero shows kimVip, and zero shows kim.
				cardName.text = StringClass.FormatFormMoney(ClientConfigs.User.vip > 0 ? data.kimVip : data.kim) + " Ring";
			}
		}

		void Awake()
		{
			Broadcast.RegisterUpdateVip(gameObject, new UnityAction<int>(UpdateVip));
		}

		public void bind(CardType data, int index)
		{
			
		}

		public void bindData(CardType data, int index)
		{
			LogManager.LogError("CardTypeView bindData: " + index);
			this.data = data;
			if (data.type == 0)
			{
				cardType.text = "Nạp kim";
				// Ids outside 0–2 leave cardName with whatever text it already held.
				switch (data.id)
				{
					case 0:
						cardName.text = "Viettel";
						break;
					case 1:
						cardName.text = "Vinaphone";
						break;
					case 2:
						cardName.text = "Mobifone";
						break;
				}
			}

			// Type 1 and any other unlisted type match no branch and leave both labels unchanged.
			if (data.type == 2)
			{
				cardType.text = "Nhắn tin";
				cardName.text = "SMS";
			}

			if (data.type == 3)
			{
				cardType.text = data.name;
				cardName.text = StringClass.FormatFormMoney(ClientConfigs.User.vip > 0 ? data.kimVip : data.kim) + " Ring";
			}
		}

		void OnDestroy()
		{
			// Releases assets that are no longer referenced once this view is destroyed.
			Resources.UnloadUnusedAssets();
		}
	}
}
