/*
 * Lists exchangeable cards as CardExchangeView rows; bind clears the existing rows through
 * RemoveAll and loads the new list only after that removal completes.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class CashOutCollectionView : ContentLoaderBaseView<IAPCard,CardExchangeView>
    {
        public override void OnLoadData(){
            
        }


        public void bind(List<IAPCard> cards){
            RemoveAll(() => {
                OnResponse(cards);
            });
        }
    }
}
