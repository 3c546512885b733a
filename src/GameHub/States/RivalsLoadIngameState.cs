/*
 * Names the Rivals in-game scene as the RivalsIngame member name of GameRoot.UniverseGameState
 * followed by GameRoot's scene suffix.
 */
using System;
using UnityEngine;
using GameHub.Screens;
using Common.Net;

namespace GameHub.States
{
	public class RivalsLoadIngameState : BaseLoadIngameState
	{
		public RivalsLoadIngameState( string name ) : base( name )
		{

		}

		protected override string GetIngameSceneName()
		{
			string sceneName = Enum.GetName( typeof( GameRoot.UniverseGameState), GameRoot.UniverseGameState.RivalsIngame ) + GameRoot.GetSceneSuffix();

			return sceneName;
		}
	}
}
