/*
 * Manages one avatar item's 3D model. It downloads the model's asset bundle, instantiates it under
 * the parent display's body, rebinds its skinned meshes to the body skeleton, and tints it. Load
 * reuses an existing instance, or else starts a download, with up to three tries. OnLoaderReady
 * retries errors other than 404 by calling Load again. A 404 or running out of tries still raises
 * ItemAppliedEvent, so listeners hear back. Cache only deactivates the instance, and a later Load
 * reactivates it through ApplyGameObject.
 */
using System;
using Bundles;
using Common.AvatarSetup;
using UnityEngine;

namespace Common.Unity.AvatarSetup
{
    public class DisplayedItem
    {
        private const int MAX_DOWNLOAD_TRIES = 3;

        public Item item;
        public GameObject gameObject;
        private AvatarDisplay parent;
        private bool isLoading;
        private bool isDestroyed;
        /// <summary>
        /// Reset to zero after a successful download, so a later reload gets three fresh tries.
        /// </summary>
        private int downloadTriesCount = 0;
        public bool IsLoaded { get; private set; }
        public event Action ItemAppliedEvent;
        public event Action<Item, DisplayedItem> ItemDoesnExistEvent;

        public DisplayedItem(AvatarDisplay parent, Item i)
        {
            this.parent = parent;
            item = i;
            IsLoaded = false;
        }

        public void DestroyItem()
        {
            AvatarDisplay.DestroyGO(gameObject);
            isDestroyed = true;
            IsLoaded = false;
        }

        public void Load()
        {
            // A download is already pending, and its callback will apply the result.
            if (isLoading)
            {
                return;
            }
            if (gameObject != null)
            {
                ApplyGameObject(gameObject);
            }
            else if (downloadTriesCount < MAX_DOWNLOAD_TRIES)
            {
                downloadTriesCount++;
                isLoading = true;
                // The bundle asset name comes from the last URL segment up to its first dot; for
                // example, "a/b/hat.v2.bundle" gives "hat".
                string[] splittedArray = item.Url3Dmodel.Split('/');
                string filenameWithExtension = splittedArray[splittedArray.Length - 1];
                string filename = filenameWithExtension.Split('.')[0];
                Loader.LoadBundle<GameObject>(item.Url3Dmodel, filename, OnLoaderReady);
            }
            else
            {
                Debug.LogError("Failed loading " + item.Id + " after " + MAX_DOWNLOAD_TRIES + " tries.");
                TrySendItemApplied();
            }
        }

        private void OnLoaderReady(AssetBundleLoadingResult<GameObject> loader)
        {
            // Cleared before the destroyed check so the flag is consistent even when the result is
            // dropped.
            isLoading = false;
            if (isDestroyed)
            {
                return;
            }
            if (loader.HasError)
            {
                // A 404 in the error text counts as permanently missing and is not retried. Other
                // errors re-enter Load, which stops after the third try and then goes to the
                // log-and-notify branch.
                if (loader.Error.Contains("404"))
                {
                    Debug.LogError("Item with name  " + loader.AssetBundleName + " does not exist: " + loader.Error);
                    TrySendItemApplied();
                }
                else
                {
                    Debug.LogWarning("Could not load " + loader.AssetBundleName + " due to error: " + loader.Error + ".... retrying to download.");
                    Load();
                }
            }
            else if (loader != null && loader.LoadedAsset != null)
            {
                ApplyGameObject(loader.LoadedAsset);
                downloadTriesCount = 0;
            }
            else if (ItemDoesnExistEvent != null)
            {
                ItemDoesnExistEvent(item, this);
            }
        }

        public void Cache() // deactivates the item but does not destroy it
        {
            // Acts only on an active object, so repeated calls do not append the suffix twice.
            if (gameObject != null && gameObject.activeSelf)
            {
                gameObject.name += "... [cached]";
                gameObject.SetActive(false);
                IsLoaded = false;
            }
        }

        public void ApplyGameObject(GameObject loadedAsset)
        {
            // Without a parent display there is nothing to attach to, so the item is destroyed and
            // no event is raised.
            if (parent == null)
            {
                DestroyItem();
                return;
            }
            if (gameObject == null)
            {
                GameObject instance = UnityEngine.Object.Instantiate(loadedAsset);
                SkinnedMeshRenderer[] childSMRenderers = instance.GetComponentsInChildren<SkinnedMeshRenderer>();
                gameObject = instance;
                gameObject.transform.SetParent(parent.bodyGO.transform);
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
                gameObject.transform.rotation = Quaternion.identity;
                gameObject.layer = parent.bodyGO.layer;
                foreach (SkinnedMeshRenderer r in childSMRenderers)
                {
                    // Rebinding to the base body's bones and root makes the item deform with the
                    // body skeleton instead of its own.
                    r.bones = parent.baseBodyRenderer.bones;
                    r.rootBone = parent.baseBodyRenderer.rootBone;
                    r.sharedMesh = r.sharedMesh; // force mesh to be registered as new mesh for batching // so Mirror Skinning works on android
                    r.sharedMaterials = r.sharedMaterials;
                    r.gameObject.layer = parent.bodyGO.layer;
                }
                SetColorForItem(gameObject);
            }
            else
            {
                // A cached instance is reactivated and its bones rebound instead of instantiating
                // again.
                gameObject.SetActive(true);

                SkinnedMeshRenderer[] childSMRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer r in childSMRenderers)
                { // reset bones just to be safe
                    r.bones = parent.baseBodyRenderer.bones;
                    r.rootBone = parent.baseBodyRenderer.rootBone;
                }
                SetColorForItem(gameObject);
            }
            // Rewriting the name also drops any "[cached]" suffix added by Cache.
            gameObject.name = "- Item: " + item.Id + " (" + item.Name + ")";

            IsLoaded = true;

            TrySendItemApplied();
        }

        private void TrySendItemApplied()
        {
            if (ItemAppliedEvent != null)
            {
                ItemAppliedEvent();
            }
        }

        private void SetColorForItem(GameObject gameObject)
        {
            TintComponent tintComponent = gameObject.GetComponent<TintComponent>();
            // Tinting needs a TintComponent on the root object, an item and a color; otherwise the
            // model keeps its own materials.
            if (tintComponent == null || item == null || item.Color == null) return;

            if (tintComponent != null) tintComponent.TintItemByCategory(item.Category, item.Color);
        }
    }
}
