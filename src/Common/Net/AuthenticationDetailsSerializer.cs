/*
 * Persists a single AuthenticationDetails as Thrift binary in the file user.config under
 * Application.persistentDataPath, using the Storage IO wrapper. The API is static; save and load
 * finish asynchronously, and a hidden helper object that survives scene loads polls for completion
 * by coroutine. The helper is created on demand and destroyed after each finished save or load.
 * Delete and the existence check are synchronous.
 */
using System;
using System.Collections;
using System.IO;
using Thrift.Utilities;
using UnityEngine;
using UnityGameBase.Core.IO;

namespace Common.Net
{
    public class AuthenticationDetailsSerializer : MonoBehaviour
    {
        private static AuthenticationDetailsSerializer internalInstance = null;

        #region Private methods

        /// <summary>
        /// Outside play mode coroutines cannot run, so onDone fires at once without waiting for the
        /// IO to finish.
        /// </summary>
        private void ScheduleIO(WrappedIO io, Action onDone)
        {
            if (!Application.isPlaying)
            {
                if (onDone != null)
                {
                    onDone();
                }
            }
            else
            {
                StartCoroutine(WaitForIsDone(io, onDone));
            }
        }

        /// <summary>
        /// Checks IsDone once per frame and calls onDone on the first frame it is true.
        /// </summary>
        private IEnumerator WaitForIsDone(WrappedIO io, Action onDone)
        {
            while (io.IsDone == false)
            {
                yield return 0;
            }
            if (onDone != null)
            {
                onDone();
            }
        }

        /// <summary>
        /// Created lazily on first use, kept across scene loads, and marked DontSave so it is not
        /// stored with the scene.
        /// </summary>
        private static AuthenticationDetailsSerializer Instance
        {
            get
            {
                if (internalInstance == null)
                {
                    var obj = new GameObject("_AuthenticationDetailsSerializer");
                    GameObject.DontDestroyOnLoad(obj);
                    internalInstance = obj.AddComponent<AuthenticationDetailsSerializer>();
                    internalInstance.hideFlags = HideFlags.DontSave;
                }
                return internalInstance;
            }
        }

        /// <summary>
        /// Only the GameObject is destroyed; the next Instance access after that builds a new
        /// helper.
        /// </summary>
        private static void DestroyInstance()
        {
            GameObject.Destroy(internalInstance.gameObject);
        }

        private static string GetPath()
        {
            string directory = Application.persistentDataPath;
            return Path.Combine(directory, "user.config");
        }
        #endregion Private Interface

        #region Public methods

        /// <summary>
        /// The shared Serializer format is set to binary just before serializing, because it is a
        /// static setting other code can change. onDone always receives true, and the helper is
        /// destroyed once the callback returns.
        /// </summary>
        public static void SaveAuthenticationDetails(AuthenticationDetails details, Action<bool> onDone)
        {
            Serializer.CurrentFormat = Serializer.Format.binary;
            var content = Serializer.SaveAsText(details);
            var path = GetPath();
            WrappedIO result = Storage.Save(path, content);
            Instance.ScheduleIO(result, () =>
            {
                if (onDone != null)
                {
                    onDone(true);
                }
                DestroyInstance();
            });
        }

        /// <summary>
        /// If the file does not exist, nothing is scheduled and onDone is never called. The binary
        /// format is set again just before parsing, since another call may have changed it while
        /// the load was running.
        /// </summary>
        public static void LoadAuthenticationDetails(Action<AuthenticationDetails> onDone)
        {
            var path = GetPath();
            if (Storage.Exists(path).FileExists)
            {
                WrappedIO result = Storage.Load(path);
                Instance.ScheduleIO(result, () =>
                {
                    string content = result.GetContent();
                    Serializer.CurrentFormat = Serializer.Format.binary;
                    AuthenticationDetails details = Serializer.LoadAsText<AuthenticationDetails>(content);
                    if (onDone != null)
                    {
                        onDone(details);
                    }
                    DestroyInstance();
                });
            }
        }

        /// <summary>
        /// Called on logout and whenever SetupPlayer finds the type is none.
        /// </summary>
        public static void DeleteCurrentAuthentication()
        {
            var path = GetPath();
            Storage.Delete(path);
        }

        public static bool LocalAuthenticationExists()
        {
            var path = GetPath();
            return Storage.Exists(path).FileExists;
        }
        #endregion Public methods
    }
}
