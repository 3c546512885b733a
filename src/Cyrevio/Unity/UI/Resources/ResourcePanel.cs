/*
 * Drives the resource panel for the player state carried by each controller event. When the game
 * starts, it shows or hides three expansion resources, builds tooltips for the rule set, and sets
 * every count without animation. After each action, a changed count queues a "+n" or "-n" overlay
 * on that resource's container. The new text and a wobble are deferred until the overlay fires,
 * while an unchanged count is written at once. Counts of zero or less are faded.
 */
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GameLogic.Model;
using Common.Unity.UI.ToolTips;
using Common.Unity.UI;
using Common.Net;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Resources {
	public class ResourcePanel : MonoBehaviour{
		[SerializeField] private List<ResourceUi> resources;
		[SerializeField] private EventOverlayQueue eventOverlayQueue;


		[SerializeField] private float alphaForZeroResources = 0.4f;
		[SerializeField] private Color green = Color.green;
		[SerializeField] private Color red = Color.red;

		[SerializeField] private Color fadeOutTextColor = Color.grey;
		[SerializeField] private float fadeOutAlphaImage = 0.4f;
		/// <summary>
		/// One inspector-configured entry per resource. LastValue is the count last written to it,
		/// used to work out deltas. The four key arrays supply extra tooltip text for the matching
		/// rule set.
		/// </summary>
		[System.Serializable] public class ResourceUi{
			public ResourceIndex index;
			public GameObject resourceContainer;
			public UnityEngine.UI.Text resourceText;
			public FadeToColor fadeToColorImage;
			public FadeToColor fadeToColorText;
			public Animator uiWobbleAnimator;
			public ToolTipComponent tooltipComponent;
			public string[] additionalBuildLocaKeysBaseGame;
			public string[] additionalBuildLocaKeysSf;
			public string[] additionalBuildLocaKeysCaK;
			public string[] additionalBuildLocaKeysCaKSf;

			public int LastValue { get; set;}
		}
            
		void Start () {

			UnityPlayerController.Instance.WhenAnyActionPlayed (this, OnAnyAction);
			UnityPlayerController.Instance.WhenGameStarted (this, OnGameStarted);
		}

		void OnGameStarted (DelayedControllerEvent delayedEvent){

			CyrevioGameRuleId ruleId = CyrevioGameUtils.GetRuleId (delayedEvent.CyrevioGameState);
			bool isCakOrCakSF = CyrevioGameUtils.IsCakOrCakSfExpansion (ruleId);

			// show cak resources if needed
			EnableResource(ResourceIndex.Coin, isCakOrCakSF);
			// Coin, Cloth and Paper are shown only in the two rule sets where
			// IsCakOrCakSfExpansion is true, and hidden in all others.
			EnableResource(ResourceIndex.Cloth, isCakOrCakSF);
			EnableResource(ResourceIndex.Paper, isCakOrCakSF);

			// init tooltips
			foreach(ResourceIndex index in Enum.GetValues(typeof(ResourceIndex))){
				// Resources with no configured entry get no tooltip.
				ResourcePanel.ResourceUi uiElement = resources.Find(resource => resource.index == index);
				if(uiElement == null){
					continue;
				}

				LString resourceName = new LString("ingame_labels_" + index.ToString().ToLower());
				
				string[] additionalBuildKeys;
				// The checks run in order and the first match wins. A rule set matching none of
				// them gets an empty list of extra keys.
				if (CyrevioGameUtils.IsBaseGame(delayedEvent.CyrevioGameState.StaticState.RuleId)){
					additionalBuildKeys = uiElement.additionalBuildLocaKeysBaseGame;
				}else if (CyrevioGameUtils.IsSeafarerExpansion(delayedEvent.CyrevioGameState.StaticState.RuleId)){
					additionalBuildKeys = uiElement.additionalBuildLocaKeysSf;
				}else if(CyrevioGameUtils.IsCakExpansion(delayedEvent.CyrevioGameState.StaticState.RuleId)){
					additionalBuildKeys = uiElement.additionalBuildLocaKeysCaK;
				}else if(CyrevioGameUtils.IsCakSfExpansion(delayedEvent.CyrevioGameState.StaticState.RuleId)){
					additionalBuildKeys = uiElement.additionalBuildLocaKeysCaKSf;
				}else {
					additionalBuildKeys = new string[0];
				}
				CreateTooltip(uiElement, additionalBuildKeys);
			}
			// Passing false writes the starting counts without popups and sets each LastValue as
			// the baseline for later deltas.
			SetAllResources (delayedEvent, false);
		}

		/// <summary>
		/// Each extra key is localized, and the results are joined with ", ", with no separator
		/// after the last. For example, three keys give three texts with two separators, and an
		/// empty array gives an empty string. The joined text and the localized resource name are
		/// then passed as parameters to "resource_tooltip".
		/// </summary>
		void CreateTooltip(ResourcePanel.ResourceUi res, string[] addStrings){
			ResourceIndex resourceIdx = res.index;
			LString resourceName = new LString("ingame_labels_" + resourceIdx.ToString().ToLower());
			string addStringsToAdd = string.Empty;
			for(int i=0; i<addStrings.Length; i++){
				string add = addStrings[i];
				addStringsToAdd += new LString(add);
				if(i < addStrings.Length -1){
					addStringsToAdd += ", ";
				}
			}
			res.tooltipComponent.Text = new LString ("resource_tooltip").Params (new object[]{resourceName, addStringsToAdd});
		}

		void OnAnyAction (CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			SetAllResources (delayedEvent);
		}

		void SetAllResources(DelayedControllerEvent delayedEvent, bool fireAnimation = true){
			ResourceVector resourcesVector = delayedEvent.CyrevioPlayerState.Inventory.Resources.ToResourceVector ();
			foreach (ResourceIndex res in Enum.GetValues (typeof(ResourceIndex))) {
				double amount = resourcesVector [res];
				SetAmount(res, amount, fireAnimation);
			}
		}

		/// <summary>
		/// The default of false does not apply on the panel's own paths, because SetAllResources
		/// always passes the flag explicitly.
		/// </summary>
		void SetAmount(ResourceIndex idx, double amount, bool fireAnimation = false){
			ResourcePanel.ResourceUi res = resources.Find(r=>r.index == idx);
			if (res != null) {
				int intAmount = (int)amount;
				// For example, LastValue 2 and a new count of 5 queues green "+3" with no sprite.
				// The label keeps showing 2 until the overlay fires, then shows 5 and plays the
				// wobble.
				if (fireAnimation && intAmount != res.LastValue) {
					Color color = intAmount > res.LastValue ? green : red;
					string sign = intAmount > res.LastValue ? "+" : "-";
					sign += Math.Abs(intAmount-res.LastValue).ToString();
					eventOverlayQueue.QueueText (res.resourceContainer.transform, sign, color, null, 
						()=>{
							SetTextAndAlpha(res, intAmount);
							res.uiWobbleAnimator.SetTrigger("show");
						});
				} else {
					SetTextAndAlpha (res, intAmount);
				}
				// LastValue advances immediately, not when the overlay fires, so the next delta is
				// measured from the newest count. Overlays fire in queue order, so the deferred
				// writes also land in order and the latest count ends up shown.
				res.LastValue = intAmount;
			}
		}

		void SetTextAndAlpha(ResourcePanel.ResourceUi res, int a){
			res.resourceText.text = a.ToString ();
			// A count above 0 shows at full white. Zero or less fades the image to alpha
			// fadeOutAlphaImage and the text to fadeOutTextColor.
			Color colorImage = a > 0 ? Color.white : new Color (1f, 1f, 1f, fadeOutAlphaImage);
			Color colorText = a > 0 ? Color.white : fadeOutTextColor;
			res.fadeToColorImage.FadeTo (colorImage, false);
			res.fadeToColorText.FadeTo (colorText, false);
		}

		/// <summary>
		/// An index with no configured entry is ignored.
		/// </summary>
		void EnableResource(ResourceIndex idx, bool showRes){
			ResourcePanel.ResourceUi res = resources.Find(r=>r.index == idx);
			if (res != null) {
				res.resourceContainer.SetActive (showRes);
			}
		}
	}
}
