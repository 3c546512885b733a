/*
 * Each time the object is enabled, turns on either the rivals or the standard options group
 * according to SceneHelper.IsInRivalsGame, and passes its tutorial UI references to the tutorial
 * controller when one exists.
 */
using UnityEngine;
using UnityEngine.UI;

using Common;
using Common.Screens;
using Common.GameLogic.Controllers;
using Common.Net;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;

using Common.IngameMenu.ViewControllers;

namespace Common.Screens.IngameOptions
{
    public class OptionButtonSwitchHandler : MonoBehaviour
    {
        public GameObject cyrevioOptions;
        public GameObject rivalsOptions;

        /// <summary>
        /// Runs on every enable, so the choice follows the scene at that moment. Exactly one of the
        /// two groups is left active.
        /// </summary>
        private void OnEnable()
        {
            if(SceneHelper.IsInRivalsGame)
            {
                rivalsOptions.SetActive(true);
                cyrevioOptions.SetActive(false);
            }
            else
            {
                rivalsOptions.SetActive(false);
                cyrevioOptions.SetActive(true);
            }

			if (Common.Unity.Utilities.MonoBehaviourSingleton<IngameTutorialController>.Instance != null)
			{
				Common.Unity.Utilities.MonoBehaviourSingleton<IngameTutorialController>.Instance.AddUiReference(GetComponentInChildren<TutorialUiReferences>());
			}
		}
	}
}
