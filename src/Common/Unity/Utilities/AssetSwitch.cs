/*
 * On non-mobile platforms at startup, swaps each listed scene object for a new instance of its
 * paired prefab, keeping the original's position, rotation, parent and local scale.
 */
using UnityEngine;

namespace Common.Unity.Utilities {
    public class AssetSwitch : MonoBehaviour {
        /// <summary>
        /// Represents an asset and its replacement.
        /// </summary>
        [System.Serializable]
        public class AssetReplacement {
            public Transform[] assetsToReplace;
            public Transform replacingAssetPrefab;
        }

        [SerializeField]
        private AssetReplacement[] assetReplacements;

        /// <summary>
        /// Runs once, so mobile platforms keep the original objects unchanged.
        /// </summary>
        void Start() {
            if (!Application.isMobilePlatform) {
                foreach (AssetReplacement replacement in this.assetReplacements) {
                    Transform prefab = replacement.replacingAssetPrefab;
                    foreach (Transform asset in replacement.assetsToReplace) {
                        Vector3 position = asset.position;
                        Quaternion rotation = asset.rotation;
                        Vector3 scale = asset.localScale;
                        Transform parent = asset.parent;

                        // The copy is placed at the world pose first, and setting the parent
                        // afterwards keeps that world pose; the old local scale is then applied
                        // relative to the same parent.
                        Transform replacedAsset = (Transform) Transform.Instantiate(prefab, position, rotation);
                        replacedAsset.parent = parent;
                        replacedAsset.localScale = scale;

                        // Destroy is deferred until after the current frame update.
                        Destroy(asset.gameObject);
                    }
                }
            }
        }
    }
}
