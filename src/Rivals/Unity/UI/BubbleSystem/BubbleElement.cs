/*
 * One bubble view, which records the mapping entry and player id it was assigned. It displays the
 * entry's sprite and localized tooltip and drops its background in with a short bounce. The
 * controller fills it through Set and compares elements with EqualsTypeAndPlayer to cancel hides.
 * It calls TweenIn when activating the element.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Rivals.Unity.UI.BubbleSystem
{
    public class BubbleElement : MonoBehaviour
    {

        [SerializeField]
        private RectTransform backgroundImageTransform;
        [SerializeField]
        private Image actionImage;
        [SerializeField]
        private LocalizedTextComponent tooltipText;

        [SerializeField]
        private BubbleMappingEntry bubble;

        /// <summary>
        /// Built once in Awake and reused by every TweenIn.
        /// </summary>
        private GoTween tween;
        private GoTweenConfig tweenConfig;

        private const float tweenDuration = 0.2f;
        private const GoEaseType easyTypeIn = GoEaseType.BounceOut;
        /// <summary>
        /// The background starts 20 units above its rest position and bounces down to (0, 0) over
        /// tweenDuration seconds.
        /// </summary>
        private static Vector2 tweenPosFrom = new Vector2(0, 20);
        private static Vector2 tweenPosNormal = new Vector2(0, 0);

        // -1 == no player assigned
        private int playerID = -1;

        /// <summary>
        /// Moves the background to the start offset so the first activation tweens in from above.
        /// </summary>
        void Awake()
        {
            tweenConfig = new GoTweenConfig();
            AnchoredPositionTweenProperty tweenMoveToYProperty = new AnchoredPositionTweenProperty(tweenPosNormal, false);
            tweenConfig.addTweenProperty(tweenMoveToYProperty);
            tweenConfig.setEaseType(easyTypeIn);

            backgroundImageTransform.anchoredPosition = tweenPosFrom;
            tween = new GoTween(backgroundImageTransform, tweenDuration, tweenConfig);
        }

        /// <summary>
        /// Replaces the entry, sprite, tooltip key and parameters, and the player. parameters may
        /// be omitted, leaving the tooltip with null parameters.
        /// </summary>
        public void Set(BubbleMappingEntry pBubble, int _playerID, string[] parameters = null)
        {
            bubble = pBubble;
            actionImage.sprite = bubble.image;
            tooltipText.Key = bubble.key;
            tooltipText.Params = parameters;
            playerID = _playerID;
        }

        /// <summary>
        /// Changes only the displayed text. The stored entry and player stay as they are, so
        /// matching in the controller is unaffected.
        /// </summary>
        public void SetTooltip(string key, string[] parameters = null)
        {
            tooltipText.Key = key;
            tooltipText.Params = parameters;
        }

        public BubbleMappingEntry GetBubble()
        {
            return bubble;
        }

        public int GetPlayerID()
        {
            return playerID;
        }

        /// <summary>
        /// Equal only for the same player id and the same entry. An element with no entry never
        /// matches. For example, two elements both set for player 1 with the same entry asset
        /// return true.
        /// </summary>
        public bool EqualsTypeAndPlayer(BubbleElement other)
        {
            if (playerID != other.GetPlayerID())
            {
                return false;
            }

            if (bubble == null || !bubble.Equals(other.GetBubble()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Kills existing tweens on the background first so repeated activations do not stack. The
        /// shared tween is then re-added and restarted.
        /// </summary>
        public void TweenIn()
        {
            Go.killAllTweensWithTarget(backgroundImageTransform);
            Go.addTween(tween);
            tween.restart(true);
        }
    }
}
