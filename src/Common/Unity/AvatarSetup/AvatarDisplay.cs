/*
 * Builds and dresses a 3D avatar under this object. A body prefab is chosen from per-sex
 * definition arrays and instantiated, then announced through MainBodyAnimatorNeedsUpdateEvent;
 * MainBodyAnimatorDestroyedEvent fires before a body is replaced. SetEquipment caches displayed
 * items that are unrequested or that clash by category, then loads the requested ones. Once every
 * item in currentItems reports loaded, it pushes the dissolve distance to all renderers and raises
 * ModelFullyLoadedEvent. Skin, eye and hair colors are applied through the body's TintComponent.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Cyrevio.GameLogic.Model;

using Common.Net;
using Common.Unity;
using Common.AvatarSetup;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityGameBase.Core.Utils;

using UnityGameBase;

namespace Common.Unity.AvatarSetup
{
    public class AvatarDisplay : GameComponent<GameRoot>
    {
        [SerializeField]
        private bool trySetDissolveDistance = true;

        [SerializeField]
        private BodyDefinition[] maleBodyDefs;
        [SerializeField]
        private BodyDefinition[] femaleBodyDefs;

        [SerializeField]
        private Vector3 aiCharRotation = new Vector3(0, -10, 0);
        [SerializeField]
        private List<AIBodyDefinition> aiAvatarBodyDefs;

        [SerializeField]
        private BodyDefinition metaTutorialBodyDef;
        [SerializeField]
        private Vector3 metaTutorialCandamirRotation = new Vector3(0, -3.5f, 0);


        /// <summary>
        /// Holds every DisplayedItem created so far. Cached entries stay in this list and are
        /// reused when an item with the same Id is requested again, unless AddDisplayedItem or a
        /// missing-item report has removed them.
        /// </summary>
        private List<DisplayedItem> displayedItems = new List<DisplayedItem>();

        public event Action ModelFullyLoadedEvent;
        public event Action<Animator> MainBodyAnimatorNeedsUpdateEvent;
        public event Action MainBodyAnimatorDestroyedEvent;

        public Animator MainBodyAnimator { get; private set; }

        public GameObject bodyGO { get; private set; }

        /// <summary>
        /// Holds the items from the last SetEquipment call after filtering; OnItemApplied waits
        /// until each of these is loaded.
        /// </summary>
        private List<Item> currentItems;

        private Sex sex;

        private int bodyIndex;
        private int matIndex;


        public SkinnedMeshRenderer baseBodyRenderer { get; private set; }

        public void SetSex(Sex sexy)
        {
            Sex s = sex;
            sex = sexy;
            // Rebuilds the body only if the sex actually changed or no body exists yet, so
            // repeated calls with the same sex keep the current body.
            if (s != sex || bodyGO == null)
            {
                SetMainBody(bodyIndex);
            }
        }

        public void SetMainBody(int idx)
        {
            BodyDefinition[] bodyDefinition = sex == Sex.Female ? femaleBodyDefs : maleBodyDefs;

            // Out-of-range indices snap to the ends: with 3 definitions, 7 becomes 2 and -1
            // becomes 0. An empty array still makes the lookup below throw.
            bodyIndex = ClampInt(idx, 0, bodyDefinition.Length - 1);

            GameObject body = bodyDefinition[bodyIndex].body;

            InstantiateBodyGO(body);
        }

        public void SetSkinColor(ItemColor color)
        {
            if (bodyGO != null)
            {
                TintComponent tc = bodyGO.GetComponent<TintComponent>();
                if (tc != null && color != null)
                {
                    tc.TintItemByCategory(Common.AvatarSetup.Categories.Skin, color);
                }
            }
        }

        private void InstantiateBodyGO(GameObject body)
        {
            // Every displayed item is cached first, while the old body still exists.
            foreach (DisplayedItem i in displayedItems)
            {
                i.Cache();
            }

            // The new body takes the previous body's layer if there was one, or else the prefab's
            // own layer, and that layer is applied to all its children.
            int curLayer = body.layer;

            if (bodyGO != null)
            {
                curLayer = bodyGO.layer;
            }

            DestroyBodyGO();

            bodyGO = Instantiate(body);
            bodyGO.transform.SetParent(this.transform);
            bodyGO.transform.localPosition = Vector3.zero;
            bodyGO.transform.localRotation = Quaternion.Euler(0, -10, 0);
            bodyGO.transform.localScale = Vector3.one;
            bodyGO.name = "MainBody: " + bodyGO.name;

            UGBHelpers.SetLayerRecursively(bodyGO.transform, curLayer);

            baseBodyRenderer = bodyGO.GetComponentInChildren<SkinnedMeshRenderer>();

            MainBodyAnimator = bodyGO.GetComponent<Animator>();
            // MainBodyAnimator is read from the root object only, so it is null if the prefab
            // keeps its Animator on a child object.
            MainBodyAnimatorNeedsUpdateEvent?.Invoke(MainBodyAnimator);
        }

        public void SetEyeColor(ItemColor color)
        {
            if (bodyGO != null)
            {
                TintComponent tc = bodyGO.GetComponent<TintComponent>();
                if (tc != null && color != null)
                {
                    tc.TintItemByCategory(Common.AvatarSetup.Categories.Eye, color);
                }
            }
        }

        public void SetEquipment(List<Item> itemsToEquip)
        {
            // Only the list is copied, so RemoveAll does not change the caller's list. The Item
            // objects themselves are shared, though, and the Color assignment below modifies them.
            itemsToEquip = new List<Item>(itemsToEquip);

            // Drops the categories this display does not show as worn items, such as board,
            // collection and the colors that are handled by tinting.
            itemsToEquip.RemoveAll(i =>
                i.Category == Categories.BoardPieces
                || i.Category == Categories.BoardTable
                || i.Category == Categories.Collection
                || i.Category == Categories.Color
                || i.Category == Categories.Skin
                || i.Category == Categories.Eye
                || i.Category == Categories.None
            );

            currentItems = new List<Item>(itemsToEquip);

            // deactivate unused
            foreach (DisplayedItem iDis in displayedItems)
            {
                DisplayedItem dItem = iDis;
                Item invo = itemsToEquip.Find(itm => itm.Id == dItem.item.Id);
                if (invo == null)
                {
                    dItem.Cache();
                }
            }

            // add new
            foreach (Item iItem in itemsToEquip)
            {
                Item item = iItem;
                // Caches any displayed item of the same category with a different Id, so the new
                // item takes its place in that category.
                DisplayedItem disItem = displayedItems.Find(itm => itm.item.Category == item.Category && itm.item.Id != item.Id);
                if (disItem != null)
                {
                    disItem.Cache();
                }

                disItem = displayedItems.Find(itm => itm.item.Id == item.Id);

                if (disItem == null)
                {
                    disItem = new DisplayedItem(this, item);
                    disItem.ItemAppliedEvent += OnItemApplied;
                    disItem.ItemDoesnExistEvent += OnItemDoesnExist;

                    displayedItems.Add(disItem);
                }
                else
                {
                    disItem.item = item;
                }

                if (item.Color == null)
                {
                    // A missing color is resolved by ColorId from the local player's avatar
                    // content.
                    item.Color = CommonNetworking.Instance.LocalPlayer.AvatarContent.GetColorById(item.ColorId);
                }

                if (item.Category == Categories.Hair)
                {
                    // Hair color is applied to the body, which must already exist at this point or
                    // this call throws.
                    var tc = bodyGO.GetComponent<TintComponent>();
                    if (tc != null)
                    {
                        tc.TintItemByCategory(Categories.Hair, item.Color);
                    }
                }

                disItem.Load();
            }
        }

        public void AddDisplayedItem(GameObject go, string id, Categories category = Categories.Skin)
        {
            DisplayedItem disItem = displayedItems.Find(item => item.item.Category == category);

            if (disItem != null)
            {
                disItem.Cache();
                displayedItems.Remove(disItem);
            }

            // Item.CreateItem can return null; in that case the old entry is still gone and
            // nothing replaces it.
            Item newItem = Item.CreateItem(id, category, go.name, go.name, (Sprite)null, false);
            if (newItem != null)
            {
                disItem = new DisplayedItem(this, newItem);
                disItem.ApplyGameObject(go);
                displayedItems.Add(disItem);
            }
        }

        private void OnItemDoesnExist(Item item, DisplayedItem disItem)
        {
            // Removing the missing item from currentItems lets the completion check below finish
            // without it.
            currentItems.Remove(item);
            displayedItems.Remove(disItem);
            OnItemApplied();
        }

        private void OnItemApplied()
        {
            foreach (Item item in currentItems)
            {
                // Returns at the first item that has no entry or is not loaded yet, and the next
                // ItemAppliedEvent repeats the check. With an empty currentItems, the loop passes
                // at once.
                DisplayedItem disItem = displayedItems.Find(i => i.item.Id == item.Id);
                if (disItem == null || !disItem.IsLoaded)
                {
                    return;
                }
            }

            TrySetDissolveDistance();
            ModelFullyLoadedEvent?.Invoke();
        }

        private void TrySetDissolveDistance()
        {
            // Includes inactive renderers. Reading Renderer.material gives each renderer its own
            // material instance.
            Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>(true);

            float farDistance = trySetDissolveDistance ? 1000000f : 0f;

            foreach (Renderer r in renders)
            {
                // A failure on one renderer is logged, and the loop continues with the rest.
                try
                {
                    r.material.SetFloat("_Distance", farDistance);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Debug.LogWarning("GO: " + r.gameObject.name + "... could not set dissolve distance.");
                }
            }
        }

        private int ClampInt(int current, int min, int max)
        {
            if (current < min)
            {
                return min;
            }
            if (current > max)
            {
                return max;
            }
            return current;
        }


        void DestroyBodyGO()
        {
            if (bodyGO == null)
            {
                return;
            }
            
            // Raised before the destroy call, while the old body still exists.
            MainBodyAnimatorDestroyedEvent?.Invoke();
            DestroyGO(bodyGO);
        }

        public static void DestroyGO(GameObject go)
        {
            if (go != null)
            {
                // Destroy is deferred and only valid in play mode; in the editor, DestroyImmediate
                // removes the object at once.
                if (Application.isPlaying)
                {
                    Destroy(go);
                }
                else
                {
                    DestroyImmediate(go);
                }
            }
        }

        void SetAllGOsToCameraLayer()
        {
            int layer = gameObject.layer;
            UGBHelpers.SetLayerRecursively(transform, layer);
        }

        [Serializable]
        public class BodyDefinition
        {
            public GameObject body;
        }

        [Serializable]
        public class AIBodyDefinition
        {
            public AIPlayerNames name;
            public GameObject body;
        }

        public void SetupAIAvatar(AIPlayerNames avatar)
        {
            // List.Find returns null when no entry has this name, and the next line then throws,
            // so each AI name used needs an entry.
            AIBodyDefinition aiCharacter = aiAvatarBodyDefs.Find(a => a.name == avatar);
            SetupAiAvatar(aiCharacter.body, aiCharRotation);
        }

        public void SetupMetaTutorialAvatar()
        {
            SetupAiAvatar(metaTutorialBodyDef.body, metaTutorialCandamirRotation);
        }

        /// <summary>
        /// Unlike InstantiateBodyGO, this does not destroy a previous body, cache items, copy the
        /// layer or raise MainBodyAnimatorNeedsUpdateEvent, so callers must read MainBodyAnimator
        /// directly.
        /// </summary>
        void SetupAiAvatar(GameObject body, Vector3 rotation)
        {
            bodyGO = Instantiate(body);
            bodyGO.transform.SetParent(transform);
            bodyGO.transform.localPosition = Vector3.zero;
            bodyGO.transform.localRotation = Quaternion.Euler(rotation);
            bodyGO.transform.localScale = Vector3.one;
            bodyGO.name = "MainBody: " + bodyGO.name;
            baseBodyRenderer = bodyGO.GetComponentInChildren<SkinnedMeshRenderer>();

            MainBodyAnimator = bodyGO.GetComponent<Animator>();
        }
    }
}
