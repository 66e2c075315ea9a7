/*
 * Rebuilds a row of gift views from a list: each bind returns the previously spawned children to
 * the "GiftPool" pool, then spawns one pooled prefab per gift under parent and binds it with its
 * list index. The gift type selects both the prefab name and the component looked up on it, so
 * each prefab must carry a component named like itself that implements IBindable<Gift>.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers;
using UnityEngine;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu.Gifts
{
    public class BaseGiftView : ViewBase, IBindable<List<Gift>>
    {
        private static readonly string GiftPoolName = "GiftPool";
        public Transform parent;
        private List<Transform> childs = new List<Transform>();
        protected Point point;
        public CanvasGroup CanvasGroup;

        /// <summary>
        /// data must not be null; an empty list just leaves the row empty after the despawn.
        /// </summary>
        public void bind(List<Gift> data, int index)
        {
            DespawnAll();
            int count = data.Count;
            for (int i = 0; i < count; i++)
            {
                Gift gift = data[i];
                var child = PathologicalGames.PoolManager.Pools[GiftPoolName].Spawn(GetChildPoolName(gift.type), parent);
                IBindable<Gift> script = child.gameObject.GetComponent(GetChildPoolName(gift.type)) as IBindable<Gift>;
                script.bind(gift, i);
                childs.Add(child);
            }
        }

        private void DespawnAll()
        {
            int count = childs.Count;
            for (int i = 0; i < count; i++)
            {
                PathologicalGames.PoolManager.Pools[GiftPoolName].Despawn(childs[i], parent);
            }
            childs.Clear();
        }

        /// <summary>
        /// Types 0 and 1 have their own views; every other type uses the description view.
        /// </summary>
        private string GetChildPoolName(int giftType)
        {
            switch (giftType)
            {
                case 0:
                    return "MoneyGiftItemView";
                case 1:
                    return "MoneyKGiftItemView";
                default:
                    return "DescriptionGiftItemView";
            }
        }
    }
}
