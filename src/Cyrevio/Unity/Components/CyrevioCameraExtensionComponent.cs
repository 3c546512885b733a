/*
 * Optional camera add-on. When Enabled is set, Awake registers the instance and creates the player
 * resource frame prefab as a child; otherwise the component does nothing.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using UnityEngine;
using UnityGameBase;

namespace Cyrevio.Unity.Components
{
    public class CyrevioCameraExtensionComponent : GameComponent<GameRoot>
    {
        public bool Enabled = false;
        public GameObject PlayerFrameResourcesPrefab;

        public static CyrevioCameraExtensionComponent Instance { get; private set; }

        void Awake()
        {
            // With Enabled false, Instance stays unset and no prefab is created.
            if (!Enabled)
            {
                return;
            }
            
            Instance = this;

            CreatePrefabInstance(PlayerFrameResourcesPrefab);
        }

        private void CreatePrefabInstance(GameObject prefab)
        {
            // A missing prefab is skipped, and the created object keeps its world pose when
            // parented under this transform.
            if (prefab != null)
            {
                GameObject obj = Instantiate(prefab);
                obj.transform.SetParent(transform);
            }
        }
        void Start()
        {
            if (!Enabled)
            {
                return;
            }
        }
    }
}
