/*
 * Type drop-down for the cash-out detail form. AwakeView clears the inherited enableShowItemOnLoad
 * flag after base setup, so loaded rows wait for the menu to show. bind removes the old rows
 * before adding the new type list.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Views.Lobby;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class DropDownCashOutDetail : DropDownMenu<string,CashOutDetailTypeView>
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
