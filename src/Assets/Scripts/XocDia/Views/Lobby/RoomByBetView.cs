/*
 * Shows one bet tile: the bet amount in short money format, a lock icon for type 1, and an icon
 * sprite picked by name. A click hands the stored bet amount to the callback given at bind time.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class RoomByBetView : MonoBehaviour, IBindable<RoomByBet>
    {
        public TextMeshProUGUI txtMoney;
        public List<Sprite> sprites;
        public Image icon;
        public Image lockIcon;
        private UnityAction<long> roomClickCallback;
        private long betMoney;

        public void OnRoomClicked()
        {
            if (roomClickCallback != null)
            {
                roomClickCallback(betMoney);
            }
        }

        public void bind(RoomByBet data, int index, UnityAction<long> roomClickCallback)
        {
            this.roomClickCallback = roomClickCallback;

            betMoney = data.bet;
            txtMoney.text = StringClass.FormatShortMoney(data.bet);

            // The lock is shown only for type 1.
            lockIcon.gameObject.SetActive(data.type == 1);

            int size = sprites.Count;
            for (int i = 0; i < size; i++)
            {
                // Sprites are matched by asset name against the bet written as a plain number,
                // e.g. a bet of 500 uses the sprite named "500". With no match, the last sprite is
                // the fallback, so sprites must not be empty.
                if (sprites[i].name == data.bet.ToString())
                {
                    icon.sprite = sprites[i];
                    return;
                }
            }

            icon.sprite = sprites[sprites.Count - 1];
        }

        public void bind(RoomByBet data, int index)
        {
        }
    }
}
