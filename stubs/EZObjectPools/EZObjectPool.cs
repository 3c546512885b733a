// Replacement for the EZ Object Pools library (stubs/EZObjectPools): a pool of copies of a template object. An
// inactive copy is free; taking one places and activates it, and deactivating it hands it back to the pool.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        GameObject template;
        bool autoResize;
        int poolSize;
        readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>Makes a pool object named poolName holding size copies of the template (made now when instantiateImmediate).</summary>
        public static EZObjectPool CreateObjectPool(GameObject template, string poolName, int size, bool autoResize, bool instantiateImmediate, bool shared)
        {
            var pool = new GameObject(poolName).AddComponent<EZObjectPool>();
            pool.template = template;
            pool.poolSize = size;
            pool.autoResize = autoResize;
            if (instantiateImmediate)
                for (int i = 0; i < size; i++)
                    pool.AddObject();
            return pool;
        }

        /// <summary>Activates a free copy at the position; false when none is free and the pool may not grow.</summary>
        public bool TryGetNextObject(Vector3 position, Quaternion rotation)
        {
            GameObject obj;
            return TryGetNextObject(position, rotation, out obj);
        }

        internal bool TryGetNextObject(Vector3 position, Quaternion rotation, out GameObject obj)
        {
            objects.RemoveAll(o => o == null);
            obj = objects.Find(o => !o.activeSelf);
            if (obj == null && (autoResize || objects.Count < poolSize))
                obj = AddObject();
            if (obj == null)
                return false;
            obj.transform.SetPositionAndRotation(position, rotation);
            obj.SetActive(true);
            return true;
        }

        GameObject AddObject()
        {
            var obj = (GameObject)Instantiate(template, transform);
            obj.SetActive(false);
            objects.Add(obj);
            return obj;
        }
    }
}
