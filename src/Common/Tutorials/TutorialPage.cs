/*
 * An editor-authored asset describing one tutorial page. It holds localisation keys for the
 * header, subheader and text, with an optional mobile text, plus the image, the UI element to show
 * and the one to enable, the action, board positions, resource amounts and optional default and
 * mobile hints. TutorialInstance.Page copies these fields when it is built, so later edits to the
 * asset do not reach an instance that already exists.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using static Cyrevio.GamePieceManagement.Candidate;
using Common.IngameMenu;
using UnityEngine;
using GamePieceType = Cyrevio.GameLogic.Model.GamePieceType;
using Common.Unity.UI;
using Common.IngameMenu.ViewControllers;

namespace Common.Tutorials {
	[CreateAssetMenu(fileName = "TutorialPage", menuName = "Cyrevio/Tutorial/Page")]
	public class TutorialPage : ScriptableObject {

		public Sprite image;
		public string headerLoca;
		public string subHeaderLoca;
		public string textLoca;
		public string textLocaMobile;
		/// <summary>
		/// Both default to NONE.
		/// </summary>
		public TutorialUiReferences.UiElement uiElement = TutorialUiReferences.UiElement.NONE;
		public TutorialUiReferences.UiElement enabledButton = TutorialUiReferences.UiElement.NONE;
		public TutorialAction action;
		public TutorialOverlayButtonType overlayButton;
		public HexGridPosition candidatePosition;
		public HexGridPosition fromPosition;
		public HexGridPosition toPosition;

		/// <summary>
		/// These are created up front so a new asset has resource vectors ready to edit.
		/// </summary>
		public ResourceVector resourceGive = new ResourceVector();
		public ResourceVector resourceGet = new ResourceVector();

		/// <summary>
		/// Page does not copy this field.
		/// </summary>
		public bool foldout;

		public TutorialBuildingType buildMenuCategory;
		public CyrevioMenuStates menuState;
		/// <summary>
		/// A new page defaults to Road.
		/// </summary>
		public GamePieceType pieceType = GamePieceType.Road;
		public CandidateType quickBuildType;
		public TutorialQuestType questType;
		public CityImprovementType improvementType;
		public string specialLocaKey;
		public string questHeader;
		public string questDesc;
		public DevelopmentCardType devCardType;
		
		public TutorialHint tutorialHints;
		public TutorialHint tutorialHintsMobile;
		public bool allowGoingBack;
	}
}
