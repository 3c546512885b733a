/*
 * Keeps the scenario and the GameInformation for the upcoming game and fills them in for a
 * single-player match.
 */
using Common.GameLogic;
using Common.Net;
using UnityEngine;
using UnityGameBase;

namespace Common.Unity {
	public class ScenarioSetupComponent : GameComponent<GameRoot> {
		public static ScenarioSetupComponent Instance { get; private set; }

		public GameInformation GameInfo {
			get { return gameInfo; }
			private set { gameInfo = value; }
		}

		[SerializeField]
		private ScenarioSetup scenario;
		public ScenarioSetup Scenario
		{
			get { return scenario; }
			set { scenario = value; }
		}

		/// <summary>
		/// Replaces any GameInformation set in the inspector with a new one, so
		/// SetupSingleplayerGame must run after this Start.
		/// </summary>
		public void Start() {
			Instance = this;

			GameInfo = new GameInformation();
		}

		[SerializeField]
		private GameInformation gameInfo;

		public void SetupSingleplayerGame(ExpansionsEnum expansion, ScenarioSetup setup)
		{
		  	Scenario = setup;

			GameInfo.SetSinglePlayerMatch();

			ExpansionsEnum[] expansions = new ExpansionsEnum[] { expansion };
            GameInfo.SetExpansions( expansions );

			// The scenario name and shuffle flag are set only when GameInfo reports the Cyrevio
			// game type; any shuffle mode other than NoShuffeling turns shuffling on.
			if (GameInfo.GetGameType() == Common.GameLogic.Model.GameType.Cyrevio) {
				string[] chosenScenarios = new string[] { setup.ScenarioName };
                GameInfo.SetScenarios( chosenScenarios );
				GameInfo.UseShuffleMap = setup.MapShuffleMode != ShuffleMode.NoShuffeling;
			}

			GameInfo.VictoryPoints = setup.DefaultVictoryPoints;

		}
	}
}
