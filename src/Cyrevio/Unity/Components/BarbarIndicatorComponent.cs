/*
 * Shows the barbarian ship on its track and animates it from step to step. SetupBarbar creates the
 * ship at the current step's marker and subscribes to the barbarian move and reset actions. Start
 * stores each marker's transform data, which later moves tween toward. Each move holds the delayed
 * event and tweens rotation, position and scale over the set duration. Afterwards it either
 * releases the event at once or, when the barbarians arrive, shows a win or lose badge and
 * releases the event from the badge's action.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Unity.Utilities;
using static Common.Unity.Utilities.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.Components
{
    [ExecuteInEditMode]
    public class BarbarIndicatorComponent : GamePieceComponent
    {
        public override GamePieceType BoardPieceType { get { return GamePieceType.BarbarianIndicator; } }

        [SerializeField]
        private float duration = 0.5f;

        [SerializeField]
        private GameObject[] barbarianPositionObjects;

        [SerializeField]
        private int startBarbarianPosition;
        public int StartBarbarianPosition 
        { 
            get 
            { 
                return startBarbarianPosition; 
            } 
            set 
            { 
                startBarbarianPosition = value;
            } 
        }
        [SerializeField]
        private GameObject barbarianShipPrefab;
        [SerializeField]
        private AnimationCurve tweenAnimationCurve;

        /// <summary>
        /// Filled in Start from the markers. OnBarbariansMoved reads from it, so Start must have
        /// run before a move arrives.
        /// </summary>
        private List<TransformData> barbarianPositions;

        private GameObject barbarianShip;

        public void SetupBarbar(CyrevioGameState cyrevioGameState, Barbar asBarbar)
        {
            barbarianShip = Instantiate(barbarianShipPrefab);
            barbarianShip.transform.position = barbarianPositionObjects[asBarbar.CurrentBarbarStep].transform.position;
            barbarianShip.transform.localScale = barbarianPositionObjects[asBarbar.CurrentBarbarStep].transform.localScale;
            barbarianShip.transform.rotation = barbarianPositionObjects[asBarbar.CurrentBarbarStep].transform.rotation;
            // Parenting after the pose is set keeps the world pose, because SetParent keeps the
            // world position by default.
            barbarianShip.transform.SetParent(transform);

            var bi = barbarianShip.GetComponent<BarbarianIndicator>();
            bi.Setup(cyrevioGameState);

            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_MoveBarbarians), this, OnBarbariansMoved);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansReset), this, OnBarbariansMoved);
            }
        }

        void Start()
        {
            barbarianPositions = TransformData.Create(barbarianPositionObjects);
        }

        private void OnBarbariansMoved(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // The hold taken here is released only in OpenOverlay, either directly or through the
            // badge's action.
            delayedEvent.Wait(this);

            var barbar = state.CyrevioGameActionState.AsMoveBarbarians.Barbar;

            var tweenRot = new RotationQuaternionTweenProperty(barbarianPositions[barbar.CurrentBarbarStep].rotation);
            var tweenPos = new PositionTweenProperty(barbarianPositions[barbar.CurrentBarbarStep].position);

            var value = new ScaleTweenProperty(barbarianPositions[barbar.CurrentBarbarStep].scale);

            var tweenConfig = new GoTweenConfig();
            tweenConfig.addTweenProperty(tweenRot);
            tweenConfig.addTweenProperty(tweenPos);
            tweenConfig.addTweenProperty(value);

            // Runs when the tween completes, or right away when no ship exists.
            System.Action actionAfterwards = () => OpenOverlay(state, delayedEvent);

            if (barbarianShip != null)
            {
                var tweenPosUp = new GoTween(
                                 barbarianShip.transform,
                                 duration,
                                 tweenConfig,
                                 arg => { actionAfterwards(); });

                Go.addTween(tweenPosUp);
                tweenPosUp.play();
            }
            else
            {
                // The overlay, and the release that comes with it, runs before the exception is
                // thrown.
                actionAfterwards();
                throw new UnityException("No barbarian ship found for tween.");
            }
        }

        private void OpenOverlay(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            if(actionState.CyrevioGameActionState.AsMoveBarbarians.Incoming)
            {
            
                string header = string.Empty;
                // The text parameters are the knights' total strength from the action and the
                // barbarian strength computed from the current game state.
                string additionalText = new LString ("badge_barbar_arrived").Params(actionState.CyrevioGameActionState.AsMoveBarbarians.TotalKnightStrenght.Value,
                                                                               CakBarbarianRule.GetTotalBarbarStrength(delayedEvent.GameState.CyrevioGameState)).ToString();


                // Lose is the default type. It is replaced only when BarbariansDefeated is true,
                // which also picks the win headline.
                BadgeConfiguration.ConfigType type = BadgeConfiguration.ConfigType.BarbariansLose;
                System.Action okAction = () => delayedEvent.Release(this);
            

                if (actionState.CyrevioGameActionState.AsMoveBarbarians.BarbariansDefeated.Value)
                {
                    header = new LString("cak_barbar_arrived_win_headline");
                    type = BadgeConfiguration.ConfigType.BarbariansWin;
                }
                else
                {
                    header = new LString("cak_barbar_arrived_lose_headline");
                }

                MonoBehaviourSingleton<BadgeGenerator>.Instance.ShowBadge(type, header, additionalText, okAction);
            }
            else
            {
                // When the barbarians do not arrive there is no badge, so the hold from
                // OnBarbariansMoved is released straight away.
                delayedEvent.Release(this);
            }
        }
    }
}
