/*
 * Base for pooled, animated lists, where T is the item data and R is the bindable component on
 * each spawned row. OnResponse hands a batch to add, which appends the data, spawns one pooled row
 * per item under parent, binds it, hooks its UICallbackButton and starts it at zero scale. The new
 * rows then scale in one after another, 0.02 s apart, and RemoveAll, Show and Hide replay the same
 * staggered tweens. data and childs are kept in step by index, which is how a clicked row is
 * mapped back to its item for itemClickCallback.
 */
using System;
using Assets.Scripts.XocDia.Controllers;
using Core.Utilities;
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Views.Lobby{
    public abstract class ContentManagement<T, R> : ViewBase where R : IBindable<T>{
        /// <summary>
        /// Seconds InitOnAwake waits before its first load.
        /// </summary>
        public float delayInitData = 0.3f;


        /// <summary>
        /// poolName selects the PoolManager pool, and childPoolName selects the prefab spawned from
        /// it for every row.
        /// </summary>
        public string poolName;
        public string childPoolName;

        public Transform parent;

        public GameObject loading;

        private LayoutGroup groupLayoutParent;

        public delegate void OnItemClick(T obj, int index);
        
        public OnItemClick itemClickCallback;

        protected override void AwakeView() {
            base.AwakeView();
            groupLayoutParent = parent.GetComponent<LayoutGroup>();
        }

        /// <summary>
        /// Loads only when nothing has been added yet, so existing rows are not duplicated.
        /// </summary>
        private IEnumerator InitOnAwake(){
            yield return new WaitForSeconds(delayInitData);
            if (data.Count == 0){
                LoadData();
            }
        }

        /// <summary>
        /// Shows the optional loading object, then lets the subclass fetch; OnResponse hides it
        /// again.
        /// </summary>
        public void LoadData(){
            if (loading != null){
                loading.SetActive(true);
            }

            OnLoadData();
        }

        public abstract void OnLoadData();


        /// <summary>
        /// data and childs grow together in add and are cleared together in DespawnAll, so
        /// childs[i] is the row for data[i].
        /// </summary>
        public List<T> data = new List<T>();
        protected List<Transform> childs = new List<Transform>();

        /// <summary>
        /// When false, add leaves new rows at zero scale, and they appear only through a later
        /// Show.
        /// </summary>
        protected bool enableShowItemOnLoad = true;

        public virtual void OnResponse(List<T> data){
            if (loading != null){
                loading.SetActive(false);
            }
            
            add(data);
        }

        public void add(List<T> data){
            this.data.AddRange(data);
            int size = data.Count;
            // offset is the row count before this batch, so only the new rows are animated. For
            // example, with 5 rows and 3 new items, ShowData runs over rows 5 to 7.
            int offset = childs.Count;
            LogManager.LogError("offset " + offset);
            for (int i = 0; i < size; i++){
               var t = PoolManager.Pools[poolName].Spawn(childPoolName, parent);
                t.transform.SetAsLastSibling();
                var script = t.GetComponent<R>();
                if (script != null){
                    // The index given to bind and OnBindChildView is the position within this
                    // batch, not within the whole list.
                    script.bind(data[i],i);
                    OnBindChildView(t, i, data[i], script);
                }

                var b = t.gameObject.GetComponent<UICallbackButton>();
                if (b != null){
                    // Removing the handler before adding it keeps a reused pooled row from holding
                    // it twice.
                    b._onClick -= OnItemViewClicked;
                    b._onClick += OnItemViewClicked;
                }

                prepareShow(t);
                childs.Add(t);
            }

            if (enableShowItemOnLoad){
                Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowData(offset, childs.Count));
            }
        }


        protected virtual void OnBindChildView(Transform child, int index, T data, R script){
            
        }

        /// <summary>
        /// Finds the clicked row's position in childs and uses it to read the matching item from
        /// data.
        /// </summary>
        void OnItemViewClicked(UICallbackButton script, Transform transform){
            int index = childs.IndexOf(transform);
            T obj = this.data[index];
            if (itemClickCallback != null){
                itemClickCallback(obj, index);
            }
        }
        
        

        /// <summary>
        /// Hides all rows, despawns them, then runs callback; with no rows the callback runs at
        /// once.
        /// </summary>
        public void RemoveAll(UnityAction callback = null){
            if (childs.Count > 0){
                Singleton<IEnumeratorHelper>.Instance.StartCoroutine(HideData(0, childs.Count, () => {
                    DespawnAll();
                    if (callback != null){
                        callback.Invoke();
                    }
                }));
            }
            else{
                if (callback != null){
                    callback.Invoke();
                }
            }
        }

        /// <summary>
        /// Returns every row to the pool and empties both lists.
        /// </summary>
        public void DespawnAll(){
            int count = childs.Count;
            for (int i = 0; i < count; i++){
                PoolManager.Pools[poolName].Despawn(childs[i], parent);
            }

            childs.Clear();
            data.Clear();
        }

        /// <summary>
        /// The callback is attached only to the last row's tween, so it fires once, when the final
        /// row finishes; with no rows it never fires.
        /// </summary>
        IEnumerator ShowData(int offset, int end, UnityAction callback = null){
            int size = end - offset;
            for (int i = 0; i < size; i++){
                Transform child = childs[offset];
                OnShowItem(child, offset, i == size - 1 ? callback : null);
                offset++;
                yield return new WaitForSeconds(0.02f);
            }
        }
        
        IEnumerator HideData(int offset, int end, UnityAction callback = null){
            int size = end - offset;
            for (int i = offset; i < size; i++){
                Transform child = childs[offset];
                OnHideItem(child, offset, i == size - 1 ? callback : null);
                offset++;
                yield return new WaitForSeconds(0.02f);
            }
        }
        
        /// <summary>
        /// Scales the row from full size down to zero with an InBack ease, then sets the scale to
        /// zero once the tween completes.
        /// </summary>
        protected virtual void OnHideItem(Transform child, int offset, UnityAction callback = null){
            prepareHideItem(child);
            child.DOScale(Vector2.zero, EffectConfigs.TransformViewDuration).SetEase(Ease.InBack).OnComplete(() => {
                afterHideItem(child);
                if (callback != null){
                    callback();
                }
            });
        }

        protected virtual void OnShowItem(Transform child, int offset, UnityAction callback = null){
            prepareShow(child);
            child.DOScale(Vector2.one, EffectConfigs.TransformViewDuration).SetEase(Ease.OutBack).OnComplete(() => {
                if (callback != null){
                    callback();
                }
            });
        }

        protected virtual void prepareShow(Transform child){
            child.localScale = Vector2.zero;
        }
        
        protected virtual void prepareHideItem(Transform child){
            child.localScale = Vector2.one;
        }
        
        protected virtual void afterHideItem(Transform child){
            child.localScale = Vector2.zero;
        }
        /// <summary>
        /// Kills running tweens on each row before resetting its scale, so an unfinished hide
        /// cannot fight the new show.
        /// </summary>
        public override void Show(UnityAction callback = null){
            int size = childs.Count;
            if (size == 0){
                if (callback != null){
                    callback();
                }

                return;
            }
            for (int i = 0; i < size; i++){
                Transform t = childs[i];
                DOTween.Kill(t);
                prepareShow(t);
            }

            StartCoroutine(ShowData(0, childs.Count, callback));
        }

        /// <summary>
        /// An empty list with a callback returns at once; otherwise every row restarts its hide
        /// animation from full scale.
        /// </summary>
        public override void Hide(UnityAction callback = null){
            int size = childs.Count;
            if (size == 0 && callback != null){
                callback();
                return;
            }
            for (int i = 0; i < size; i++){
                Transform t = childs[i];
                DOTween.Kill(t);
                prepareHideItem(t);
            }
            StartCoroutine(HideData(0, childs.Count, callback));
        }
    }
}
