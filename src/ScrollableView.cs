/*
 * Generic virtualized vertical list. Items of type T are bound to pooled child views that carry an
 * R component, and only enough children to cover the parent's height are spawned. Children are
 * positioned by hand: local y grows with the data index, and the visible range runs from 0 to the
 * parent's rect height. Pointer events drag the children, a VelocityTracker turns the drag into a
 * fling speed on release, and Update advances a ScrollClampInfo fling and a ScrollInfo snap each
 * frame. moveChilds recycles children at both edges, and clamp damps motion past either end of the
 * data.
 */
using Assets.Scripts.XocDia.Controllers;
using DG.Tweening;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// R must bind a T item together with its data index.
/// </summary>
public abstract class ScrollableView<T, R> : ViewBase, IPointerDownHandler, IDragHandler, IPointerUpHandler
    where R : IBindable<T>
{
    /// <summary>
    /// The container the children are spawned under. Its RectTransform height defines the visible
    /// range.
    /// </summary>
    public Transform parent;
    /// <summary>
    /// An optional indicator, shown from LoadData until OnResponse.
    /// </summary>
    public GameObject loading;
    public bool addItemOnBottom = true;
    private LayoutGroup groupLayoutParent;
    /// <summary>
    /// The click callback receives the item and its index within childs, not its data index.
    /// </summary>
    public delegate void OnItemClick(T obj, int index);
    public OnItemClick itemClickCallback;
    /// <summary>
    /// The PoolManager pool and prefab names used for every spawn and despawn.
    /// </summary>
    public string poolName;
    public string childPoolName;
    public float delayInitData = 0.3f;
    /// <summary>
    /// The vertical screen distance, in pixels, that the pointer must travel from the press before
    /// a drag starts moving children.
    /// </summary>
    public float TRIGGER = 10f;
    /// <summary>
    /// The overscroll distance at which clamp's damping factor reaches zero. Halfway there, at
    /// CLAMP/2, the factor is 0.5.
    /// </summary>
    public float CLAMP = 60f;
    /// <summary>
    /// The snap speed for a distance of one full parent height. Shorter snaps scale down linearly,
    /// so every snap lasts about height/1500 s. For example, a height of 750 gives 0.5 s.
    /// </summary>
    float defaultSpeed = 1500f;

    protected override void AwakeView()
    {
        base.AwakeView();
        // parentTransformRect must be cached before any fill, because fillDown, clamp and
        // moveChilds all read its height.
        groupLayoutParent = parent.GetComponent<LayoutGroup>();
        parentTransform = parent.GetComponent<Transform>();
        parentTransformRect = parent.GetComponent<RectTransform>();
    }

    /// <summary>
    /// After delayInitData seconds, this loads data only if none has arrived yet.
    /// </summary>
    IEnumerator InitOnAwake()
    {
        yield return new WaitForSeconds(delayInitData);

        if (data.Count == 0)
        {
            LoadData();
        }
    }
    /// <summary>
    /// The full item list. The children show a window of it that starts at position.
    /// </summary>
    public List<T> data = new List<T>();
    /// <summary>
    /// Spawned children in data order, so childs[i] shows data[position + i].
    /// </summary>
    protected List<Transform> childs = new List<Transform>();

    /// <summary>
    /// Subclasses start fetching here and later pass the results to OnResponse.
    /// </summary>
    public abstract void OnLoadData();

    public void LoadData()
    {
        if (loading != null)
            loading.SetActive(true);
        OnLoadData();
    }

    public virtual void OnResponse(List<T> data)
    {
        if (loading != null)
            loading.SetActive(false);
        add(data);
    }

    /// <summary>
    /// Appends to data; with no children the first item is laid at y = 0 and the viewport is filled
    /// both ways, otherwise filling resumes below the last child. An empty list with no children
    /// adds nothing.
    /// </summary>
    public void add(List<T> data)
    {
        int childNumber = childs.Count;
        this.data.AddRange(data);
        int addNumber = data.Count;
        if (childs.Count == 0 && addNumber > 0)
        {
            Transform child = addChild(data[0], 0, 0, true);
            fillUp(child, -1);
            fillDown(child, 1);
        }
        else if (childs.Count > 0)
        {
            // With children present, filling resumes from the data index just after the window.
            // Example: with position 4 and 6 children it starts at 10.
            Transform child = childs[childNumber - 1];
            fillDown(child, position + childNumber);
        }
    }

    /// <summary>
    /// With no children, one child is placed at y 0 and nothing else is filled.
    /// </summary>
    public void add(T item)
    {
        int childNumber = childs.Count;
        data.Add(item);
        int addNumber = data.Count;
        if (childs.Count == 0)
        {
            Transform child = addChild(item, 0, 0, true);
        }
        else
        {
            Transform child = childs[childNumber - 1];
            // The new item is placed under the last child only if that spot is still inside the
            // parent's height.
            fillDown(child, data.Count - 1);
        }
    }
    /// <summary>
    /// Adds children above child for index, index - 1 and so on, stopping once the topmost child's
    /// y is no longer above 0 or data index 0 has been placed. Callers adjust position themselves.
    /// Example: with the first child at y 30 and a height of 100, one child is added at -70.
    /// </summary>
    private void fillUp(Transform child, int index)
    {
        float offset = child.localPosition.y;
        while (index >= 0)
        {
            if (offset <= 0) break;
            Transform upChild = addChild(data[index], index, offset, false);
            offset = upChild.transform.localPosition.y;
            index--;
        }
    }
    /// <summary>
    /// Adds children below child, starting at data index index and placing each one at the running
    /// bottom edge, until that edge reaches the parent's height or the data runs out. Example: a
    /// child at y 0 with height 100 and a parent of 350 gets children at 100, 200 and 300, and then
    /// the edge at 400 stops the loop.
    /// </summary>
    private void fillDown(Transform child, int index)
    {
        float offset = child.localPosition.y + child.GetComponent<RectTransform>().rect.height;
        while (index < data.Count)
        {
            if (offset >= parentTransformRect.rect.height) break;
            Transform downChild = addChild(data[index], index, offset, true);
            offset += downChild.GetComponent<RectTransform>().rect.height;
            index++;
        }
    }
    /// <summary>
    /// Spawns one child from the pool, then lays it out, binds it and registers it. down appends it
    /// to childs, while up inserts it at the front, so childs stays in data order.
    /// </summary>
    private Transform addChild(T data, int index, float offset, bool down)
    {

        Transform child = PoolManager.Pools[poolName].Spawn(childPoolName, parent);
        OnLayOutChild(child, offset, down);
        child.transform.SetAsLastSibling();
        R script = child.GetComponent<R>();
        if (script != null)
        {
            script.bind(data, index);
            OnBindChildView(child, index, data, script);
        }

        Assets.Scripts.XocDia.Views.Lobby.UICallbackButton buttonScript =
            child.gameObject.GetComponent<Assets.Scripts.XocDia.Views.Lobby.UICallbackButton>();
        if (buttonScript != null)
        {
            // Removing the handler before adding it keeps a single OnItemViewClicked subscription
            // on a reused pooled child, rather than one more per spawn.
            buttonScript._onClick -=
                new UnityEngine.Events.UnityAction<Assets.Scripts.XocDia.Views.Lobby.UICallbackButton, Transform>(
                    OnItemViewClicked);
            buttonScript._onClick +=
                new UnityEngine.Events.UnityAction<Assets.Scripts.XocDia.Views.Lobby.UICallbackButton, Transform>(
                    OnItemViewClicked);
        }

        // The scale is zeroed here, and OnShowItem below tweens it back to one.
        prepareShow(child);
        if (down)
        {
            childs.Add(child);
        }
        else
        {
            childs.Insert(0, child);
        }
        OnShowItem(child, index);
        return child;
    }

    /// <summary>
    /// A scratch vector reused for every localPosition write.
    /// </summary>
    Vector2 tmp = new Vector2();
    private void OnLayOutChild(Transform child, float offset, bool down)
    {
        // Down places the child's y at offset. Up places it one height higher, so that y + height
        // equals offset. Example: offset 30 and height 100 give y -70.
        if (down == true)
        {
            tmp.Set(0, offset);
            child.localPosition = tmp;

        }
        else
        {
            tmp.Set(0, offset - child.GetComponent<RectTransform>().rect.height);
            child.localPosition = tmp;
        }
    }
    private float offsetScroll;
    /// <summary>
    /// A press stops any fling or snap and restarts velocity tracking. drag stays false until
    /// TRIGGER is passed.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        initX = lastX = eventData.position.x;
        initY = lastY = eventData.position.y;
        drag = false;
        scrollInfo.clear();
        scrollClampInfo.clear();
        vTracker.reset();
    }

    public bool isScrolling()
    {
        return !scrollInfo.finish && !scrollClampInfo.finish;
    }
    /// <summary>
    /// Collects drag deltas between press and release to estimate the fling speed.
    /// </summary>
    private VelocityTracker vTracker = new VelocityTracker();
    public void OnDrag(PointerEventData eventData)
    {
        // The event that crosses TRIGGER does not move anything. Example: with a press at y 200,
        // an event at 215 starts the drag, and the next one at 230 moves the children by 15.
        if (drag == false)
        {
            if (Math.Abs(eventData.position.y - initY) > TRIGGER)
            {
                drag = true;
            }
        }
        else
        {
            float move = eventData.position.y - lastY;
            move = clamp(move);
            moveChilds(move);
            vTracker.add(0, move);
        }

        lastX = eventData.position.x;
        lastY = eventData.position.y;
    }

    /// <summary>
    /// Damps motion past either end. At position 0, a gap above the first child scales a move
    /// toward higher y by (CLAMP - gap) / CLAMP. Example: with CLAMP 60 and a gap of 30 the factor
    /// is 0.5, so a move of 10 becomes 5. Beyond CLAMP the factor turns negative.
    /// </summary>
    float clamp(float move)
    {
        // Returning 0 for an empty list keeps moveChilds from looking up children that do not
        // exist.
        if (childs.Count == 0) return 0;
        Transform first = childs.ElementAt(0);
        Transform last = childs.ElementAt(childs.Count - 1);
        if (move > 0)
        {
            if (position == 0)
            {
                if (first.localPosition.y > 0)
                {
                    var after = (CLAMP - first.localPosition.y) / CLAMP;
                    move *= after;
                    // Only the fling reaches this with drag false. Once damping hits half, the
                    // fling ends and finishScroll snaps back.
                    if (after <= 0.5f && !drag)
                    {
                        finishScroll();
                    }
                }
            }
        }
        else if (move < 0)
        {
            // At the end of the data, the gap is measured between the last child's bottom edge and
            // the parent's height.
            if (position + childs.Count >= data.Count)
            {
                if (last.localPosition.y + last.GetComponent<RectTransform>().rect.height <
                 parentTransformRect.rect.height)
                {
                    var after = (CLAMP - (parentTransformRect.rect.height - last.localPosition.y - last.GetComponent<RectTransform>().rect.height)) / CLAMP;
                    move *= after;
                    if (after <= 0.5f && !drag)
                    {
                        finishScroll();
                    }
                }
            }
        }
        return move;
    }

    public void OnPointerUp(PointerEventData eventData)
    {

        // Speed is in pixels per millisecond, as computed by VelocityTracker.
        Vector2 speed = vTracker.compute();
        drag = false;
        if (speed.y == 0)
        {
            finishScroll();
        }
        else if (position + childs.Count >= data.Count || position == 0)
        {
            finishScroll();
        }
        else
        {
            scrollDirection(speed.y);
        }
    }

    /// <summary>
    /// Stops both animations and then checks for overscroll. At position 0, a first child with a
    /// positive y is snapped back to 0. At the end of the data, a gap below the last child shifts
    /// every child toward higher y by that gap. Example: with a height of 800 and the last bottom
    /// at 740, after is -60 and the speed is positive.
    /// </summary>
    private void finishScroll()
    {
        this.scrollInfo.finish = true;
        this.scrollClampInfo.finish = true;
        if (position == 0)
        {
            Transform first = childs.ElementAt(0);
            if (first.localPosition.y > 0)
                scrollToPosition(position);
        }
        else if (position + childs.Count >= data.Count)
        {
            Transform last = childs.ElementAt(childs.Count - 1);
            if (last.localPosition.y + last.GetComponent<RectTransform>().rect.height < parentTransformRect.rect.height)
            {
                var after = -(parentTransformRect.rect.height - last.localPosition.y - last.GetComponent<RectTransform>().rect.height);
                var speed = (Math.Abs(after) / parentTransformRect.rect.height) * defaultSpeed;
                scrollInfo.reset(after, after > 0 ? -speed : speed);
            }
        }
    }

    private void scrollDirection(float speed)
    {
        // Multiplying by 1000 turns pixels per millisecond into pixels per second, and the speed
        // decays by 10 on each Update frame. Example: 1.2 px/ms becomes 1200 px/s and runs for 120
        // frames.
        scrollClampInfo.reset(speed * 1000, 10);
    }

    public void scrollToPosition(int index)
    {
        // Indexes outside the spawned window are ignored. For an index inside it, its child's y is
        // snapped to 0.
        var child = index - position;
        if (child >= 0 && child < childs.Count)
        {
            Transform item = childs.ElementAt(child);
            var y = item.localPosition.y;
            var speed = (Math.Abs(y) / parentTransformRect.rect.height) * defaultSpeed;
            scrollInfo.reset(y, y > 0 ? -speed : speed);
        }
    }
    ScrollInfo scrollInfo = new ScrollInfo();
    ScrollClampInfo scrollClampInfo = new ScrollClampInfo();
    /// <summary>
    /// The snap and the fling can both advance in one frame. Only the fling passes through clamp,
    /// and when it ends on its own, finishScroll checks whether a snap back is needed.
    /// </summary>
    private void Update()
    {
        if (scrollInfo != null && !scrollInfo.finish)
        {
            moveChilds(scrollInfo.move(Time.deltaTime));
        }
        if (scrollClampInfo != null && !scrollClampInfo.finish)
        {
            var move = scrollClampInfo.move(Time.deltaTime);
            move = clamp(move);
            moveChilds(move);
            if (scrollClampInfo.finish)
            {
                finishScroll();
            }
        }
    }

    /// <summary>
    /// Guards against NaN or infinite moves, such as a velocity divided by a zero totalTime.
    /// </summary>
    bool hasValue(float value)
    {
        return !(double.IsNaN(value) || double.IsInfinity(value));
    }

    /// <summary>
    /// Shifts every child by move and then recycles at the edges. Moving toward lower y despawns at
    /// most one child above per call and fills below. Moving toward higher y fills above and
    /// despawns at most one child below.
    /// </summary>
    private void moveChilds(float move)
    {
        if (move == 0) return;
        // first and last are taken before the shift, so the checks below refer to the children as
        // they were before any recycling.
        Transform first = childs.ElementAt(0);
        Transform last = childs.ElementAt(childs.Count - 1);
        int length = childs.Count;
        for (int i = 0; i < length; i++)
        {
            Transform item = childs[i];
            if (hasValue(item.localPosition.y + move))
            {
                tmp.Set(0, item.localPosition.y + move);
                item.localPosition = tmp;
            }
        }
        if (move < 0)
        {
            // The first child has fully left once its y is below minus its own height.
            if (first.localPosition.y <
                -first.GetComponent<RectTransform>().rect.height)
            {
                PoolManager.Pools[poolName].Despawn(
                    first, parent);
                childs.Remove(first);
                position++;
            }
            if (last.localPosition.y < parentTransformRect.rect.height)
            {
                // The start index stays the one after the window even after a despawn. Example:
                // position 3 with 5 children becomes position 4 with 4 children, and filling still
                // starts at 8.
                fillDown(last, position + childs.Count);
            }
        }
        else if (move > 0)
        {
            if (first.localPosition.y > 0)
            {
                int before = childs.Count;
                fillUp(first, position - 1);
                // position drops by the number of children fillUp added.
                position -= childs.Count - before;
            }
            // The last child is despawned once its y exceeds the parent's height by more than its
            // own height. position is unchanged, since the first child stays.
            if (last.localPosition.y - last.GetComponent<RectTransform>().rect.height > parentTransformRect.rect.height)
            {
                PoolManager.Pools[poolName].Despawn(
                     last, parent);
                childs.Remove(last);
            }
        }
    }

    #region use it or custom event
    /// <summary>
    /// Called after bind for each spawned child, so subclasses can add to the binding.
    /// </summary>
    protected virtual void OnBindChildView(Transform child, int index, T data, R script)
    {

    }
    private void OnItemViewClicked(
        Assets.Scripts.XocDia.Views.Lobby.UICallbackButton script,
        Transform transform)
    {
        int index = childs.IndexOf(transform);
        // The data index is position plus the child's place in childs.
        T obj = data[position + index];
        if (itemClickCallback != null)
            itemClickCallback(obj, index);
    }
    /// <summary>
    /// The data index of childs[0]. moveChilds and fillUp's caller keep it in step, and DespawnAll
    /// resets it.
    /// </summary>
    protected int position;
    #endregion

    #region Show, hide data
    /// <summary>
    /// Animates every child out one after another and then despawns them all and clears the data.
    /// The callback runs after the last hide tween, or at once when the list is empty. The sequence
    /// runs on the shared IEnumeratorHelper instead of this view.
    /// </summary>
    public void RemoveAll(UnityEngine.Events.UnityAction callback = null)
    {
        if (childs.Count > 0)
        {
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine(HideData(0, childs.Count, () =>
            {
                DespawnAll();
                if (callback != null) callback();
            }));
        }
        else
        {
            if (callback != null) callback();
        }
    }

    /// <summary>
    /// Returns every child to the pool and resets data and position, leaving an empty list ready
    /// for add.
    /// </summary>
    public void DespawnAll()
    {
        int length = childs.Count;
        for (int i = 0; i < length; i++)
        {
            PoolManager.Pools[poolName].Despawn(
                 childs[i], parent);
        }
        childs.Clear();
        data.Clear();
        position = 0;
    }

    /// <summary>
    /// Animates childs[offset..end) in, starting one every 0.02 s. Only the last child's tween gets
    /// the callback. Example: 5 children start over 0.08 s.
    /// </summary>
    IEnumerator ShowData(int offset, int end, UnityEngine.Events.UnityAction callback = null)
    {
        int size = end - offset;
        for (int i = 0; i < size; i++)
        {
            Transform child = childs[offset];
            OnShowItem(child, offset, i == size - 1 ? callback : null);
            offset++;
            yield return new WaitForSeconds(0.02f);
        }
    }
    IEnumerator HideData(int offset, int end, UnityEngine.Events.UnityAction callback = null)
    {
        int size = end - offset;
        // Every caller passes offset 0, so i and offset advance together through the children.
        for (int i = offset; i < size; i++)
        {
            Transform child = childs[offset];
            OnHideItem(child, offset, i == size - 1 ? callback : null);
            offset++;
            yield return new WaitForSeconds(0.02f);
        }
    }
    protected virtual void OnHideItem(Transform child, int offset, UnityEngine.Events.UnityAction callback = null)
    {
        prepareHideItem(child);
        // The scale tweens from one to zero with InBack easing, and afterHideItem then pins it at
        // zero.
        child.DOScale(Vector2.zero, EffectConfigs.TransformViewDuration)
            .SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                afterHideItem(child);
                if (callback != null) callback();
            });
    }
    protected virtual void OnShowItem(Transform child, int offset, UnityEngine.Events.UnityAction callback = null)
    {
        prepareShow(child);
        child.DOScale(Vector2.one, EffectConfigs.TransformViewDuration)
           .SetEase(Ease.OutBack)
           .OnComplete(() =>
           {
               if (callback != null) callback();
           });
    }
    /// <summary>
    /// Scale hooks subclasses may override. A show starts from zero scale and a hide from full
    /// scale.
    /// </summary>
    protected virtual void prepareShow(Transform child)
    {
        child.localScale = Vector2.zero;
    }

    protected virtual void prepareHideItem(Transform child)
    {
        child.localScale = Vector2.one;
    }

    protected virtual void afterHideItem(Transform child)
    {
        child.localScale = Vector2.zero;
    }

    protected bool enableShowItemOnLoad = true;
    public override void Show(UnityEngine.Events.UnityAction callback = null)
    {
        int length = childs.Count;
        if (length == 0)
        {
            if (callback != null) callback();
            return;
        }
        for (int i = 0; i < length; i++)
        {
            Transform child = childs[i];
            // Running tweens on the child are killed before the scale is reset, so a half-finished
            // hide cannot complete later and undo the show.
            DOTween.Kill(child);
            prepareShow(child);
        }
        StartCoroutine(ShowData(0, childs.Count, callback));
    }

    public override void Hide(UnityEngine.Events.UnityAction callback = null)
    {
        int length = childs.Count;
        // With no children and a null callback, this falls through and starts a coroutine that
        // does nothing.
        if (length == 0 && callback != null)
        {
            callback();
            return;
        }
        for (int i = 0; i < length; i++)
        {
            Transform child = childs[i];
            DOTween.Kill(child);
            prepareHideItem(child);
        }
        StartCoroutine(HideData(0, childs.Count, callback));
    }

    #endregion

    private RectTransform parentTransformRect;
    private Transform parentTransform;
    /// <summary>
    /// The press point and the last pointer position. Only the y values drive scrolling.
    /// </summary>
    private float initX;
    private float initY;
    private float lastX;
    private float lastY;
    private bool drag;
}
/// <summary>
/// A constant-speed move over a set distance. It starts finished, so Update ignores it until reset
/// is called.
/// </summary>
public class ScrollInfo
{
    public float distance;
    public float speed;
    private bool up = false;
    public ScrollInfo()
    {
        finish = true;
    }
    public void clear()
    {
        finish = true;
    }
    public bool finish { get; set; }
    public void reset(float distance, float speed)
    {
        this.distance = distance;
        this.speed = speed;
        // up records the sign of distance. speed must have the opposite sign so that distance
        // moves toward zero, and finish is set once it crosses zero.
        up = distance > 0;
        finish = false;
    }

    /// <summary>
    /// Returns this frame's step and adds it to distance. Example: distance 60, speed -120 and dt
    /// 0.1 return -12 and leave 48.
    /// </summary>
    public float move(float deltaTime)
    {
        if (finish) return 0;
        float add = speed * deltaTime;
        distance += add;
        if (up)
        {
            if (distance < 0)
            {
                finish = true;
            }
        }
        else
        {
            if (distance > 0)
            {
                finish = true;
            }
        }
        return add;
    }
}
/// <summary>
/// A decelerating fling whose speed drops by a fixed amount on each move call, so the decay is per
/// frame rather than per second.
/// </summary>
public class ScrollClampInfo
{
    public float clamp;
    public float speed;
    private bool up = false;
    public ScrollClampInfo()
    {
        finish = true;
    }
    public void clear()
    {
        finish = true;
    }
    public bool finish { get; set; }
    public void reset(float speed, float clamp)
    {
        this.clamp = clamp;
        this.speed = speed;
        this.up = speed > 0;
        // clamp gets the sign opposite to speed so that it always slows the fling. Example: speed
        // -500 keeps +10, while speed 500 gets -10.
        if (up)
        {
            this.clamp = -clamp;
        }
        Logger.log("speed " + this.speed + " clamp " + this.clamp);
        finish = false;
    }

    /// <summary>
    /// return distance 
    /// </summary>
    public float move(float deltaTime)
    {
        // The decay is applied before the step is computed, and the call that reaches or crosses
        // zero still returns its small step. Example: speed 1000, clamp 10 and dt 0.016 give speed
        // 990 and return 15.84.
        if (finish) return 0;
        speed += clamp;
        float distance = speed * deltaTime;
        if (up)
        {
            if (speed <= 0)
            {
                finish = true;
            }
        }
        else
        {
            if (speed >= 0)
            {
                finish = true;
            }
        }
        return distance;
    }
}

/// <summary>
/// Estimates drag speed from deltas by summing the movement and the wall-clock milliseconds elapsed
/// since reset.
/// </summary>
public class VelocityTracker
{
    float totalTime = 0;
    long lastTime = 0;
    Vector2 veloc = new Vector2();
    Vector2 lastDirection = new Vector2();
    Vector2 lastDistance = new Vector2();
    public void reset()
    {
        veloc.Set(0, 0);
        lastDirection.Set(0, 0);
        lastDistance.Set(0, 0);
        totalTime = 0;
        // lastTime starts at the press, so totalTime also includes the wait before the first move.
        lastTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
    }
    public void add(float x, float y)
    {

        float dirX = x == 0 ? 0 : (x > 0 ? 1 : -1);
        float dirY = y == 0 ? 0 : (y > 0 ? 1 : -1);
        totalTime += DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - lastTime;
        // Only the first delta after a reversal is dropped from the distance, though its time
        // still counts. Example: deltas +10, +10, -5, -5 sum to 15.
        if (lastDirection.x == 0)
        {
            lastDistance.x += x;
        }
        else if (dirX == lastDirection.x)
        {
            lastDistance.x += x;
        }

        if (lastDirection.y == 0)
        {
            lastDistance.y += y;
        }
        else if (dirY == lastDirection.y)
        {
            lastDistance.y += y;
        }
        lastTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        lastDirection.Set(dirX, dirY);
    }

    public Vector2 compute()
    {
        // variant = lastDistance / time
        veloc.x = lastDistance.x / totalTime;
        veloc.y = lastDistance.y / totalTime;
        Logger.log("speed " + veloc.y + " lastDistance.y " + lastDistance.y + " totalTime " + totalTime);
        return veloc;
    }
}

public class Logger
{
    /// <summary>
    /// Writes to Unity's console with a fixed prefix.
    /// </summary>
    public static void log(string message)
    {
        Debug.Log("ContentManagement : " + message);
    }
}
