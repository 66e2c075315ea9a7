/*
 * History row built on AnimatableInGroupView. Awake takes the Text component from content, and
 * bind writes the entry as the date, a hyphen, then the name.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class ExchangeHistoryView : AnimatableInGroupView, IBindable<ExchangeHistory>
    {
        private Text name;

       

        void Awake(){
            name = content.gameObject.GetComponent<Text>();
        }
        
        public void bind(ExchangeHistory data, int index){
            name.text = data.date + "-" + data.name;
        }
    }
}
