/*
 * Fills a card tooltip screen from a card's definition. Show finds the CardToolTipReferences
 * holder in the screen instance, then SetCard writes colors, texts, cost rows, victory points and
 * attribute rows into it, so Show has to run first. Each setter shows the first N icons of a
 * prepared row and hides the rest, which clears what a previous card left.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using System;
using UnityGameBase.Core.Utils;
using System.Collections.Generic;
using UnityGameBase.Core;
using Common.Net;
using System.Linq;
using Common.Unity.Utilities;
using Rivals.Unity;
using Rivals;
using Common.Unity;
using UnityEngine.UI;
using Rivals.GameLogic.Model;
using Common.Unity.UI;
using Image = UnityGameBase.Core.XUI.Image;

namespace Rivals.IngameMenu {
    public class CardToolTipScreen : BaseScreen {
		CardToolTipReferences refs;
		protected List<PlayerDetails> usedPlayers;
        protected Action<int> onPlayerSelect;
        protected Action onCancel;
		
        public CardToolTipScreen() : base() { }
        
        public override void Show(Action onDone = null) {
            base.Show(onDone);
			// All setters read from refs, and this lookup is the only place it is assigned.
			refs = screenInstance.GetComponentInChildren<CardToolTipReferences>();
			if (refs == null) {
				Debug.LogError("Didn't find CardToolTipReferences");
			}
		}

		
		
		void SetCardAttributes (RivalsGameCardDefinition cardDef) {

			//set static attributes list
			int currentIndex = 0;
			// Each static attribute, in enumeration order, takes the next row of AttributeLists; a
			// VictoryPoint entry uses a row here too.
			foreach (KeyValuePair<RivalsCardAttribute, int> keyValuePair in cardDef.StaticAttributes) {
				var type = keyValuePair.Key;
				var value = keyValuePair.Value;
				var currentList = refs.AttributeLists[currentIndex++].list;

				//sprite is only used up to the value from rules - other ones are hidden
				var attributeIcon = ResourceToIconMapping.Instance.GetIconForRivalsAttributeIndex(type);
				for (int i = 0; i < currentList.Count; i += 1) {
					var currentPoint = currentList[i];
					// With value 2 and four points, points 0 and 1 get the icon on their first
					// child and points 2 and 3 are hidden.
					if (i < value) {
						currentPoint.transform.GetChild(0).GetComponent<Image>().sprite = attributeIcon;
						currentPoint.gameObject.SetActive(true);
					} else {
						currentPoint.gameObject.SetActive(false);
					}
				}
			}

			//clean/remove lines from list
			for (int i = currentIndex; i < refs.AttributeLists.Count; i++) {
				var currentList = refs.AttributeLists[i];
				foreach (var x in currentList.list) {
					x.gameObject.SetActive(false);
					}
				}
		}

		public void SetCard(RivalsGameCardComponent card) {

			RivalsGameCardDefinition cardDef = card.currentState.CardData.GetCardDefinition();
			if (cardDef != null)
			{
				
				SetCardColors(cardDef, card);
				SetCardText(cardDef, card);
				SetCardResources(cardDef);
				SetCardVictoryPoints(cardDef);
				SetCardAttributes(cardDef);
			}
			else
			{
				// Without a definition nothing is rewritten, so the tooltip keeps whatever the
				// previous card set.
				string warnString = "Card tool tip couldnt be set, missing card definition: " + card.CurrentState.CardData.ThemeCardDefinition.Id;
				Debug.LogWarning(warnString);
			}

		}

		void SetCardColors(RivalsGameCardDefinition cardDef, RivalsGameCardComponent card) {
			InfoBoxColors infoBoxColors = RivalsColorHelper.Instance.GetInfoBoxColors(cardDef);
			refs.HeadlineText.color = infoBoxColors.infoBoxBackgroundColor;
			refs.TabBackground1.color = infoBoxColors.infoBoxBackgroundColor;
			refs.TabBackground2.color = infoBoxColors.infoBoxBackgroundColor;
		}

		void SetCardText(RivalsGameCardDefinition cardDef, RivalsGameCardComponent card) {
			refs.HeadlineText.Key = cardDef.DescriptionHeadlineLoca;
			refs.Description.Key = cardDef.DescriptionContentLoca;

			// The returned value goes straight into the text field, unlike headline and
			// description, which are set by key.
			var localizedTextMap = RivalsCardUI.GetInfoBoxLocaKey(cardDef, RivalsCardUI.InfoBoxTabs.Tab1);
			refs.TabText1.text = localizedTextMap;
			localizedTextMap = RivalsCardUI.GetInfoBoxLocaKey(cardDef, RivalsCardUI.InfoBoxTabs.Tab2);
			refs.TabText2.text = localizedTextMap;
		}

		void SetCardResources (RivalsGameCardDefinition cardDef) {
			int index = 0;
			foreach (KeyValuePair<RivalsCardAttribute, int> keyValuePair in cardDef.Costs) {
				var type = keyValuePair.Key;
				var value = keyValuePair.Value;

				// Zero or negative costs are skipped without using a row, and costs beyond the
				// last row are dropped; costs {A:0, B:2, C:1} fill row 0 with two B icons and row
				// 1 with one C icon.
				if (value <= 0 || index >= refs.CostRows.Count) {
					continue;
				}

				var resourceIcon = ResourceToIconMapping.Instance.GetIconForRivalsAttributeIndex(type);
				var currentList = GetCostImagesForRow(refs.CostRows, index);
				SetupAmountOfImagesInList(value, resourceIcon, currentList);

				index++;
			}
			//unused lines are hidden
			for (int i = index; i < refs.CostRows.Count; i++) {
				var currentList = GetCostImagesForRow(refs.CostRows, i);
				SetupAmountOfImagesInList(0, null, currentList);
			}
		}

		void SetCardVictoryPoints(RivalsGameCardDefinition cardDef) {

			int amountVictoryPoints = 0;
			// The last VictoryPoint entry enumerated decides the count; with none it stays 0 and
			// all points are hidden.
			foreach (KeyValuePair<RivalsCardAttribute, int> keyValuePair in cardDef.StaticAttributes) {
				var type = keyValuePair.Key;
				var value = keyValuePair.Value;
				if (type == RivalsCardAttribute.VictoryPoint) {
					amountVictoryPoints = value;
				}
			}
			var currentList = GetImagePointsForList(refs.VictoryPointsList);
			// A null sprite leaves the point images unchanged and only toggles visibility.
			SetupAmountOfImagesInList(amountVictoryPoints, null, currentList);
		}



		/// <summary>
		/// Counts down a copy of amount per image: amount 3 over five images shows three and hides
		/// two; zero or negative hides all.
		/// </summary>
		void SetupAmountOfImagesInList(int amount, Sprite sprite, List<Image> imageList) {
			int amountCopy = amount;
			foreach (var x in imageList) {
				if (amountCopy > 0) {
					x.gameObject.SetActive(true);
					if (sprite != null) {
						x.sprite = sprite;
					}
				} else {
					x.gameObject.SetActive(false);
				}
				amountCopy--;
			}
		}

		List<Image> GetCostImagesForRow(List<GameObject> costRows,int row) {
			List<Image> costsImages = new List<Image>();
			var currentRow = costRows[row];
			foreach (Transform x in currentRow.transform) {
				//get resource icon not background frame icon
				costsImages.Add(x.GetChild(0).GetComponent<Image>());
			}
			return costsImages;
		}

		/// <summary>
		/// Unlike cost rows, the Image is read from each object itself, not from a child.
		/// </summary>
		List<Image> GetImagePointsForList(List<GameObject> list ) {
			List<Image> costsImages = new List<Image>();
			foreach (var x in list) {
				costsImages.Add(x.GetComponent<Image>());
			}
			return costsImages;
		}
	}
}
