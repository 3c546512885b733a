using UnityEngine;
using Common.AvatarSetup;
using System.Collections.Generic;
using System;
using Common.Unity.Utilities;
using Bundles;
using GameHub;

/// <summary>
/// Board Pieces Preview. Used in the "Create game" popup.
/// </summary>
public class BoardPiecesPreview : MonoBehaviour
{
    private Item boardItem;
    private Dictionary<string, GameObject> gameObjects = new Dictionary<string, GameObject>();
    private Dictionary<string, Item> itemCache = new Dictionary<string, Item>();
    private bool isLoading;
    private Item loadingItem;
    private int MAX_DOWNLOAD_TRIES = 3;
    private int downloadTriesCount;
    private System.Action afterwards;

    /// <summary>
    /// Show a given board item in the preview panel
    /// </summary>
    /// <param name="item">The board item to show</param>
    public void Show(Item item)
    {
        if (item == null)
        {
            return;
        }

        // afterwards hides the previously shown board. It runs once the camera reaches the new
        // container, or when the board is hidden, so the old board stays visible during the move.
        afterwards = null;
        if (boardItem != null && boardItem.Id != item.Id)
        {
            GameObject go;
            gameObjects.TryGetValue(boardItem.Id, out go);

            if (go != null)
            {
                afterwards = () =>
                {
                    go.SetActive (false);
                    // Detach created board so that it does not
                    // get copied when the persistent main menu
                    // object is instantiated for a design update.
                    go.transform.SetParent(null);
                };            
            }
        }

        // With the same id as the shown item only the colour can differ, so the existing object is
        // just re-tinted.
        bool isMatching = (boardItem != null && boardItem.Id == item.Id);

        boardItem = item;

        if (isMatching && gameObjects.ContainsKey(item.Id))
        {
            var go = gameObjects[item.Id];
            SetColorOnItem(go);
        } 
        else 
        {
            if (itemCache.ContainsKey(item.Id))
            {
                itemCache[item.Id] = item;
            } 
            else 
            {
                itemCache.Add(item.Id, item);
            }
            if (gameObjects.ContainsKey(item.Id))                
            {                
                var go = gameObjects[item.Id];
                ShowGameObject(go);
            }
            else 
            {
                Load();
            }
        }
    }

    /// <summary>
    /// Hide current board item
    /// </summary>
    /// <param name="onDone">Called once the board item is hidden</param>
    public void HideBoardItem(System.Action onDone = null)
    {
        if (boardItem != null)
        {
            GameObject go;
            gameObjects.TryGetValue(boardItem.Id, out go);
            if (go != null)
            {
                MainMenu.Instance.Animations.ShowEmptyTile(() =>
                {
                    TrySend(afterwards);
                    go.SetActive (false);
                    // Detach created board so that it does not
                    // get copied when the persistent main menu
                    // object is instantiated for a design update.
                    go.transform.SetParent(null);
                    TrySend (onDone);
                });
            }
            else 
            {
                TrySend(afterwards);
            }
            // boardItem is cleared at once, although the object is hidden only in ShowEmptyTile's
            // callback.
            boardItem = null;
        }
    }

    private void TrySend(Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Load asset bundle for showing in UI.
    /// </summary>
    void Load ()
    {
        // Only one download runs at a time. A Show during a load is picked up in OnLoaderReady,
        // which loads the current item if it differs from the one just loaded.
        if (isLoading || boardItem == null) return;

        // Each attempt counts one try. After MAX_DOWNLOAD_TRIES the count resets, so a later Show
        // can try again.
        if (downloadTriesCount < MAX_DOWNLOAD_TRIES)
        {
            downloadTriesCount++;
            isLoading = true;
            loadingItem = boardItem;
            var resources = boardItem.Url3Dmodel.Split ('/');
            // The asset name is the URL's file name up to its first dot plus "_preview":
            // "models/wood.bundle" gives "wood_preview".
            string assetBundleName = resources [resources.Length - 1].Split ('.') [0] + "_preview";
            Loader.LoadBundle<GameObject>(boardItem.Url3Dmodel, assetBundleName, OnLoaderReady);
        }
        else
        {
            Debug.LogError ("Failed loading " + boardItem.Id + " after " + MAX_DOWNLOAD_TRIES + " tries.");
            downloadTriesCount = 0;
        }
    }

    /// <summary>
    /// Called when the asset bundle retrieval is complete.
    /// </summary>
    /// <param name="loader">The result of the asset bundle loading</param>
    private void OnLoaderReady (AssetBundleLoadingResult<GameObject> loader)
    {
        isLoading = false;
        // The result belongs to loadingItem, not boardItem, which may have changed during the
        // download.
        Item loadedItem = loadingItem;

        if (loader.HasError)
        {
            // A 404 means the bundle does not exist, so it is not retried; other errors retry
            // until the try limit.
            if (loader.Error.Contains ("404"))
            {
                Debug.LogError ("Item with name  " + loader.AssetBundleName + " does not exist: " + loader.Error);
                downloadTriesCount = 0;
            }
            else
            {
                Debug.LogWarning ("Could not load " + loader.AssetBundleName + " due to error: "+ loader.Error +".... retrying to download.");
                Load();
            }
        }
        else
        {
            downloadTriesCount = 0;
            if (loader.LoadedAsset != null)
            {
                // Remove old object if present and exchange
                // with new one for current item id

                if (gameObjects.ContainsKey(loadedItem.Id))
                {
                    GameObject previous = gameObjects[loadedItem.Id];
                    Destroy(previous);
                    gameObjects.Remove(loadedItem.Id);
                }

                GameObject go = (GameObject)Instantiate(loader.LoadedAsset);
                gameObjects.Add(loadedItem.Id, go);
                // Shown only if it is still the current item; otherwise it is kept hidden for a
                // later Show.
                if (boardItem != null && boardItem.Id == loadedItem.Id)
                {
                    ShowGameObject(go);
                }
                else
                {
                    go.SetActive(false);
                }
            }
        }

        // If another item was picked during the load, load it now, since Load refused while busy.
        if (boardItem != null && boardItem.Id != loadedItem.Id && !gameObjects.ContainsKey(boardItem.Id))
        {
            Load();
        }
    }

    private void ShowGameObject(GameObject go)
    {
        var containerTransform = MainMenu.Instance.Animations.GetNextCustomContainerTransform();
        go.transform.SetParent(containerTransform);
        go.transform.localPosition = Vector3.zero;
        go.SetActive(true);
        // Redirect camera.
        MainMenu.Instance.Animations.GotoCustomContainer(() =>
        {
            // Cleared so the old board is hidden only once.
            TrySend (afterwards);
            afterwards = null;
        });
        SetColorOnItem(go);
    }

    private void SetColorOnItem(GameObject go)
    {
        if (boardItem != null)
        {
            TintComponent tint = go.GetComponent<TintComponent>();
            // Tint only when the item has a colour and the model has a TintComponent.
            if (tint != null && boardItem.Color != null)
            {            
                tint.TintItemByCategory(boardItem.Category, boardItem.Color);
            }
        }
    }
}
