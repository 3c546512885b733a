/*
 * Loads the in-game scene named by the subclass as soon as the state starts. First, if no
 * multiplayer match is running, it tells the server the player is in a single-player game.
 */
using System;
using Common.Net;
using GameHub.Screens;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.Utils;

namespace GameHub.States
{
	public abstract class BaseLoadIngameState : BaseState
	{
		protected BaseLoadIngameState(string name) 
			: base(name)
		{
		}

		/// <summary>
		/// onDone runs right after the scene load is requested, and empty screen settings are
		/// applied after that.
		/// </summary>
		public override void Start(Action onDone = null)
		{
			if (!CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
			{
				CommonNetworking.Instance.GameSparksSender.SendIsInSinglePlayerGame();
			}

			NextScene nextScene = new NextScene(this.GetIngameSceneName());
			Game.Instance.sceneTransition.LoadScene(nextScene, true);

			if (onDone != null) onDone();
			ScreenSettingsCollection.ApplyEmptySettings();
		}

		public override void End(Action onDone = null)
		{
			if (onDone != null) onDone();
		}

		public override void Update()
		{
		}

		public override void Dispose()
		{
		}

		protected abstract string GetIngameSceneName();
	}
}
