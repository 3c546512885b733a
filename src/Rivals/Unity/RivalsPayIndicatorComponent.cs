/*
 * Drives the resource-payment panel shown while a card's build cost is being paid.
 * UpdateSelectResourcesCanvas slides the panel in and fills one PayResourceElement per unpaid
 * resource type. After that, each resource selection reported by RivalsHandleResourcePayment
 * lowers the affected counts. Each lowered count gets a pooled particle flown to its element and a
 * background flash in the resource color, and only then a refreshed number. When the
 * build-resource action is played or becomes unavailable, the panel slides back; in the played
 * case it first waits for a running effect to finish.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Rivals.Unity
{
    public class RivalsPayIndicatorComponent : MonoBehaviourSingleton<RivalsPayIndicatorComponent>
    {
        /// <summary>
        /// Length in seconds of each half of the background flash, and also how long an effect
        /// waits after starting the flash before refreshing the count.
        /// </summary>
        const float tweenDuration = 0.250f;

        [Serializable]
        public class ResourceElementMapping
        {
            public RivalsCardAttribute resourceType;
            public PayResourceElement resourceElement;
        }

        [SerializeField] private List<ParticleSystem> psCache = new List<ParticleSystem>();
        /// <summary>
        /// Inspector pairs of resource type and element; the lookup dictionary built from them
        /// keeps only the first element for each type.
        /// </summary>
        [SerializeField] private ResourceElementMapping[] resourceElements;
        [SerializeField] private UIPositionAnimation uiSwitchPosition;
        [SerializeField] private Button iDontCarePayResourceButton;
        [SerializeField] private Button cancelPayResourceButton;
        [SerializeField] private Image backgroundImage;
        [SerializeField] private ParticleSystem psPrefab;
        [SerializeField] GameObject costsReductionDisplay;
        [SerializeField] LocalizedTextComponent costsReductionText;

        private Dictionary<RivalsCardAttribute, PayResourceElement> resourceElementMapping = new Dictionary<RivalsCardAttribute, PayResourceElement>();
        /// <summary>
        /// Set while an effect coroutine runs; CloseResourcesForBuildDelayed waits until it is
        /// false before sliding the panel out.
        /// </summary>
        public bool animationRunning = false;
        private int costsReduction = 0;
        /// <summary>
        /// True while a delayed close is pending, so an action-unavailable event does not also
        /// close the panel immediately.
        /// </summary>
        private bool uiClosing = false;

        protected override void Awake()
        {
            // Building the lookup in Awake makes it available by the time Start and later calls
            // run.
            base.Awake();
            SetupResourceElementMapping();
        }

        void Start()
        {
            InitButtonOnClickHandlers();
            // Both subscriptions are registered with this object as owner and are removed together
            // in OnDestroy through RemoveSubscriptions(this).
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SelectResourcesForBuild), this, OnActionNotAvailable);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SelectResourcesForBuild), this, OnActionPlayed);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribing is skipped when no controller instance exists.
            if(UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        void SetupResourceElementMapping()
        {
            resourceElementMapping.Clear();
            foreach(ResourceElementMapping resourceElement in resourceElements)
            {
                // For a resource type listed twice, the first entry wins and later ones are
                // skipped.
                if(resourceElementMapping.ContainsKey(resourceElement.resourceType))
                {
                    continue;
                }
                resourceElementMapping.Add(resourceElement.resourceType, resourceElement.resourceElement);
            }
        }

        /// <summary>
        /// Returns null for a type with no configured element; callers skip such types.
        /// </summary>
        PayResourceElement GetResourceElementForType(RivalsCardAttribute resourceType)
        {
            if(!resourceElementMapping.ContainsKey(resourceType))
            {
                return null;
            }
            return resourceElementMapping[resourceType];
        }

        void InitButtonOnClickHandlers()
        {
            var instance = RivalsHandleResourcePayment.Instance;

            ////// Button 1
            iDontCarePayResourceButton.onClick.RemoveAllListeners();
            // Listeners are cleared first, so each button invokes only the payment handler's
            // method even after repeated setup.
            iDontCarePayResourceButton.onClick.AddListener(instance.OnButtonClickedIDontCarePayResources);
            //// Button 2
            cancelPayResourceButton.onClick.RemoveAllListeners();
            cancelPayResourceButton.onClick.AddListener(instance.OnButtonClickedCancelBuildCard);
        }

        public void UpdateSelectResourcesCanvas(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // From here on, each resource selection in the payment handler reaches
            // HandleOnResourceSelected.
            RivalsHandleResourcePayment.Instance.OnResourceSelected += HandleOnResourceSelected;

            uiSwitchPosition.GotoTargetPosition();

            // Every element is reset to the invalide resource and hidden first, so types not owed
            // this time stay hidden and are skipped by HandleOnResourceSelected.
            HideAllResourceElements();

            Dictionary<RivalsCardAttribute, int> resourcesNotYetPayed = action.RivalsGameActionState.BuildCost.GetResourcesNotYetPayed();

            foreach(var resourceToAmount in resourcesNotYetPayed)
            {
                RivalsCardAttribute attribute = resourceToAmount.Key;
                int amount = resourceToAmount.Value;

                PayResourceElement resourceElement = GetResourceElementForType(attribute);
                if(resourceElement == null)
                {
                    continue;
                }

                // Activated explicitly, though UpdateAmountInstantly hides it again if the amount
                // is not positive.
                resourceElement.gameObject.SetActive(true);
                resourceElement.Resource = attribute;
                resourceElement.UpdateAmountInstantly(amount);
            }

            costsReduction = action.RivalsGameActionState.BuildCost.CostsReduction;
            // Only a positive reduction shows the reduction display, with the number inserted into
            // the localized text.
            if(costsReduction <= 0)
            {
                costsReductionDisplay.SetActive(false);
            }
            else
            {
                costsReductionDisplay.SetActive(true);
                LString lString = new LString("rivals_build_menu_costs_reduction");
                string localizedString = lString.Params(costsReduction);
                costsReductionText.text = localizedString;
            }
        }

        void HideAllResourceElements()
        {
            foreach(ResourceElementMapping resourceElement in resourceElements)
            {
                resourceElement.resourceElement.Resource = RivalsCardAttribute.invalide;
                resourceElement.resourceElement.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Compares each visible element's count with the new unpaid amount; a fully paid type is
        /// missing from the dictionary and counts as 0. Example: shown 2, remaining 1 starts one
        /// effect that ends with the element showing 1.
        /// </summary>
        private void HandleOnResourceSelected(Vector3 fromPosition, RivalsGameActionState action)
        {
            Dictionary<RivalsCardAttribute, int> resourcesNotYetPayed = action.BuildCost.GetResourcesNotYetPayed();

            foreach(ResourceElementMapping resourceType in resourceElements)
            {
                var resourceElement = resourceType.resourceElement;

                if(resourceElement.Resource == RivalsCardAttribute.invalide)
                {
                    continue;
                }

                int currentAmountShow = resourceElement.Amount;
                int amount = 0;
                if(resourcesNotYetPayed.ContainsKey(resourceElement.Resource))
                {
                    amount = resourcesNotYetPayed[resourceElement.Resource];
                }

                if(currentAmountShow != amount)
                {
                    UpdateStuffs(fromPosition, amount, resourceElement);
                }
            }
        }

        /// <summary>
        /// Lowers the matching element by exactly one (3 becomes 2) based on its stored Amount,
        /// without consulting the game state's remaining cost.
        /// </summary>
        public void UpdateStuffs(Vector3 fromPosition, RivalsCardAttribute resourceType)
        {
            foreach(ResourceElementMapping resourceElementMapping in resourceElements)
            {
                if(resourceElementMapping.resourceType == resourceType)
                {
                    UpdateStuffs(fromPosition, resourceElementMapping.resourceElement.Amount - 1, resourceElementMapping.resourceElement);
                }
            }
        }

        /// <summary>
        /// Amount is stored immediately so the next comparison sees it, while the visible number
        /// changes only when the coroutine completes.
        /// </summary>
        private void UpdateStuffs(Vector3 fromPosition, int nextAmount, PayResourceElement resourceElement)
        {
            ParticleSystem psIncomingResource = GetInactiveParticleSystem();
            resourceElement.UpdateAmountWithoutVisualUpdate(nextAmount);
            StartCoroutine(UpdateElementWithEffect(psIncomingResource, fromPosition, nextAmount, resourceElement));
        }

        private IEnumerator UpdateElementWithEffect(ParticleSystem ps, Vector3 fromPosition, int nextAmount, PayResourceElement resourceElement)
        {
            animationRunning = true;

            // The pooled system is tinted in the element's resource color before it is spawned.
            ps.GetComponent<ResourceParticleColorHelper>().SetColor(RivalsColorHelper.Instance.RivalsColorMapping.GetColorForAttribute(resourceElement.Resource));

            resourceElement.SpawnParticle(ps, fromPosition);

            float time = Time.time;
            float maxTime = 2f;
            // Waits for the particle to report arrival, but for at most 2 seconds, so the flash
            // and count refresh still happen if it never does.
            yield return new WaitUntil(() => !resourceElement.ParticleActive || ((Time.time - time) > maxTime));

            TweenIn(resourceElement.Resource);
            // The count refreshes once the first half of the flash has played.
            yield return new WaitForSeconds(tweenDuration);
            resourceElement.UpdateVisuals();

            animationRunning = false;
        }



        /// <summary>
        /// Restarts the flash from the default color; the completion callback TweenOut fades back,
        /// so a full flash lasts twice tweenDuration.
        /// </summary>
        public void TweenIn(RivalsCardAttribute attribute)
        {
            // Killing tweens already on the image lets a new flash interrupt one still running.
            Go.killAllTweensWithTarget(backgroundImage);
            backgroundImage.color = RivalsColorHelper.Instance.RivalsColorMapping.GetDefaultColor();
            Color newColor = RivalsColorHelper.Instance.RivalsColorMapping.GetColorForAttribute(attribute);

            GoTweenConfig config = new GoTweenConfig();
            ColorTweenProperty prop = new ColorTweenProperty("color", newColor);
            config.addTweenProperty(prop);
            config.setEaseType(GoEaseType.SineInOut);
            GoTween end = new GoTween(backgroundImage, tweenDuration, config, TweenOut);
            Go.addTween(end);
            end.play();
        }

        public void TweenOut(AbstractGoTween obj)
        {
            Go.killAllTweensWithTarget(backgroundImage);
            Color newColor = RivalsColorHelper.Instance.RivalsColorMapping.GetDefaultColor();

            GoTweenConfig config = new GoTweenConfig();
            ColorTweenProperty prop = new ColorTweenProperty("color", newColor);
            config.addTweenProperty(prop);
            config.setEaseType(GoEaseType.SineInOut);
            GoTween end = new GoTween(backgroundImage, tweenDuration, config);
            Go.addTween(end);
            end.play();
        }

        void OnActionNotAvailable(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            if(!uiClosing)
            {
                CloseResourcesForBuild();
            }
        }

        /// <summary>
        /// A played action closes the panel only after running effects finish, whereas
        /// OnActionNotAvailable closes it at once unless this delayed close is pending.
        /// </summary>
        void OnActionPlayed(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            StartCoroutine(CloseResourcesForBuildDelayed());
        }

        void CloseResourcesForBuild()
        {
            uiSwitchPosition.GotoDefaultPosition();
        }

        IEnumerator CloseResourcesForBuildDelayed()
        {
            uiClosing = true;
            yield return new WaitUntil(() => animationRunning == false);
            CloseResourcesForBuild();
            uiClosing = false;
        }

        /// <summary>
        /// Pools particle systems: one whose GameObject is inactive is reused; otherwise a new
        /// instance from the prefab is added, so the pool grows with the number of overlapping
        /// effects.
        /// </summary>
        ParticleSystem GetInactiveParticleSystem()
        {
            foreach(ParticleSystem ps in psCache)
            {
                if(ps.gameObject.activeSelf)
                {
                    continue;
                }

                return ps;
            }

            // none found - add a new ps to the cache
            ParticleSystem psNew = Instantiate(psPrefab);
            psCache.Add(psNew);
            return psNew;
        }
    }
}
