/*
 * Row view for one card type option in the type drop-down; bind writes the type string into title.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Views.Lobby;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class CashOutDetailTypeView : MonoBehaviour,IBindable<string>
    {
        public TextMeshProUGUI title;

        public void bind(string data, int index){
            title.text = data;
        }
    }
}
