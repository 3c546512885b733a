using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using Common.Unity.Animation;
using UnityGameBase;

/// <summary>
/// This is the base class for all fan of cards that are used across the game, i.e. development cards, resource cards and progress development cards.
/// </summary>
namespace Common.Unity
{
    /// <summary>
    /// cardObjects[stack][card] holds the shown objects; a stack moves as one, led by its first
    /// card. All started fans are listed in mInstances, so opening one fan can hide the others.
    /// </summary>
    public abstract class BaseCardFanComponent : GameComponent<GameRoot>
    {
		public delegate void AnimationFinishedDelegate();

		/// <summary>
		/// CyrevioGameCard prefab
		/// </summary>
		public GameObject gameCardObject;
		
		/// <summary>
		/// Maximal size of a single stack
		/// </summary>
		public int maxStackSize = 3;
		
		/// <summary>
		/// Horizontal padding between stacks
		/// </summary>
		public int xPadding = 35;
		
		/// <summary>
		/// Vertical offset for each stack
		/// </summary>
		public int yDrop = -5;

		/// <summary>
		/// How much the stacks are turned from the middle to left and right
		/// </summary>
		public int bowValue = 7;

		/// <summary>
		/// Scaling factor for each stack
		/// </summary>
		public float scale = 0.01f;

		/// <summary>
		/// Event that is fired if this FanComponent is selected
		/// </summary>
		public event System.Action OnSelectFan;

		/// <summary>
		/// Event that is fired when a card is selected from this FanComponent
		/// </summary>
		public event System.Action<GameCard> OnSelectCard;

		/// <summary>
		/// Event that is fired when a card is played from this FanComponent
		/// </summary>
		public event System.Action OnPlayCard;

		/// <summary>
		/// All cards that are available on this FanComponent
		/// </summary>
		protected List<GameCard> cards;
		
		/// <summary>
		/// All cardobjects that are on this fan component sorted by and within stacks
		/// </summary>
		protected List<List<GameObject>> cardObjects;
		
		/// <summary>
		/// The selected card object
		/// </summary>
		protected GameObject selectedCard;
		
		/// <summary>
		/// All card actions that have to be considered when they are enabled or disabled
		/// </summary>
		protected List<CommonGameActionState> cardActions = new List<CommonGameActionState>();
		
		/// <summary>
		/// Determines that fan can be unselected
		/// </summary>
		protected bool canUnselectFan = true;
		
		/// <summary>
		/// List of all instances of the BaseCardFanComponent
		/// </summary>
		protected static List<BaseCardFanComponent> mInstances = new List<BaseCardFanComponent>();

		/// <summary>
		/// determines the bool of the input
		/// </summary>
		private bool enableInput = true;

		[SerializeField]
		private TutorialUiReferences uiReferences;
    	

		/// <summary>
		/// Returns all current instances of a fan components
		/// </summary>
		public static List<BaseCardFanComponent> Instances
		{
			get { return mInstances; }
		}

		/// <summary>
		/// Return if this component is currently selected
		/// </summary>
		public bool IsFanSelected { get; protected set; }

		/// <summary>
		/// Return if a card is currently selected
		/// </summary>
		public bool IsCardSelected { get { return selectedCard != null; } }

		/// <summary>
		/// Return if this is the resource-card fan. This setting changes the behaviour during the tutorial.
		/// </summary>
		protected abstract bool IsResourceCardFan { get; }
		
		/// <summary>
		/// Return the current instance of the fancomponent
		/// </summary>
		public static BaseCardFanComponent Instance { get; private set; }
		
		/// <summary>
		/// Return the uis of the current fan component
		/// </summary>
		public TutorialUiReferences UiReferences { 
			get { return uiReferences; }
		}

		/// <summary>
		/// Creates the cardObjectsList and the gameactions that can be happen at the fanCard
		/// </summary>
		void Start()
		{
		    // With several fans, Instance is whichever started last.
		    Instance = this;
			cardObjects = new List<List<GameObject>>();
			CreateGameActions();
			// Listed only after cardObjects exists, because other fans call ShowCards and
			// HideCards on every listed instance.
			mInstances.Add(this);
		}

		void OnDestroy(){
			if (UnityPlayerController.Instance != null) {
				UnityPlayerController.Instance.RemoveSubscriptions(this);
			}
			// Removed so ShowAllInstances and HideOtherInstances never reach a destroyed fan.
			mInstances.Remove(this);
		}

		/// <summary>
		/// Creates the gameactions to subscribe to the playercontroller.
		/// </summary>
        protected abstract void CreateGameActions();

		/// <summary>
		/// Update cards that are available for playing and subscribe to controller to get cards that are not available anymore.
		/// </summary>
		/// <param name="actions">Game action to update cards on</param>
		/// <param name="delayedEvent">Event that is raised if a player can play a card</param>
		public void UpdateCardActions(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent)
		{
			// Copied, so later changes to the caller's list do not reach the fan.
			cardActions = new List<CommonGameActionState>(actions);
		}
		
		/// <summary>
		/// Clears all game card actions if actions are not available anymore
		/// </summary>
		/// <param name="actionId">Game action to remove cards on</param>
		/// <param name="delayedEvent">Event that is raised if a player can't play a card</param>
		public void ClearCardActions(CommonActionId actionId, DelayedControllerEvent delayedEvent)
		{
			// Clears every action, whatever actionId is given.
			cardActions.Clear();
		}
		
		void Update()
		{
            // Off while the cards are hidden, so a hidden fan ignores clicks.
            if (enableInput)
            {
                UpdateInput();
            }
		}

		/// <summary>
		/// Gets the actual card object that is hit by a raytrace
		/// (override to modify the behaviour of the card hit detection)
		/// </summary>
		/// <returns>The cardObject that was hit</returns>
		public static GameObject GetTouchedCardObject()
		{
			return CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.Cards, null);
		}
		
		/// <summary>
		/// Watches for input and reacts on hitting the card that will be played or the fan component
		/// </summary>
		private void UpdateInput()
		{
			bool isTutorialRunning = IngameTutorialController.Instance.IsTutorialRunning;
			bool isResourceCardFan = IsResourceCardFan;
			bool isDevAvailable = IngameTutorialController.Instance.IsButtonAvailable(TutorialUiReferences.UiElement.DEVELOPMENTCARD);
			// During a tutorial only a fan other than the resource fan reacts, and only while the
			// development card button is enabled.
			bool dontHaveToPlay = isTutorialRunning && !isResourceCardFan && isDevAvailable;

			// Opening happens on release. Outside a tutorial, clicks over UI are ignored; during a
			// tutorial that check is skipped.
			if (Input.GetMouseButtonUp(0) && CameraController.Instance.EnableUserControlling
				&& (isTutorialRunning || !Utilities.Utilities.IsPointerOverGameObject())
				&& (!isTutorialRunning || dontHaveToPlay))
			{
				if (!IsFanSelected)
				{
					var touchedCard = GetTouchedCardObject();
					if (touchedCard != null)
					{
						// Only a card of this fan opens it; a card of another fan is ignored.
						if (cardObjects.SelectMany(x => x).ToList().Contains(touchedCard))
						{
							if (OnSelectFan != null)
							{
								OnSelectFan();
							}
							ZoomFan(true);
						}
					}
				}
			}
			else if (Input.GetMouseButtonDown(0))
			{
				// Selecting happens on press and opening on release, so the press of the click
				// that opens the fan cannot also select a card.
				if (isTutorialRunning || !Utilities.Utilities.IsPointerOverGameObject())
				{
					if (!isTutorialRunning || isTutorialRunning && IngameTutorialController.Instance.IsButtonAvailable(TutorialUiReferences.UiElement.DEVELOPMENTCARD))
					{
						if (IsFanSelected)
						{
							var touchedCard = GetTouchedCardObject();
							// Pressing beside the cards closes the fan only when no card is
							// selected, closing is allowed, and no tutorial keeps the development
							// card button on.
							if (touchedCard == null && selectedCard == null && canUnselectFan)
							{
								if (!isTutorialRunning || !IngameTutorialController.Instance.IsButtonAvailable(TutorialUiReferences.UiElement.DEVELOPMENTCARD))
								{
									ZoomFan(false);
								}
							}
							// A press while a card is selected only puts that card back; picking
							// another takes a second press.
							if (selectedCard != null)
							{
								UnselectCurrentCard();
							}
							else if (touchedCard != null)
							{
								if (cardObjects.SelectMany(x => x).ToList().Contains(touchedCard))
								{
									SelectCard(touchedCard);
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Selects a card and plays the card selection animation
		/// </summary>
		/// <param name="cardObject">The cardobject that was hit and will be selected</param>
		private void SelectCard(GameObject cardObject)
		{		
			// The first card of the touched stack is selected, since the stack moves as one.
			GameObject firstCardFromStack = GetFirstCardFromStack(cardObject);

			CyrevioGameCardComponent cardComponent = firstCardFromStack.GetComponentInChildren<CyrevioGameCardComponent>();
			if (OnSelectCard != null)
			{
				OnSelectCard(cardComponent.GameCard);
			}
			selectedCard = firstCardFromStack;
			AnimateCardSelection(selectedCard);
			HandleCardSelection(selectedCard);
		}

		/// <summary>
		/// Helper methode that determines the main card in the object beacause all cards that are in the same stack move together
		/// </summary>
		/// <param name="cardObject">A cardobject</param>
		/// <returns>the first card of the stack </returns>
		private GameObject GetFirstCardFromStack(GameObject cardObject)
		{
			foreach (var stack in cardObjects)
			{
				if (stack.Contains(cardObject))
				{
					return stack[0];
				}
			}
			// Null when the card is in no stack; callers check membership before selecting.
			return null;
		}
		
		/// <summary>
		/// Triggers the sending of PlayCard(...) event
		/// </summary>
		public void PlayCard()
		{
			if (OnPlayCard != null)
			{
				OnPlayCard();
			}
		}

		/// <summary>
		/// Animates a card that is selected on the fan at a pre defined position
		/// </summary>
		/// <param name="cardObject">Card to animate to pre defined position</param>
		private void AnimateCardSelection(GameObject cardObject)
		{

			// Keeps the card's screen x and depth but moves it to the vertical middle of the
			// screen.
			var pos = Camera.main.WorldToScreenPoint(selectedCard.transform.position);
			var posVec = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, Camera.main.pixelHeight / 2, pos.z));

			var scaleVec = selectedCard.transform.localScale;

            var camDir = Camera.main.transform.position - posVec;
		    camDir = ResourceCardsTargetGroup.Instance.transform.InverseTransformDirection(camDir);
            // With x zeroed in the group's space, the card faces the camera only by tilting,
            // without turning sideways.
            camDir.x = 0;
			
			var rotQuat = Quaternion.LookRotation(camDir);
            // No roll, so the selected card stands upright unlike the bowed fan positions.
            rotQuat = Quaternion.Euler(new Vector3(rotQuat.eulerAngles.x, rotQuat.eulerAngles.y, 0));
			
			// Converted to the group's space because AnimateTo tweens the local position.
			posVec = ResourceCardsTargetGroup.Instance.transform.InverseTransformPoint(posVec);
			
			CyrevioGameCardAnimator anim = cardObject.GetComponent<CyrevioGameCardAnimator>();
			if (anim != null)
			{
				// The card keeps the scale it has in the fan.
				anim.AnimateTo(posVec, scaleVec, rotQuat, 0.1f, (obj) =>
				{
				});
			}
			else
			{
				Debug.LogWarning("No card animator found!");
			}
		}
		
		/// <summary>
		/// Unselects the current card and repositions all card back to the fan positions
		/// </summary>
		public void UnselectCurrentCard()
		{
			if (selectedCard != null)
			{
				HandleCardDeselection(selectedCard);
			}

			// selectedCard is still set while UpdateCards runs and is cleared only afterwards.
			UpdateCards();
			selectedCard = null;
		}

		/// <summary>
		/// Creates a stack of cards
		/// </summary>
		/// <param name="card">GameCard as Blueprint for all cards in this stack</param>
		/// <param name="cardIds">(Optional) Id for all cards that are created. Used for development cards for ingame actions</param>
		protected void CreateCardStack(GameCard card, List<int> cardIds = null)
		{
			var devCardGroup = ResourceCardsTargetGroup.Instance.transform;
			// At most maxStackSize objects are made; e.g. 5 cards with the default 3 give 3
			// objects. An amount of zero or less adds an empty stack.
			int stackSize = card.Amount > maxStackSize ? maxStackSize : card.Amount;
			// The objects go into the stack whose index the subclass returns, which may not be the
			// stack just added; that index must already exist.
			cardObjects.Add(new List<GameObject>());
			for (int i = 0; i < stackSize; i++)
			{
				GameObject go = (GameObject)Instantiate(gameCardObject);

				UpdateCardComponent(go, card, i, cardIds);

				Vector3 posVec = new Vector3();
				Vector3 scaleVec = new Vector3();
				Quaternion rotQuat = new Quaternion();
				int index = 0;
				int stackIndex = 0;
				// The same index for every card of the stack; the loop counter i gives the place
				// within the stack.
				GetCardIndexPositionForCardType(card, ref index, ref stackIndex);

				GetTransformForIndex(index, i, ref posVec, ref scaleVec, ref rotQuat, IsFanSelected);

				var trans = go.transform;
				trans.SetParent(devCardGroup);
				trans.localScale = scaleVec;
				trans.localPosition = posVec;
				trans.localRotation = rotQuat;	
                go.layer = 9;

				cardObjects[index].Add(go);
			}
		}

		/// <summary>
		/// updates the CardComponent for a given card within a stack
		/// </summary>
		/// <param name="cardObject">The cardobject to update the component</param>
		/// <param name="card">The blueprint card</param>
		/// <param name="stackIndex">The stackindex of the card</param>
		/// <param name="cardIds">(Optional) Id for all cards that are created. Used for development cards for ingame actions</param>
		protected abstract void UpdateCardComponent(GameObject cardObject, GameCard card, int stackIndex, List<int> cardIds = null);

		/// <summary>
		/// Gets the index position for a card type. The cardstack is displayed within the cardfancomponent.
		/// </summary>
		/// <param name="card">Blueprint card</param>
		/// <param name="handIndex">Index of the stack within the fan</param>
		/// <param name="stackIndex">Index of the card within its stack</param>
		public abstract void GetCardIndexPositionForCardType(GameCard card, ref int handIndex, ref int stackIndex);
		
		/// <summary>
		/// Resets the fan from all cards
		/// </summary>
		protected void Reset()
		{
			var list = cardObjects.SelectMany(x => x).ToList();

			foreach (var cardObject in list)
			{
				// Tweens are stopped first so none keeps driving a destroyed transform.
				Go.killAllTweensWithTarget(cardObject.transform);
				Destroy(cardObject);
			}
			cardObjects.Clear();
		}

		/// <summary>
		/// Hides all the cards. But cards are still going to stay on the fan.
		/// </summary>
		public void HideCards()
		{
            enableInput = false;
            foreach (var stack in cardObjects)
			{
				foreach (var card in stack)
				{
					card.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Makes all cards visible that were visible before
		/// </summary>
		public void ShowCards()
		{
			// A disabled fan stays hidden and keeps input off.
			if (!this.enabled)
				return;
			
            enableInput = true;
			foreach (var stack in cardObjects)
			{
				foreach (var card in stack)
				{
					card.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Changes the behaviour of the card fan. It either zooms in or zooms out.
		/// </summary>
		/// <param name="zoom">Switch between zooming out and in.</param>
		public void ZoomFan(bool zoom)
		{
			IsFanSelected = zoom;
			bool hasChanged = false;
			for (int handIndex = 0; handIndex < cardObjects.Count(); handIndex++)
			{
				List<GameObject> stackList = cardObjects[handIndex];
				for (int stackIndex = 0; stackIndex < stackList.Count(); stackIndex++)
				{
					GameObject currentCard = stackList.ElementAt(stackIndex);

					Vector3 posVec = new Vector3();
					Vector3 scaleVec = new Vector3();
					Quaternion rotQuat = new Quaternion();

					GetTransformForIndex(handIndex, stackIndex, ref posVec, ref scaleVec, ref rotQuat, zoom);

					CyrevioGameCardAnimator anim = currentCard.GetComponent<CyrevioGameCardAnimator>();

					if (anim != null)
					{
						hasChanged = true;
						anim.AnimateTo(posVec, scaleVec, rotQuat, 0.1f, (obj) =>
						{
						});
					}
				}
			}

			// Closing shows the fans again; opening hides every other fan.
			if (!zoom)
			{
				ShowAllInstances();
			}
			else
			{
				HideOtherInstances();
			}
			
			// With no animator on any card, the layout is refreshed at once instead.
			if (!hasChanged)
			{
				UpdateCards();
			}
		}


		/// <summary>
		/// Hide all other card fan instances
		/// </summary>
		public void HideOtherInstances()
		{
			foreach (var instance in mInstances)
			{
				if (this != instance)
				{
					instance.HideCards();
				}
				else
				{
					instance.ShowCards();
				}
			}
		}
		
		/// <summary>
		/// Shows all cards of all fan component instances
		/// </summary>
		public void ShowAllInstances()
		{
			foreach (var instance in mInstances)
			{
				// If a fan is still open, only the first open one found is shown and the rest stay
				// hidden.
				if (instance.IsFanSelected)
				{
					instance.ShowCards();
					return;
				}
			}

			foreach (var instance in mInstances)
			{
				instance.ShowCards();
			}
		}
		
		/// <summary>
		/// Hides all cards of all fan component instances
		/// </summary>
		public void HideAllInstances()
		{
			foreach (var instance in mInstances)
			{
				instance.HideCards();
			}
		}

		/// <summary>
		/// Updates the card fan
		/// </summary>
		/// <param name="card">The card that is added</param>
		public void AddCards(GameCard card)
		{
			HandleAddCards(card);
			UpdateCards();
		}

		/// <summary>
		/// Handles adding cards to the fan
		/// </summary>
		/// <param name="card">The card that is added</param>
		protected abstract void HandleAddCards(GameCard card);
		
		
		/// <summary>
		/// Updates the card fan
		/// </summary>
		/// <param name="card">The card that is removed</param>
		public void RemoveCards(GameCard card)
		{
			HandleRemoveCards(card);
			UpdateCards();
		}

		protected abstract void HandleRemoveCards(GameCard card);
		
		protected abstract void HandleCardSelection(GameObject cardObject);
		protected abstract void HandleCardDeselection(GameObject cardObject);
		
		/// <summary>
		/// Update cards with current state data
		/// </summary>
		protected abstract void UpdateCards();
		
		protected abstract void UpdateCardFan(CommonGameState gameState);
		
		public UnityEngine.Vector2 GetUIPositionForIndex(int index, int stackIndex, bool isZoomed, ref float dist, ref int positionIndex, ref float sign)
		{

			// Zoomed fans are centred on the screen, others on this object's x.
			float centerX = isZoomed ? Camera.main.pixelWidth / 2 : this.transform.position.x;
			// Even indexes go right and odd ones left, stepping outward; indexes 0 to 4 give
			// positionIndex 0, 1, 1, 2, 2 and sign +, -, +, -, +.
			sign = index % 2 == 0 ? 1 : -1;
			positionIndex = ((index + 1) / 2);

			// Distance from the camera; e.g. index 2 gives 0.099 and index 1 gives 0.101, so right
			// stacks sit nearer. Zoomed fans sit 0.005 nearer still.
			dist = 0.1f - (sign * positionIndex) * 0.001f;

			if (isZoomed)
			{
				dist -= 0.005f;
			}

			// E.g. with xPadding 35, index 3 lies 70 px left of centre, or 245 px when zoomed.
			// Each deeper card in a stack moves 10 px right and up, or 20 px when zoomed.
			float xpos = centerX + positionIndex * sign * xPadding * (isZoomed ? 3.5f : 1f);
			float ypos = positionIndex * yDrop;
			xpos += stackIndex * 10f * (isZoomed ? 2 : 1);
			ypos += stackIndex * 10f * (isZoomed ? 2 : 1);
			return new Vector2(xpos, ypos);
		}

		/// <summary>
		/// Calculates the Vector3 for the Transform of a screenposition
		/// </summary>
		/// <param name="index">Index of the player within his cardstack</param>
		/// <param name="stackIndex">Index of the cardstack within a cardobjects list</param>
		/// <param name="isZoomed">Determes if the fan is zoomed</param>
		/// <param name="posVec">The worldpositon</param>
		/// <param name="scaleVec">The worldscale for the object</param>
		/// <param name="rotQuat">The worldrotation for the object</param>
		public void GetTransformForIndex(int index, int stackIndex, ref Vector3 posVec, ref Vector3 scaleVec, ref Quaternion rotQuat, bool isZoomed)
		{
			float dist = 0;
			int positionIndex = 0;
			float sign = 0;
			Vector2 uiPosition = GetUIPositionForIndex(index, stackIndex, isZoomed, ref dist, ref positionIndex, ref sign);
			// Each deeper card in a stack is 0.001 further away, so the first card stays in front.
			dist += stackIndex * 0.001f;
			Vector3 posUiVec = new Vector3(uiPosition.x, uiPosition.y, dist);

			// Zoomed cards are three times the base scale.
			scaleVec = Vector3.one * scale * (isZoomed ? 3 : 1);

			// x is absolute screen x and y is added to this object's y; z is the distance from the
			// camera.
			posVec = Camera.main.ScreenToWorldPoint(new Vector3(0, this.transform.position.y, 0) + posUiVec);

			var camDir = Camera.main.transform.position - posVec;
		    camDir = ResourceCardsTargetGroup.Instance.transform.InverseTransformDirection(camDir);
            camDir.x = 0;

			rotQuat = Quaternion.LookRotation(camDir);
            // The roll bows the fan outward; e.g. index 3 with bowValue 7 gives -14 degrees.
            rotQuat = Quaternion.Euler(new Vector3(rotQuat.eulerAngles.x, rotQuat.eulerAngles.y, positionIndex * sign * bowValue));

			posVec = ResourceCardsTargetGroup.Instance.transform.InverseTransformPoint(posVec);
			
		}

		/// <summary>
		/// Gets the transform for a card that is falling down 
		/// </summary>
		/// <param name="playerId">Playerid of the card</param>
		/// <param name="targetPos">Target position to drop card to</param>
		/// <param name="targetRot">Target rotation to drop card to</param>
		/// <param name="targetScale">Target scale to drop card to</param>
		/// <param name="card">Blueprint card</param>
		public void GetTargetTransform(int playerId, ref Vector3 targetPos, ref Quaternion targetRot, ref Vector3 targetScale, GameCard card)
		{
			int index = 0;
			int stackIndex = 0;
			GetCardIndexPositionForCardType(card, ref index, ref stackIndex);
			// Always uses the unzoomed layout, whether or not the fan is open.
			GetTransformForIndex(index, stackIndex, ref targetPos, ref targetScale, ref targetRot, false);
		}
	}
}
