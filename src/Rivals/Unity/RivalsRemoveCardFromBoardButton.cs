/*
 * Provides a scene-wide button, reached through Instance, that runs whichever action
 * ActivateButton last supplied. ActivateButton also shows the button, while HideButton only hides
 * it and keeps the action.
 */
using UnityEngine;
using Rivals.GameLogic.Model;
using UnityGameBase.Core.XUI;
using Common.GameLogic.Model;
using System;

namespace Rivals.Unity
{
    [RequireComponent(typeof(Button))]
    public class RivalsRemoveCardFromBoardButton : MonoBehaviour
    {
        public static RivalsRemoveCardFromBoardButton Instance { get; private set; }
        private Action onClickAction;

        private void Awake()
        {
            Instance = this;
        }

        // Use this for initialization
        private void Start()
        {
            // One listener serves the object's whole lifetime. It delegates to onClickAction, so a
            // new activation replaces the behavior instead of adding to it.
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

        public void ActivateButton(Action onClickCallback)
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
