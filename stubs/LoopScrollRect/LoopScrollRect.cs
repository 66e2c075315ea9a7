// Stand-in for the LoopScrollRect plug-in (UnityEngine.UI namespace, not available here): cells come from a pool and get their index by OnMessage_ScrollCellIndex; no scrolling.
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Where cells come from: the prefab prefabName of the PoolManager pool PoolName (the host registers it).</summary>
    [Serializable]
    public class LoopScrollPrefabSource
    {
        public const string PoolName = "LoopScrollRect";

        public string prefabName = string.Empty;
        public int poolSize = 5;

        public virtual GameObject GetObject()
        {
            return PoolManager.Pools[PoolName].Spawn(prefabName).gameObject;
        }

        public virtual void ReturnObject(Transform go)
        {
            PoolManager.Pools[PoolName].Despawn(go);
        }
    }

    public abstract class LoopScrollRect : UIBehaviour
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        public int totalCount;
        public RectTransform content;

        private readonly List<Transform> cells = new List<Transform>();

        /// <summary>Index of the first cell shown.</summary>
        public int itemTypeStart { get; private set; }

        /// <summary>One past the index of the last cell shown.</summary>
        public int itemTypeEnd { get; private set; }

        public void RefillCells()
        {
            RefillCells(0);
        }

        /// <summary>Shows cells for every index from offset to totalCount, each told its index.</summary>
        public void RefillCells(int offset)
        {
            ReturnCells();
            itemTypeStart = Math.Max(0, offset);
            itemTypeEnd = itemTypeStart;
            if (string.IsNullOrEmpty(prefabSource.prefabName))
            {
                Debug.LogWarning(name + ": LoopScrollRect has no cell prefab, so no cells are shown");
                return;
            }
            for (int i = itemTypeStart; i < totalCount; i++)
            {
                Transform cell = prefabSource.GetObject().transform;
                cell.SetParent(content != null ? content : transform, false);
                cell.localScale = Vector3.one;
                cells.Add(cell);
                itemTypeEnd = i + 1;
                cell.SendMessage("OnMessage_ScrollCellIndex", i);
            }
        }

        /// <summary>Gives every cell back and empties the list.</summary>
        public void ClearCells()
        {
            totalCount = 0;
            itemTypeStart = 0;
            itemTypeEnd = 0;
            ReturnCells();
        }

        private void ReturnCells()
        {
            foreach (Transform cell in cells)
            {
                if (cell != null)
                {
                    prefabSource.ReturnObject(cell);
                }
            }
            cells.Clear();
        }
    }

    public class LoopVerticalScrollRect : LoopScrollRect
    {
    }
}
