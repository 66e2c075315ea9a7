/*
 * History list of CashOutHistory rows. bind passes the response straight to OnResponse without
 * first calling RemoveAll, unlike the card and drop-down lists.
 */
using Assets.Scripts.XocDia.Controllers.Api.CAS;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class CashOutHistoryListView : ContentLoaderBaseView<CashOutHistory,CashOutHistoryItemView>
    {
        public override void OnLoadData(){
            
        }


        public void bind(global::System.Collections.Generic.List<CashOutHistory> response){
            OnResponse(response);
        }
    }
}
