/*
 * Supplies the Cyrevio values for the shared tutorial selection flow. Back navigation goes to
 * Cyrevio mode select, the common tutorial screen is used, and a started tutorial leads on to the
 * Cyrevio options and in-game loading states for the base game.
 */
using UnityEngine;
using Common.GameLogic;
using Common.Unity;
using Common.Unity.Utilities;
using Common.Net;
using Common.GameLogic.Model;
using GameHub.Screens;

namespace GameHub.States
{
	public class CyrevioTutorialSelectState : BaseTutorialSelectState
	{
		public CyrevioTutorialSelectState( string name ) : base( name )
		{

		}

		protected override GameHubMenuStates LastMainState 
		{
			get 
			{
				return GameHubMenuStates.CyrevioModeSelect;
			}
		}

		protected override ExpansionsEnum Expansion 
		{
			get 
			{
				return ExpansionsEnum.CyrevioBaseGame;
			}
		}

		protected override GameHubMenuStates LoadState 
		{
			get 
			{
				return GameHubMenuStates.CyrevioLoadIngame;
			}
		}

		protected override GameHubMenuStates OptionsState
		{
			get 
			{
				return GameHubMenuStates.CyrevioSingleplayerOptions;
			}
		}

		protected override string ScreenName
		{
			get 
			{
				return "CommonTutorialSelect";
			}
		}

		protected override GameType GameType
		{
			get 
			{
				return GameType.Cyrevio;
			}
		}
	}
}
