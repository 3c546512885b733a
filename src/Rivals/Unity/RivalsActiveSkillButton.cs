/*
 * Exposes a scene-wide button that appears when ActivateButton supplies a click action. Clicks run
 * the most recently supplied action, and HideButton only deactivates the object without clearing
 * that action.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Rivals.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity;
using Common.GameLogic.Model;
using Common.GameLogic.Controllers;

namespace Rivals.Unity
{
    [RequireComponent(typeof(Button))]
    public class RivalsActiveSkillButton : MonoBehaviour
    {
        public static RivalsActiveSkillButton Instance { get; private set; }
        private System.Action onClickAction;

        private void Awake()
        {
            Instance = this;
        }

        // Use this for initialization
        private void Start()
        {
            // The listener is added once here. ActivateButton only replaces the action it calls,
            // so repeated activations don't stack listeners.
            this.GetComponent<Button>().onClick.AddListener(DoClick);
        }

        private void DoClick()
        {
            if (this.onClickAction == null)
            {
                return;
            }
            this.onClickAction();
        }

        public void ActivateButton(System.Action onClickCallback)
        {
            this.onClickAction = onClickCallback;
            this.gameObject.SetActive(true);
        }

        public void HideButton()
        {
            this.gameObject.SetActive(false);
        }
    }
}
