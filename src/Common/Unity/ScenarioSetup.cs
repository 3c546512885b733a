/*
 * Holds the inspector-configured settings of one scenario, such as its file name, shuffle mode,
 * text keys, player count and victory points. It also holds the Rivals mode and theme sets, which
 * are set at runtime. Only the name and shuffle mode can be changed through properties; the other
 * serialized values are read-only outside the inspector.
 */
using System;
using Common.GameLogic;
using Common.Net;
using UnityEngine;

namespace Common.Unity {
	[Serializable]
	public class ScenarioSetup {
		[SerializeField, Tooltip("The name of the scenario ==> Filename!")]
        private string scenarioName;
		public string ScenarioName {
			get { return scenarioName; }
			set { scenarioName = value; }
		}

		[SerializeField, Tooltip("Is this map able to use a shuffle function")]
        private ShuffleMode mapShuffleMode;
		public ShuffleMode MapShuffleMode {
			get { return mapShuffleMode; }
			set { mapShuffleMode = value;  }
		}

		[SerializeField]
		private string headerTextKey;
		public string HeaderTextKey {
			get { return headerTextKey; }
		}

		[SerializeField]
		private string descriptionTextKey;
		public string DescriptionTextKey {
			get { return descriptionTextKey; }
		}

		[SerializeField]
		private Sprite descriptionSprite;
		public Sprite DescriptionSprite {
			get { return descriptionSprite; }
		}

		[SerializeField]
		private bool isTestSetup;
		public bool IsTestSetup {
			get { return isTestSetup; }
		}

		[SerializeField]
		private PlayersCount playersCount;
		public PlayersCount PlayersCount {
			get { return playersCount; }
		}


		/// <summary>
		/// The former field name lets data saved under the old name still load into this field; new
		/// instances start at 1.
		/// </summary>
		[SerializeField]
		[UnityEngine.Serialization.FormerlySerializedAs("standartVictoryPoints")]
		private int defaultVictoryPoints = 1;
		public int DefaultVictoryPoints {
			get { return defaultVictoryPoints; }
		}


		[SerializeField]
		private string almanacID;
		public string AlmanacID
		{
			get { return almanacID; }
		}

		[SerializeField]
		private bool isTutorial;
		public bool IsTutorial {
			get { return isTutorial; }
		}

		/// <summary>
		/// Turns the player-count option into a display string; for example,
		/// play_with_3_or_4_players gives "3,4", and any unlisted value gives "0".
		/// </summary>
		public string PlayersCountNumber {
			get {
				switch (playersCount) {
					case PlayersCount.play_with_3_or_4_players:
						return "3,4";
					case PlayersCount.play_with_3_players:
						return "3";
					case PlayersCount.play_with_4_players:
						return "4";
					default:
						return "0";
				}
			}
		}

		/// <summary>
		/// These four fields are private without SerializeField, so Unity does not save them; they
		/// start at None and hold only what SetRivalsGameInfo stored.
		/// </summary>
		private Rivals.GameLogic.Model.RivalsGameMode gameMode = Rivals.GameLogic.Model.RivalsGameMode.None;
		private Rivals.GameLogic.Model.RivalsThemeSetTypes themeSet1 = Rivals.GameLogic.Model.RivalsThemeSetTypes.None;
		private Rivals.GameLogic.Model.RivalsThemeSetTypes themeSet2 = Rivals.GameLogic.Model.RivalsThemeSetTypes.None;
		private Rivals.GameLogic.Model.RivalsThemeSetTypes themeSet3 = Rivals.GameLogic.Model.RivalsThemeSetTypes.None;

		public void SetRivalsGameInfo(Rivals.GameLogic.Model.RivalsGameMode _gameMode, Rivals.GameLogic.Model.RivalsThemeSetTypes _themeSet1, Rivals.GameLogic.Model.RivalsThemeSetTypes _themeSet2, Rivals.GameLogic.Model.RivalsThemeSetTypes _themeSet3) {
			gameMode = _gameMode;
            themeSet1 = _themeSet1;
            themeSet2 = _themeSet2;
            themeSet3 = _themeSet3;
		}

		/// <summary>
		/// Returns the values from the last SetRivalsGameInfo call, or None for each when it has
		/// not been called.
		/// </summary>
		public void GetRivalsGameInfo(out Rivals.GameLogic.Model.RivalsGameMode _gameMode, out Rivals.GameLogic.Model.RivalsThemeSetTypes _themeSet1, out Rivals.GameLogic.Model.RivalsThemeSetTypes _themeSet2, out Rivals.GameLogic.Model.RivalsThemeSetTypes _themeSet3) {
			_gameMode = gameMode;
            _themeSet1 = themeSet1;
            _themeSet2 = themeSet2;
            _themeSet3 = themeSet3;
		}
	}
}
