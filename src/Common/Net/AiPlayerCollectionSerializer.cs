using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityGameBase.Core.IO;
using Thrift.Utilities;
using Thrift.Protocol;

namespace Common.Net
{

	/// <summary>
	/// Handles the saving and loading of an AiPlayerCollection to disk and attaches/instantiates itself if needed.
	/// </summary>
	public class AiPlayerCollectionSerializer : MonoBehaviour
	{
		
		private static AiPlayerCollectionSerializer internalInstance = null;

		/// <summary>
		/// Wraps the IO inside a Coroutine (save/load changed to Loading/Saving) and waits until the coroutine is done before executing the action/event
		/// </summary>
		/// <returns>The Coroutine IEnumerator.</returns>
		/// <param name="io">The file to save or load.</param>
		private void ScheduleIO(WrappedIO io, Action onDone)
		{
			// Coroutines only run in play mode, so outside it onDone fires at once without waiting
			// for the IO to finish.
			if(Application.isPlaying){
				StartCoroutine(WaitForIsDone(io, onDone));
			}else{
				if(onDone != null)
					onDone();
			}
		}
		
		private IEnumerator WaitForIsDone(WrappedIO io, Action onDone)
		{
			while (!io.IsDone)
			{
				// Polls once per frame until the IO reports done.
				yield return 0;
			}
			
			if (onDone != null)
			{
				onDone();
			}
		}
		
		private static AiPlayerCollectionSerializer Instance
		{
			get
			{
				if (internalInstance == null)
				{
					// Lazily creates a host object that survives scene loads; DontSave keeps it
					// out of saved scenes.
					GameObject tmpGo = new GameObject("_AiPlayerCollectionSerializer");
					DontDestroyOnLoad(tmpGo);
					internalInstance = tmpGo.AddComponent<AiPlayerCollectionSerializer>();
					internalInstance.hideFlags = HideFlags.DontSave;
				}

				return internalInstance;
			}
		}

		private static string GetAiPlayerCollectionPath()
		{
			string savePath = Application.persistentDataPath;
			return Path.Combine(savePath, "aiplayers.config");
		}

		public static void SaveAiPlayersCollection(AiPlayerCollection collection, Action<bool> onSaved)
		{
			// The format is global static state, so it is set right before each serialize call.
			Serializer.CurrentFormat = Serializer.Format.binary;
			string collectionString = Serializer.SaveAsText(collection);

			string path = GetAiPlayerCollectionPath();
            WrappedIO io = Storage.Save(path, collectionString);

			// onSaved always receives true.
			Instance.ScheduleIO(io, () => {
                if(onSaved != null)
                {
                    onSaved(true);
                }

                DestroyInstance();
            });
		}

		/// <summary>
		/// Destroys the the instance to not mess up the scene.
		/// </summary>
		private static void DestroyInstance()
		{
			Destroy(internalInstance.gameObject);
		}

		public static void LoadAiPlayerCollection(Action<AiPlayerCollection> onSaved)
		{
			string filepath = GetAiPlayerCollectionPath();
			
			// When no file exists, onSaved is never called.
			if (Storage.Exists(filepath).FileExists)
			{
				WrappedIO io = Storage.Load(filepath);
				Instance.ScheduleIO(io, () => {
					string collectionString = io.GetContent();
					
					// Set again here because another call may have changed the format while
					// loading.
					Serializer.CurrentFormat = Serializer.Format.binary;
					AiPlayerCollection collection = Serializer.LoadAsText<AiPlayerCollection>(collectionString);

					if(onSaved != null){
						onSaved(collection);
					}
					
					DestroyInstance();
				});
				
							
			}
		}

		public static bool LocalAiPlayerCollectionExists()
		{
			string path = GetAiPlayerCollectionPath();
			return Storage.Exists(path).FileExists;
		}
	}

}
