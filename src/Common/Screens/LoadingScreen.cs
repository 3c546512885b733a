/*
 * A loading screen that shows a random localized hint and replaces it every showHintTime seconds
 * while visible. Desktop and mobile draw from separate key arrays. Awake publishes this component
 * as the static Instance, which GetNextHint needs. Hide ends the hint loop with StopAllCoroutines.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityGameBase.Core.Globalization;

namespace Common.Screens
{
    public class LoadingScreen : BaseLoadingScreen
    {
		/// <summary>
		/// FormerlySerializedAs keeps desktop keys that were saved under the name hintLocaKeys.
		/// </summary>
		[SerializeField] [FormerlySerializedAs("hintLocaKeys")] private string[] hintLocaKeysDesktop;
		[SerializeField] private string[] hintLocaKeysMobile;
		
        private LoadingScreenReferences refs;
        
        [SerializeField] private float showHintTime = 3f;

        public static LoadingScreen Instance { get; private set; }

        public void Awake()
        {
            Instance = this;
        }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.GetComponentInChildren<LoadingScreenReferences>();

            StartCoroutine(ShowHints());
        }

        public override void Hide(Action onDone = null)
        {
            base.Hide(onDone);
            StopAllCoroutines();
        }

        System.Collections.IEnumerator ShowHints()
        {
            // One WaitForSeconds object is reused on every pass instead of creating a new one each
            // loop.
            var cachedWaitForSeconds = new WaitForSeconds(showHintTime);

            //Show new hints every few seconds
            while (true)
            {
                refs.hint.text = GetNextHint();

                yield return cachedWaitForSeconds;
            }
        }
        
        public static string GetNextHint()
        {
			var hints = GameRoot.IsDesktop() ? Instance.hintLocaKeysDesktop : Instance.hintLocaKeysMobile;
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to
            // Length - 1 and the same hint can repeat. An empty array makes the indexing throw.
            string locaKey = hints[UnityEngine.Random.Range(0, hints.Length)];
            return new LString(locaKey);
        }
    }
}
