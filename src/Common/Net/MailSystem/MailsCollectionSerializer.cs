using UnityEngine;
using UnityGameBase.Core.IO;
using Thrift.Utilities;
using Thrift.Protocol;
using System.IO;
using System.Collections;


namespace Common.Net.MailSystem
{

	/// <summary>
	/// Handles the saving and loading of a MailsCollection to disk and attaches/instantiates itself if needed.
	/// </summary>
	public class MailsCollectionSerializer : MonoBehaviour
	{

		/// <summary>
		/// Files are named "mails_&lt;userId&gt;.txt" under the persistent data path.
		/// </summary>
		private const string FileExtension = ".txt";

		
		/// <summary>
		/// Created lazily by Instance and nulled again by DestroyInstance.
		/// </summary>
		private static MailsCollectionSerializer internalInstance = null;

		/// <summary>
		/// Counts coroutines still waiting on IO; DestroyInstance keeps the object alive while this
		/// is above zero.
		/// </summary>
		private static int pendingIOCount = 0;
		
		
		/// <summary>
		/// The file needs to be loaded/saved while in the editor so it has to attach itself to some dynamic object.
		/// </summary>
		private static MailsCollectionSerializer Instance
		{
			get
			{
				if (internalInstance == null)
				{
					// DontDestroyOnLoad keeps a running coroutine alive across scene loads, and
					// DontSave keeps the helper object out of saved scenes.
					GameObject tmpGo = new GameObject("_MailsCollectionSerializer");
					DontDestroyOnLoad(tmpGo);
					internalInstance = tmpGo.AddComponent<MailsCollectionSerializer>();
					internalInstance.hideFlags = HideFlags.DontSave;
				}
				
				return internalInstance;
			}
		}


		private static string GetMailsCollectionPath(string userId)
		{
			string savePath = Application.persistentDataPath;
			// For example, userId "abc" gives "<persistentDataPath>/mails_abc.txt".
			return Path.Combine(savePath, "mails_" + userId + FileExtension);
		}


		public static void SaveMailsCollection(string userId, MailsCollection collection, System.Action<bool> onMailsCollectionSaved = null)
		{
			// The format is a static setting shared by all Serializer callers, so it is set right
			// before each save and load.
			Serializer.CurrentFormat = Serializer.Format.binary;
			
			string collectionString = Serializer.SaveAsText(collection);

			string path = GetMailsCollectionPath(userId);
			WrappedIO IO = Storage.Save(path, collectionString);

			Instance.ScheduleIO(IO, () => {
				if(onMailsCollectionSaved != null){
					// The callback always receives true; this method has no path that reports
					// false.
					onMailsCollectionSaved(true);
				}

				DestroyInstance();
			});
		}


		/// <summary>
		/// Destroys the the instance to not mess up the scene.
		/// </summary>
		private static void DestroyInstance()
		{
			// Another save or load may still be running on the shared instance.
			if (pendingIOCount > 0 || internalInstance == null)
			{
				return;
			}
			Object.Destroy(internalInstance.gameObject);
			internalInstance = null;
		}

		/// <summary>
		/// Wraps the IO inside a Coroutine (save/load changed to Loading/Saving) and waits until the coroutine is done before executing the action/event
		/// </summary>
		/// <returns>The Coroutine IEnumerator.</returns>
		/// <param name="io">The file to save or load.</param>
		private void ScheduleIO(WrappedIO io, System.Action onDone)
		{
			// Coroutines only run in play mode; outside it, onDone runs at once without waiting
			// for IsDone.
			if(Application.isPlaying){
				pendingIOCount++;
				StartCoroutine(WaitForIsDone(io, onDone));
			}else{
				if(onDone != null)
					onDone();
			}
		}
		
		private IEnumerator WaitForIsDone(WrappedIO io, System.Action onDone)
		{
			while (!io.IsDone)
			{
				// Polls once per frame.
				yield return 0;
			}

			// Decremented before onDone so that DestroyInstance, called from the callback, can see
			// a count of zero.
			pendingIOCount--;
			
			if (onDone != null)
			{
				onDone();
			}
		}
		
		


		public static void LoadMailsCollection(string userId, System.Action<MailsCollection> onMailsCollectionSaved)
		{
			string filepath = GetMailsCollectionPath(userId);

			// If no file exists, the callback is never invoked.
			if (Storage.Exists(filepath).FileExists)
			{
				WrappedIO IO = Storage.Load(filepath);
				
				Instance.ScheduleIO(IO, () => {
					string collectionString = IO.GetContent();
					
					Serializer.CurrentFormat = Serializer.Format.binary;
					MailsCollection collection = Serializer.LoadAsText<MailsCollection>(collectionString);

					if(onMailsCollectionSaved != null){
						onMailsCollectionSaved(collection);
					}

					DestroyInstance();
				});
					
			}
		}


		public static bool LocalMailsCollectionExists(string userId)
		{
			string path = GetMailsCollectionPath(userId);
			return Storage.Exists(path).FileExists;
		}
	}

}
