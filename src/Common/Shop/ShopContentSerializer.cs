/*
 * Saves and loads the shop cache as a Thrift-serialized file in the persistent data folder. A
 * hidden, lazily created component polls the asynchronous storage operations from a coroutine. A
 * static counter tracks unfinished operations, and after each one completes its callback runs and
 * the helper object is destroyed if nothing else is pending. Outside play mode coroutines do not
 * run, so callbacks fire immediately.
 */
using System;
using System.Collections;
using System.IO;
using Thrift.Utilities;
using UnityEngine;
using UnityGameBase.Core.IO;

namespace Common.Shop
{
    public class ShopContentSerializer : MonoBehaviour
    {
        private static ShopContentSerializer internalInstance;
        private static int pendingIO;

        //
        // file management
        //
        private void ScheduleIO(WrappedIO io, Action onDone)
        {
            if (!Application.isPlaying)
            {
                // io will not be scheduled since CoroutineRunner won't work
                // --> we assume that loading/saving finished in the same frame it was requested
                if (onDone != null)
                    onDone();

                return;
            }

            // The counter goes up before the coroutine starts, so a DestroyInstance call from
            // another finished operation keeps the helper alive for this one.
            pendingIO++;
            StartCoroutine(WaitForIsDone(io, onDone));
        }

        private IEnumerator WaitForIsDone(WrappedIO io, Action onDone)
        {
            while (!io.IsDone)
                yield return 0;

            // The counter goes down before the callback, so the callback's DestroyInstance call
            // sees this operation as finished.
            pendingIO--;

            if (onDone != null)
                onDone();
        }

        private static ShopContentSerializer Instance
        {
            get
            {
                if (internalInstance == null)
                {
                    GameObject go = new GameObject("_ShopContentSerializer");
                    // Survives scene loads so a scene change does not cut off pending I/O.
                    DontDestroyOnLoad(go);
                    internalInstance = go.AddComponent<ShopContentSerializer>();
                    internalInstance.hideFlags = HideFlags.DontSave;
                }
                return internalInstance;
            }
        }

        private static string GetShopContentPath()
        {
            string userDir = Application.persistentDataPath;
            return Path.Combine(userDir, "shop.config");
        }

        public static void SaveShopContent(ShopContent content, Action<bool> onSaved)
        {
            // The format is a shared static setting, so it is set before each save and load.
            Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
            string serialized = Serializer.SaveAsText(content);

            string progressFilePath = GetShopContentPath();
            WrappedIO io = Storage.Save(progressFilePath, serialized);
            Instance.ScheduleIO(io, () => 
            {
                if (onSaved != null)
                {
                    onSaved(true);
                }

                DestroyInstance();
            });
        }

        private static void DestroyInstance()
        {
            // Does nothing while other operations are still running or when the helper is already
            // destroyed.
            if (pendingIO > 0 || internalInstance == null)
                return;

            Destroy(internalInstance.gameObject);
            internalInstance = null;
        }

        public static void LoadShopContent(Action<ShopContent> onSaved)
        {
            string file = GetShopContentPath();
            // When no file exists nothing is scheduled and onSaved is never called.
            if (Storage.Exists(file).FileExists)
            {
                WrappedIO io = Storage.Load(file);
                Instance.ScheduleIO(io, () => 
                {
                    string content = io.GetContent();

                    Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
                    ShopContent sc = Serializer.LoadAsText<ShopContent>(content);

                    if (onSaved != null)
                    {
                        onSaved(sc);
                    }

                    DestroyInstance();
                });
            }
        }

        public static bool LocalShopContentExists()
        {
            string file = GetShopContentPath();
            return Storage.Exists(file).FileExists;
        }
    }
}
