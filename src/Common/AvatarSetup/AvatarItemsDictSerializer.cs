/*
 * Saves and loads the avatar catalog as a file named items.txt under
 * Application.persistentDataPath through the Storage API. A hidden helper GameObject, created on
 * first use and kept across scene loads, runs one coroutine per IO operation that waits until it
 * finishes and then calls back; a static count of pending operations decides when the helper may
 * be destroyed.
 */
using System;
using System.IO;
using Thrift.Utilities;
using UnityEngine;
using UnityGameBase.Core.IO;

namespace Assets.scripts.Common.PlayerAccount.Avatar
{
    class AvatarItemsDictSerializare
    {
    }
}

namespace Common.AvatarSetup 
{
	public class AvatarItemsDictSerializer:MonoBehaviour
	{
		private const string FileExtension = ".txt";

		private static AvatarItemsDictSerializer internalInstance;

		private static int pendingIOCount;

		private void ScheduleIO(WrappedIO io, Action onDone)
		{
			// Outside play mode no coroutine runs: the callback fires at once without waiting for
			// the IO, and the counter is not changed.
			if (!Application.isPlaying) {
				if (onDone != null) {
					onDone ();
				}
			} else {
				pendingIOCount++;
				StartCoroutine (WaitForIsDone (io, onDone));
			}
		}

		private System.Collections.IEnumerator WaitForIsDone(WrappedIO io, Action onDone)
		{
			// Polls once per frame until the operation reports done.
			while(!io.IsDone)
			{
				yield return 0;
			}
			pendingIOCount--;
			if (onDone != null) {
				onDone ();
			}
		}

		private static AvatarItemsDictSerializer Instance
		{
			get{
				if (internalInstance == null) {
					GameObject go = new GameObject ("_AvatarItemsDictSerializer");
					DontDestroyOnLoad (go);
					internalInstance = go.AddComponent<AvatarItemsDictSerializer>();
					internalInstance.hideFlags = HideFlags.DontSave;
				}
				return internalInstance;
			}
		}

        private static string GetPath()
        {
            string path = Application.persistentDataPath;
            return Path.Combine(path, "items" + FileExtension);
        }

		public static void SaveItems(AvatarItemsDictionary dict, Action<bool> onItemsCollectionSaved = null)
		{
            // CurrentFormat is static and shared, so it is set before every save and every load.
            Serializer.CurrentFormat = Serializer.Format.binary;
			string json = Serializer.SaveAsText<AvatarItemsDictionary>(dict);
            string path = GetPath();
			WrappedIO io = Storage.Save(path, json);
            Instance.ScheduleIO(io, delegate ()
            {
                if(onItemsCollectionSaved != null) onItemsCollectionSaved(true);
                DestroyInstance();
            });
		}

		private static void DestroyInstance()
		{
			// Kept alive while other operations are pending; once destroyed, Unity's null check on
			// internalInstance reports it missing, so the Instance getter builds a new one.
			if (pendingIOCount > 0) {
				return;
			}
			Destroy (internalInstance.gameObject);
		}

		public static void LoadItems(Action<AvatarItemsDictionary> onItemsCollectionSaved)
		{
			string path = GetPath();
			// When no file exists the callback is never called.
			if (Storage.Exists (path).FileExists) {
				WrappedIO io = Storage.Load (path);
				Instance.ScheduleIO (io, () => {
					string json = io.GetContent();
                    Serializer.CurrentFormat = Serializer.Format.binary;
					AvatarItemsDictionary dict = Serializer.LoadAsText<AvatarItemsDictionary>(json);
					if(onItemsCollectionSaved != null) onItemsCollectionSaved(dict);
					DestroyInstance();
				});
            }
		}

		public static bool ItemsExist()
		{
			string path = GetPath ();
			return Storage.Exists (path).FileExists;
		}
    }
}
