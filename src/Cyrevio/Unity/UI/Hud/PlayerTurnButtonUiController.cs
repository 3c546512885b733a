/*
 * Drives the HUD turn button from one call, SetButton. It stores the turn flag, state and colour,
 * sets whether the button is interactable, and picks which icon and turn-indicator objects are
 * shown. When the object is active in the hierarchy, it then restarts two coroutines: one eases
 * the player-turn animator's speed and the other cross-fades the player, opponent-only and button
 * image colours. Both coroutines read the stored fields rather than parameters. StopAllCoroutines
 * makes a newer call cancel any fade still running, so the latest SetButton always wins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Cyrevio.Unity.UI.Hud
{
    public class PlayerTurnButtonUiController : MonoBehaviour
    {
        [SerializeField]
        private UnityGameBase.Core.XUI.Button turnButton;

        [SerializeField]
        private UnityGameBase.Core.XUI.Image buttonImage;

        [SerializeField]
        private GameObject rollDiceImage, nextTurnImage, tradeboardImage;

        [SerializeField]
        private CanvasGroup buttonCanvasGroup;

        /// <summary>
        /// Alpha given to the button image's target colour in FadeToColor; only its RGB comes from
        /// black or the player colour.
        /// </summary>
        [SerializeField]
        private float buttonAlpha = 0.7f;
        /// <summary>
        /// The fade step per frame is Time.deltaTime / colorDelay, so 0.2 at 60 fps reaches the
        /// target in about 12 frames.
        /// </summary>
        [SerializeField]
        [Tooltip("How long does it take to fade from one color to another.")]
        private float colorDelay = 0.2f;


        /// <summary>
        /// Canvas group alpha used only while the state is INIT; every other state shows the group
        /// at full alpha.
        /// </summary>
        [SerializeField]
        private float buttonDisabledAlpha = 0.6f;
        /// <summary>
        /// Animator speed targeted when it is not this player's turn or the state is INIT;
        /// otherwise the target is 1.
        /// </summary>
        [SerializeField]
        private float buttonDisabledAnimationSpeed = 0.3f;
        /// <summary>
        /// Speed moves at 1 / delay units per second, so going from 1 to 0.3 at defaults (0.7 units
        /// at about 3.33 per second) takes about 0.21 s.
        /// </summary>
        [SerializeField]
        [Tooltip("How long does it take to slow down / speed up the animation speed.")]
        private float buttonDisabledAnimationDelay = 0.3f;

        [SerializeField]
        private Animator playersTurnAnimator;
        [SerializeField]
        private GameObject playersTurnGO;

        [SerializeField]
        private Animator opponentsTurnAnimator;
        [SerializeField]
        private GameObject opponentsTurnGO;

        [SerializeField]
        private Image[] playerColorImages;

        [SerializeField]
        private Image[] onlyOpponentColorImages;

        /// <summary>
        /// These three are cached for the coroutines, which run after SetButton returns and have no
        /// parameters.
        /// </summary>
        private TurnState currentState;
        private bool currentlyMyTurn;
        private Color currentColor;

        public void SetButton(bool isMyTurn, TurnState turnState, Color color)
        {
            currentlyMyTurn = isMyTurn;
            currentState = turnState;
            currentColor = color;
            bool isTutorial = Common.Unity.Utilities.MonoBehaviourSingleton<Common.IngameMenu.ViewControllers.IngameTutorialController>.Instance.IsTutorialRunning;

            // Interactable on this player's turn outside INIT, or in TRADEBOARD_PENDING for
            // anyone; while a tutorial runs, the tutorial must also allow this button. Example:
            // opponent's turn with TRADEBOARD_PENDING and no tutorial gives true; this player's
            // turn in INIT gives false.
            turnButton.interactable = ((isMyTurn && turnState != TurnState.INIT) ||
                    turnState == TurnState.TRADEBOARD_PENDING)
                    && (!isTutorial ||
                    (isTutorial && Common.Unity.Utilities.MonoBehaviourSingleton<Common.IngameMenu.ViewControllers.IngameTutorialController>.Instance.IsButtonAvailable(Common.Unity.UI.TutorialUiReferences.UiElement.PLAYER_TURN_BUTTON)));

            rollDiceImage.SetActive(isMyTurn && turnState == TurnState.ROLL_DICE);
            nextTurnImage.SetActive(isMyTurn && turnState == TurnState.END_TURN);
            tradeboardImage.SetActive(turnState == TurnState.TRADEBOARD_PENDING);
            // Example: INIT with defaults gives alpha 0.6; any other state gives 1.
            buttonCanvasGroup.alpha = turnState != TurnState.INIT ? 1f : this.buttonDisabledAlpha;

            if (playersTurnAnimator != null)
            {
                playersTurnAnimator.enabled = currentlyMyTurn;
            }

            if (playersTurnGO != null)
            {
                playersTurnGO.SetActive(currentlyMyTurn);
            }

            // The opponent indicator is hidden during TRADEBOARD_PENDING even when it is not this
            // player's turn.
            bool opponentsTurnGOActivated = !currentlyMyTurn && !(currentState == TurnState.TRADEBOARD_PENDING);

            opponentsTurnAnimator.enabled = opponentsTurnGOActivated;
            opponentsTurnGO.SetActive(opponentsTurnGOActivated);

            // Coroutines cannot be started on an inactive object. While hidden, only the immediate
            // states above are applied, and colours and animator speed stay where they were.
            if (gameObject.activeInHierarchy)
            {
                StopAllCoroutines();

                if (playersTurnAnimator != null)
                {
                    StartCoroutine(FadeToAnimationSpeed());
                }

                StartCoroutine(FadeToColor());
            }
        }

        private IEnumerator FadeToAnimationSpeed()
        {
            // Full speed only on this player's active turn; otherwise the slower disabled speed.
            float animationSpeed = currentlyMyTurn && currentState != TurnState.INIT ? 1f : buttonDisabledAnimationSpeed;

            while (!Mathf.Approximately(playersTurnAnimator.speed, animationSpeed))
            {
                // MoveTowards never overshoots, so the loop ends once the speed reaches the
                // target.
                playersTurnAnimator.speed = Mathf.MoveTowards(playersTurnAnimator.speed, animationSpeed, 1f / buttonDisabledAnimationDelay * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }

            // Snaps to the exact value, since Approximately can end the loop a hair away from it.
            playersTurnAnimator.speed = animationSpeed;
        }

        private IEnumerator FadeToColor()
        {
            Color targetNormal = currentColor;
            // On this player's turn, the opponent-only images and the button go black; otherwise
            // they take the player colour.
            Color targetSpecial = currentlyMyTurn ? Color.black : currentColor;
            Color targetButton = new Color(targetSpecial.r, targetSpecial.g, targetSpecial.b, buttonAlpha);

            Color currentButton = buttonImage.color;
            // The first image stands in as the start colour for the whole group; white is used
            // when the array is empty.
            Color currentNormal = playerColorImages.Length > 0 ? playerColorImages[0].color : Color.white;
            Color currentSpecial = onlyOpponentColorImages[0].color;
            float lerp = 0;

            // The last pass can stop short of 1 (e.g. steps of about 0.083 end at 0.996), so the
            // assignments after the loop set the exact targets.
            while (lerp <= 1)
            {
                Color newNormal = Color.Lerp(currentNormal, targetNormal, lerp);
                Color newSpecial = Color.Lerp(currentSpecial, targetSpecial, lerp);
                Color newButton = Color.Lerp(currentButton, targetButton, lerp);

                ColorizeImages(newNormal, playerColorImages);
                ColorizeImages(newSpecial, onlyOpponentColorImages);
                ColorizeImages(newButton, buttonImage);

                yield return new WaitForEndOfFrame();

                lerp += Time.deltaTime / colorDelay;
            }

            ColorizeImages(targetNormal, playerColorImages);
            ColorizeImages(targetSpecial, onlyOpponentColorImages);
            ColorizeImages(targetButton, buttonImage);
        }

        /// <summary>
        /// params lets a single Image such as buttonImage be passed without wrapping it in an
        /// array.
        /// </summary>
        private void ColorizeImages(Color c, params Image[] colorImages)
        {
            foreach (Image i in colorImages)
            {
                i.color = c;
            }
        }
    }
}
