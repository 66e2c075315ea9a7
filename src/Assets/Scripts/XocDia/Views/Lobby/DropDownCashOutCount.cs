/*
 * Count drop-down for the cash-out detail form. AwakeView clears the inherited
 * enableShowItemOnLoad flag after base setup, so added rows do not animate in on load. bind
 * removes the old rows before adding the new list.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Views.Lobby;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class DropDownCashOutCount : DropDownMenu<string,CashOutDetailCountItemView>
    {

        protected override void AwakeView(){
            base.AwakeView();
            enableShowItemOnLoad = false;
        }

        public override void OnLoadData(){
            
        }


        public void bind(List<string> data){
            RemoveAll(() => {
                OnResponse(data);    
            });
        }
    }
}
