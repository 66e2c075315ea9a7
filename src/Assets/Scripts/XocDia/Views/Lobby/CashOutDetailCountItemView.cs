/*
 * Row view for one count option in the count drop-down: bind logs the value and writes the string
 * into the title text.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Views.Lobby;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class CashOutDetailCountItemView : MonoBehaviour,IBindable<string>
    {
        public TextMeshProUGUI title;

        public void bind(string data, int index){
            LogManager.LogError("bind " + data);
            title.text = data;
        }
    }
}
