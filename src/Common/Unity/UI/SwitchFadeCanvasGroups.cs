/*
 * Shows one of two FadeCanvasGroups and hides the other, and keeps matching optional GameObjects
 * active for whichever side is shown. Start picks the initial side from startWithFirst unless
 * Switch or ShowFirst has already run. Every change goes through UpdateCgAndGo, which applies the
 * canvas groups, the two single additional objects and each pair in additionalGameObjects. Null
 * references are skipped, so any optional slot can be left empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI
{
    public class SwitchFadeCanvasGroups : MonoBehaviour
    {
        [SerializeField]
        private FadeCanvasGroup fadeCanvasGroup1;
        [SerializeField, Tooltip("Optional.")]
        private FadeCanvasGroup fadeCanvasGroup2;
        [SerializeField]
        private bool startWithFirst = true;
        [Tooltip("Optional."), SerializeField]
        private GameObject enableAdditionalGameObject1;
        [Tooltip("Optional."), SerializeField]
        private GameObject enableAdditionalGameObject2;

        [Tooltip("Optional."), SerializeField]
        private List<GameObjectPair> additionalGameObjects = new List<GameObjectPair>();

        private FadeCanvasGroup currentCg;
        private GameObject currentGo;
        /// <summary>
        /// Set by UpdateCgAndGo so that a Switch or ShowFirst call made before Start is not
        /// overwritten by the startWithFirst default.
        /// </summary>
        private bool selectionMade;

        /// <summary>
        /// True when the first canvas group is the current one.
        /// </summary>
        public bool IsFirstEntry
        {
            get { return currentCg == fadeCanvasGroup1; }
        }

        private void Start()
        {
            if (!selectionMade)
            {
                currentCg = startWithFirst ? fadeCanvasGroup1 : fadeCanvasGroup2;
                currentGo = startWithFirst ? enableAdditionalGameObject1 : enableAdditionalGameObject2;
                UpdateCgAndGo();
            }
        }

        public void Switch()
        {
            // Anything other than the first group, including null before Start, switches to the
            // first group.
            currentCg = currentCg == fadeCanvasGroup1 ? fadeCanvasGroup2 : fadeCanvasGroup1;
            // The object is chosen from the group just selected, not from the old object, so group
            // and object cannot drift apart.
            currentGo = currentCg == fadeCanvasGroup1 ? enableAdditionalGameObject1 : enableAdditionalGameObject2;
            UpdateCgAndGo();
        }

        public void ShowFirst(bool show = true)
        {
            currentCg = show ? fadeCanvasGroup1 : fadeCanvasGroup2;
            currentGo = show ? enableAdditionalGameObject1 : enableAdditionalGameObject2;
            UpdateCgAndGo();
        }

        private void UpdateCgAndGo()
        {
            selectionMade = true;
            // The other group is derived from the current one; with fadeCanvasGroup2 empty,
            // showing the second side makes currentCg null, which is skipped, while the first
            // group is hidden.
            FadeCanvasGroup otherCg = currentCg == fadeCanvasGroup1 ? fadeCanvasGroup2 : fadeCanvasGroup1;
            ShowCanvas(currentCg, true);
            ShowCanvas(otherCg, false);

            GameObject otherGo = currentGo == enableAdditionalGameObject1 ? enableAdditionalGameObject2 : enableAdditionalGameObject1;
            EnableGo(currentGo, true);
            EnableGo(otherGo, false);

            // For each pair, object1 is active while the first group is shown and object2 while
            // the second is shown.
            bool entryIsFirstOne = currentCg == fadeCanvasGroup1;
            foreach (GameObjectPair p in additionalGameObjects)
            {
                EnableGo(p.object1, entryIsFirstOne);
                EnableGo(p.object2, !entryIsFirstOne);
            }
        }

        private void ShowCanvas(FadeCanvasGroup cg, bool show) {
            if (cg != null)
            {
                cg.ShowCanvas(show);
            }
        }

        private void EnableGo(GameObject go, bool v)
        {
            if (go != null) {
                go.SetActive(v);
            }
        }

        /// <summary>
        /// Serializable so the pair list can be edited in the Inspector.
        /// </summary>
        [Serializable]
        private class GameObjectPair
        {
            public GameObject object1;
            public GameObject object2;
        }
    }
}
