// Stands in for PathologicalGames PoolManager (PoolManager.Pools, SpawnPool, PrefabPool): a pool spawns with
// Object.Instantiate, reuses despawned instances, and despawns by deactivating and reparenting.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        internal readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool Create(string poolName, GameObject owner)
        {
            var p = owner.AddComponent<SpawnPool>();
            p.poolName = poolName;
            pools[poolName] = p;
            return p;
        }

        /// <summary>
        /// A pool name never created gives null here, while PoolManager's indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public SpawnPool this[string poolName] { get { pools.TryGetValue(poolName, out var p); return p; } }
        public bool ContainsKey(string poolName) { return pools.ContainsKey(poolName); }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        internal string name;
        internal readonly List<Transform> despawned = new List<Transform>();
        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();
        readonly Dictionary<Transform, PrefabPool> spawned = new Dictionary<Transform, PrefabPool>();

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            var n = prefabPool.prefab.name;
            prefabPools[prefabPool.name = n.Substring(n.LastIndexOf('/') + 1)] = prefabPool;
        }

        // A name no prefab pool has loads that prefab by name (a blank placeholder when it has no file).
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            if (!prefabPools.TryGetValue(prefabName, out var pp))
                CreatePrefabPool(pp = new PrefabPool(Resources.Load<Transform>(prefabName)));
            pp.despawned.RemoveAll(x => x == null);
            Transform t;
            if (pp.despawned.Count > 0)
            {
                t = pp.despawned[pp.despawned.Count - 1];
                pp.despawned.RemoveAt(pp.despawned.Count - 1);
                t.position = pos; t.rotation = rot;
            }
            else
            {
                t = Instantiate(pp.prefab, pos, rot);
                t.name = pp.name;
            }
            t.SetParent(transform);
            t.gameObject.SetActive(true);
            spawned[t] = pp;
            return t;
        }

        public bool IsSpawned(Transform instance) { return instance != null && spawned.ContainsKey(instance); }

        public void Despawn(Transform instance, Transform parent)
        {
            if (!spawned.TryGetValue(instance, out var pp)) return;
            spawned.Remove(instance);
            pp.despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent);
        }

        public void DespawnAll2()
        {
            foreach (var t in new List<Transform>(spawned.Keys)) if (t != null) Despawn(t, transform);
        }

        void OnDestroy() { if (PoolManager.Pools[poolName] == this) PoolManager.Pools.pools.Remove(poolName); }
    }
}
