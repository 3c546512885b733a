/*
 * Turns tutorial page assets into a runtime tutorial. Each TutorialPage is copied into a Page:
 * localisation keys are wrapped in LString, mobile text and hints are preferred on mobile, and hex
 * positions are rebuilt or set to null. TutorialSetup creates instances and TutorialQueue shows
 * them. The OnTutorialViewed delegate carries the never-show-again choice back to both.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using static Cyrevio.GamePieceManagement.Candidate;
using Common.IngameMenu;
using Common.IngameMenu.ViewControllers;
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Common.Tutorials {

	public class TutorialInstance {
		public string Id { get; private set; }

		public List<Page> Pages { get; private set; }

		public TutorialPosition Position { get; private set; }

		public float Delay { get; private set; }
		
		/// <summary>
		/// This is a plain public delegate, not an event; TutorialSetup and TutorialQueue each add
		/// a handler to it.
		/// </summary>
		public Action<bool> OnTutorialViewed;
		
		public TutorialInstance(string id, TutorialPage[] tutPages, TutorialPosition pos, float delay) {
			Id = id;
			Pages = new List<Page>();

			// Pages keep the order of the asset array.
			foreach (TutorialPage tutPage in tutPages) {
				Page p = new Page(tutPage);
				Pages.Add(p);
			}

			Position = pos;
			Delay = delay;
		}

		public class Page {
			public Page(TutorialPage t) {
				Sprite = t.image;
				// An empty or null key becomes null rather than an LString, so users of Header,
				// SubHeader and Text must handle null.
				Header = string.IsNullOrEmpty(t.headerLoca) ? null : new LString(t.headerLoca);
				SubHeader = string.IsNullOrEmpty(t.subHeaderLoca) ? null : new LString(t.subHeaderLoca);
				// Mobile text is used only on mobile and only when it is set; otherwise textLoca
				// is used.
				if (GameRoot.IsMobile() && !string.IsNullOrEmpty(t.textLocaMobile)) {
					Text = string.IsNullOrEmpty(t.textLocaMobile) ? null : new LString(t.textLocaMobile);
				} else {
					Text = string.IsNullOrEmpty(t.textLoca) ? null : new LString(t.textLoca);
				}
				Action = t.action;
				ShowUiElement = t.uiElement;
				// Each position goes through CleanUpHexPosition, so an unset asset position
				// reaches the page as null.
				CandidatePosition = CleanUpHexPosition(t.candidatePosition);
				FromPosition = CleanUpHexPosition(t.fromPosition);
				ToPosition = CleanUpHexPosition(t.toPosition);
				TypeToBuild = t.buildMenuCategory;
				ResoucesGet = t.resourceGet;
				ResoucesGive = t.resourceGive;
				TypeForOverlay = t.overlayButton;
				MenuState = t.menuState;
				PieceType = t.pieceType;
				TradeQuestType = t.questType;
				SelectCandidateType = t.quickBuildType;
				ImprovementType = t.improvementType;
				EnableUiElement = t.enabledButton;
				SpecialLocaKey = t.specialLocaKey;
				QuestDesc = t.questDesc;
				QuestHeader = t.questHeader;
				DevCardType = t.devCardType;
				allowGoingBack = t.allowGoingBack;

				// The mobile hint replaces the default only on mobile and only when it is
				// assigned.
				if (GameRoot.IsMobile() && t.tutorialHintsMobile != null) {
					Hint = t.tutorialHintsMobile;
				} else {
					Hint = t.tutorialHints;
				}
			}

			/// <summary>
			/// Returns null when none of the face, edge or corner parts is set, or when PosType
			/// matches none of them. Otherwise it builds a new HexGridPosition from the part that
			/// matches PosType.
			/// </summary>
			private HexGridPosition CleanUpHexPosition(HexGridPosition pos) {
				if (pos.AsFacePos == null && pos.AsEdgePos == null && pos.AsCornerPos == null) {
					return null;
				}

				switch (pos.PosType) {
					case HexGridPositionType.Face:
						return new HexGridPosition(pos.AsFacePos);
					case HexGridPositionType.Edge:
						return new HexGridPosition(pos.AsEdgePos);
					case HexGridPositionType.Corner:
						return new HexGridPosition(pos.AsCornerPos);
				}

				return null;
			}

			public Sprite Sprite { get; private set; }

			public string Header { get; private set; }

			public string SubHeader { get; private set; }

			public string Text { get; private set; }

			public string SpecialLocaKey { get; private set; }

			public string QuestDesc { get; private set; }
			public string QuestHeader { get; private set; }

			public TutorialAction Action { get; private set; }

			public TutorialUiReferences.UiElement ShowUiElement { get; private set; }
			
			public TutorialUiReferences.UiElement EnableUiElement { get; private set; }

			/// <summary>
			/// The constructor does not fill this; it stays null until something outside assigns
			/// it.
			/// </summary>
			public ShowTutorialElementBase ShowTutorialHelper { get; set; }

			public TutorialBuildingType TypeToBuild { get; private set; }

			public TutorialOverlayButtonType TypeForOverlay { get; private set; }

			public HexGridPosition CandidatePosition { get; private set; }

			public HexGridPosition FromPosition { get; private set; }

			public HexGridPosition ToPosition { get; private set; }

			public ResourceVector ResoucesGive { get; private set; }

			public ResourceVector ResoucesGet { get; private set; }

			public CyrevioMenuStates MenuState { get; private set; }

			public GamePieceType PieceType { get; private set; }

			public TutorialQuestType TradeQuestType { get; private set; }

			public CandidateType SelectCandidateType { get; private set; }

			public CityImprovementType ImprovementType { get; private set; }

			/// <summary>
			/// DevCardType and Hint have internal setters, so code in the same assembly can change
			/// them after construction.
			/// </summary>
			public DevelopmentCardType DevCardType { get; internal set; }

			public TutorialHint Hint { get; internal set; }
			public bool allowGoingBack { get; private set; }
		}
	}
}
