/*
 * Saves and loads AI player details and the almanac as Thrift text under Unity's persistent data
 * path, and deletes the almanac. Each save or load starts a Storage operation and hands it to
 * ScheduleIO on a lazily created hidden singleton. In play mode, that singleton's coroutine polls
 * the operation every frame and then runs the caller's callback. Serializer.CurrentFormat is a
 * shared static setting, so every save and load sets it to binary right before converting.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.IO;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic;
using Common.PlayerAccount.Almanac;
using Common.Net;
using UnityGameBase.Core.IO;

namespace Common.GameLogic.Model
{
	public class CommonCyrevioSerializer : MonoBehaviour
	{
		/* --------------------------------------
		 * 
		 *  AI Player 
		 * 
		 * -------------------------------------- */
		private const string FileExtension = ".txt";

		//  only to create a unity object
		static CommonCyrevioSerializer internalInstance = null;

		/// <summary>
		/// Creates on first use a GameObject that DontDestroyOnLoad keeps across scene loads and
		/// HideFlags.DontSave keeps out of saved scenes; it exists only so coroutines have a
		/// MonoBehaviour to run on.
		/// </summary>
		static private CommonCyrevioSerializer Instance
		{
			get
			{
				if (internalInstance == null)
				{
					GameObject go = new GameObject("_CommonPlayerSerializer");
					DontDestroyOnLoad(go);

					internalInstance = go.AddComponent<CommonCyrevioSerializer>();
					internalInstance.hideFlags = HideFlags.DontSave;
				}
				return internalInstance;
			}
		}

		private void ScheduleIO(WrappedIO io, Action onDone)
		{
			// Outside play mode coroutines do not run, so the callback is called at once without
			// waiting for io.IsDone.
			if (Application.isPlaying == false)
			{
				if (onDone != null)
					onDone();
				return;
			}
			StartCoroutine(WaitForIsDone(io, onDone));
		}
		private IEnumerator WaitForIsDone(WrappedIO io, Action onDone)
		{
			while (io.IsDone == false)
			{
				// Yielding 0 resumes the loop on the next frame, so IsDone is checked once per
				// frame.
				yield return 0;
			}

			if (onDone != null)
				onDone();
		}

		static private string GetAIPlayerDetailsPath(AIPlayerNames playerDetails)
		{
			string persistentDataPath = Application.persistentDataPath;
			// The file name is the enum value's name plus .txt, so a value named X maps to
			// persistentDataPath/X.txt.
			string commonPlayerPersistenPath = Path.Combine(persistentDataPath, playerDetails.ToString() + FileExtension);
			return commonPlayerPersistenPath;
		}

		static public void SaveAIPlayerDetails(PlayerDetails playerDetails, Action<bool> onPlayerDetailsSaved)
		{
			Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
			string content = Thrift.Utilities.Serializer.SaveAsText<PlayerDetails>(playerDetails);

			string path = null;
			// Picks the path whose enum name equals the player's Id; if no name matches, path
			// stays null when it is passed to Storage.Save.
			foreach (AIPlayerNames name in Enum.GetValues(typeof(AIPlayerNames)))
			{
				if (playerDetails.Id == name.ToString())
				{
					path = GetAIPlayerDetailsPath(name);
				}
			}

			var io = Storage.Save(path, content);
			// The callback always receives true once the write reports done; no failure value is
			// ever passed.
			Instance.ScheduleIO(io, () =>
			{
				if (onPlayerDetailsSaved != null)
					onPlayerDetailsSaved(true);
			});
		}

		static public void LoadAIPlayerDetails(AIPlayerNames aiPlayer, Action<PlayerDetails> onPlayerDetailsLoaded)
		{
			string path = GetAIPlayerDetailsPath(aiPlayer);
			bool commonPlayerFilePath = Storage.Exists(path).FileExists;
			// When the file is missing, the callback is never called, unlike LoadAlmanac, which
			// passes null.
			if (commonPlayerFilePath == true)
			{
				var io = Storage.Load(path);
				Instance.ScheduleIO(io, () =>
				{
					// Content is read only inside the callback, after the load reports done in
					// play mode.
					string content = io.GetContent();
					Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
					PlayerDetails details = Thrift.Utilities.Serializer.LoadAsText<PlayerDetails>(content);
					if (onPlayerDetailsLoaded != null)
						onPlayerDetailsLoaded(details);
				});
			}
		}



		/* --------------------------------------
		 * 
		 *  Almanac 
		 * 
		 * -------------------------------------- */
		public static string GetAlmanacPath()
		{
			string persistentDataPath = Application.persistentDataPath;
			// The almanac file has no extension, unlike the .txt AI player files.
			string almanacPath = Path.Combine(persistentDataPath, "Almanac");
			return almanacPath;
		}

		static public void SaveAlmanac(Almanac almanac, Action<bool> onAlmanacSaved)
		{
			Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
			string content = Thrift.Utilities.Serializer.SaveAsText<Almanac>(almanac);

			string path = GetAlmanacPath();

			var io = Storage.Save(path, content);
			Instance.ScheduleIO(io, () =>
			{
				if (onAlmanacSaved != null)
					onAlmanacSaved(true);
			});
		}

		static public void LoadAlmanac(Action<Almanac> onAlmanacLoaded)
		{
			string path = GetAlmanacPath();
			bool almanacFileExists = Storage.Exists(path).FileExists;
			if (almanacFileExists == true)
			{
				var io = Storage.Load(path);
				Instance.ScheduleIO(io, () =>
				{
					string content = io.GetContent();
					Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
					Almanac almanac = Thrift.Utilities.Serializer.LoadAsText<Almanac>(content);
					if (onAlmanacLoaded != null)
						onAlmanacLoaded(almanac);
				});
			}
			else
			{
				if (onAlmanacLoaded != null)
					onAlmanacLoaded(null);
			}
		}

		public static bool DeleteAlmanac()
		{
			string path = GetAlmanacPath();
			bool almanacFileExist = Storage.Exists(path).FileExists;
			if (almanacFileExist == false)
			{
				return false;
			}

			// Deletion is neither scheduled nor awaited; true only means the file existed before
			// the call.
			Storage.Delete(path);
			return true;
		}
	}
}
