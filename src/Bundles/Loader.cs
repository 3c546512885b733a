/*
 * Downloads an asset bundle over HTTP on a hidden coroutine host that lives across scenes, takes
 * out one named asset and reports to a callback. LoadBundle creates the host once and starts Load
 * on it. Load fills an AssetBundleLoadingResult with either the asset or an error and then calls
 * the handler.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Bundles
{
    /// <summary>
    /// Downloads an asset bundle (the items' 3D models and icons, the shop's pictures) and takes one asset out of it;
    /// the handler gets the asset, or the download's error.
    /// </summary>
    public class Loader : BaseLoader
    {
        /// <summary>
        /// Created on the first LoadBundle call and shared by all later downloads.
        /// </summary>
        private static LoaderRunner runner;

        public static void LoadBundle<T>(string url, string assetName, Action<AssetBundleLoadingResult<T>> onReady) where T : UnityEngine.Object
        {
            if (runner == null)
            {
                GameObject go = new GameObject("Bundles.Loader");
                // HideAndDontSave and DontDestroyOnLoad keep the host out of the hierarchy and
                // alive across scene loads, so a scene change does not stop downloads that are
                // still running.
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<LoaderRunner>();
            }
            runner.StartCoroutine(Load(url, assetName, onReady));
        }

        private static IEnumerator Load<T>(string url, string assetName, Action<AssetBundleLoadingResult<T>> onReady) where T : UnityEngine.Object
        {
            AssetBundleLoadingResult<T> result = new AssetBundleLoadingResult<T>(url, assetName);
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                // Suspends the coroutine until the request finishes; the using block disposes the
                // request only after the bundle has been read from its data.
                yield return request.SendWebRequest();

                if (request.isError)
                {
                    result.Error = request.error;
                }
                else
                {
                    AssetBundle bundle = AssetBundle.LoadFromMemory(request.downloadHandler.data);
                    if (bundle == null)
                    {
                        result.Error = "No asset bundle at " + url;
                    }
                    else
                    {
                        result.LoadedAsset = bundle.LoadAsset<T>(assetName);
                        // Unload(false) frees the bundle but keeps the asset just taken from it.
                        // If the bundle has no asset of that name and type, LoadedAsset is null
                        // while HasError stays false.
                        bundle.Unload(false);
                    }
                }
            }

            // The handler is called once for each download, after success or failure.
            if (onReady != null)
            {
                onReady(result);
            }
        }

        /// <summary>The hidden object the downloads run on.</summary>
        private class LoaderRunner : MonoBehaviour
        {
        }
    }
}
