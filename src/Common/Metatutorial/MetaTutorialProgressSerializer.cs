/*
 * Saves, loads, checks and deletes meta tutorial progress as one binary-serialized file in the
 * persistent data folder. Save and load go through Storage and report back through callbacks. A
 * hidden, scene-persistent MonoBehaviour is created on demand to poll the IO in a coroutine, and
 * it destroys itself after the callback runs.
 */
using Thrift.Utilities;
using UnityEngine;
using UnityGameBase.Core.IO;
using System.Collections;
using System;
using System.IO;

namespace Common.Metatutorial
{
	public class MetaTutorialProgressSerializer : MonoBehaviour
	{
		static MetaTutorialProgressSerializer internalInstance;

		void ScheduleIO (WrappedIO io, Action onDone)
		{
			// Outside play mode the coroutine isn't started, so the callback fires at once without
			// waiting for the IO.
			if (!Application.isPlaying)
			{
				if(onDone != null)
				{
					onDone();
				}
				return ;
			}

			StartCoroutine (WaitForIsDone(io, onDone));
		}

		IEnumerator WaitForIsDone (WrappedIO io, Action onDone)
		{
			while (!io.IsDone) 
			{
				// Polls once per frame until the storage operation reports that it is done.
				yield return 0;
			}

			if (onDone != null) 
			{
				onDone ();
			}
		}

		static MetaTutorialProgressSerializer Instance 
		{
			get
			{
				if (internalInstance == null)
				{
					GameObject go = new GameObject ("_MetaTutorialProgressSerializer");
					DontDestroyOnLoad(go);
					internalInstance = go.AddComponent<MetaTutorialProgressSerializer> ();
					internalInstance.hideFlags = HideFlags.DontSave;
				}
				return internalInstance;
			}
		}

		static string GetPath ()
		{
			string persistentDataPath = Application.persistentDataPath;
			return Path.Combine (persistentDataPath, "uj.config");
		}

		public static void SaveProgress (MetaTutorialProgress content, Action<bool> onSaved = null)
		{
			// The serializer's format is a shared static setting, so it is set to binary before
			// every save and every load.
			Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
			string serialized = Thrift.Utilities.Serializer.SaveAsText (content);

			string path = GetPath ();


			// onSaved receives true once the IO reports done, and the instance is then destroyed;
			// the next access creates a new one.
			WrappedIO io = Storage.Save (path, serialized);
			Instance.ScheduleIO (io, () => 
            {

				if (onSaved != null) { onSaved (true); }
				DestroyInstance ();
			});
		}


		static void DestroyInstance ()
		{
			Destroy (internalInstance.gameObject);
		}

		/// <summary>
		/// If no progress file exists, the callback is never invoked.
		/// </summary>
		public static void LoadProgress (Action<MetaTutorialProgress> onSaved = null)
		{
			string path = GetPath ();
			bool s = Storage.Exists (path).FileExists;
			if (s) 
			{
				WrappedIO io = Storage.Load (path);
				Instance.ScheduleIO (io, () =>
				{

					string ret = io.GetContent ();
					Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
					MetaTutorialProgress progress = Thrift.Utilities.Serializer.LoadAsText<MetaTutorialProgress>(ret);
					
					if (onSaved != null) { onSaved (progress); }
					DestroyInstance ();
				});
			}
		}

		public static bool LocalProgressExists()
		{
			string path = GetPath ();
			bool exists = Storage.Exists (path).FileExists;
			return exists;
		}

		public static void DeleteProgress()
		{
			string path = GetPath ();
			Storage.Delete (path);	
		}
	}
}
