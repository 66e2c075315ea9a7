// Stand-in for the PathologicalGames PoolManager plug-in (not available here): pools build registered prefabs from component types and reuse despawned instances.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        internal static readonly Dictionary<string, Dictionary<string, Type[]>> prefabs = new Dictionary<string, Dictionary<string, Type[]>>();

        /// <summary>Host API: the prefab prefabName of pool is a GameObject with these components.</summary>
        public static void RegisterPrefab(string pool, string prefabName, params Type[] components)
        {
            Dictionary<string, Type[]> names;
            if (!prefabs.TryGetValue(pool, out names))
            {
                names = new Dictionary<string, Type[]>();
                prefabs[pool] = names;
            }
            names[prefabName] = components;
        }
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>The pool of that name; made (empty, kept across scenes) on first use or after it was destroyed.</summary>
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(poolName, out pool) || pool == null)
                {
                    GameObject go = new GameObject(poolName);
                    pool = go.AddComponent<SpawnPool>();
                    pool.poolName = poolName;
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    pools[poolName] = pool;
                }
                return pool;
            }
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        [HideInInspector]
        public string poolName = string.Empty;

        private readonly List<Transform> spawned = new List<Transform>();
        private readonly List<Transform> despawned = new List<Transform>();

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, null);
        }

        /// <summary>Takes a despawned instance of that prefab or builds a new one, places it at the origin under parent and activates it.</summary>
        public Transform Spawn(string prefabName, Transform parent)
        {
            despawned.RemoveAll(t => t == null);
            Transform inst = despawned.Find(t => t.name == prefabName);
            if (inst != null)
            {
                despawned.Remove(inst);
            }
            else
            {
                inst = Build(prefabName);
            }
            inst.position = Vector3.zero;
            inst.SetParent(parent != null ? parent : transform, true);
            spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        private Transform Build(string prefabName)
        {
            Dictionary<string, Type[]> names;
            Type[] components;
            if (!PoolManager.prefabs.TryGetValue(poolName, out names) || !names.TryGetValue(prefabName, out components))
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName + " is registered");
                components = new Type[0];
            }
            // Built inactive, so every component is in place and filled before the first Awake/OnEnable.
            GameObject go = new GameObject(prefabName);
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            Engine.prefabFill = true;
            try
            {
                foreach (Type type in components)
                {
                    go.AddComponent(type);
                }
            }
            finally
            {
                Engine.prefabFill = false;
            }
            return go.transform;
        }

        public void Despawn(Transform instance)
        {
            Despawn(instance, null);
        }

        /// <summary>Deactivates a spawned instance and keeps it for reuse under parent (or the pool).</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            if (instance == null || !spawned.Remove(instance))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
                return;
            }
            instance.gameObject.SetActive(false);
            instance.SetParent(parent != null ? parent : transform, true);
            despawned.Add(instance);
        }

        public void DespawnAll()
        {
            foreach (Transform instance in spawned.ToArray())
            {
                if (instance == null)
                {
                    spawned.Remove(instance);
                }
                else
                {
                    Despawn(instance);
                }
            }
        }
    }
}
