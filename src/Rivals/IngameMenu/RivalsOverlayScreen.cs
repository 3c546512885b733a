/*
 * Overlay screen that writes preset headline and notification texts into its labels on Show and
 * can fire a callback once a countdown runs out.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using System;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core;
using Common.Net;
using Common.Unity.Utilities;
using Rivals.Unity;
using Rivals;
using Common.Unity;
using UnityEngine.UI;
using Rivals.GameLogic.Model;
using Common.Unity.UI;
using UnityEngine.EventSystems;

namespace Rivals.IngameMenu {
    public class RivalsOverlayScreen : BaseScreen {
        const string TEXT_HEADLINE_LAYER = "Header";
        const string TEXT_HEADLINE_NAME = "lblHeadline";

        const string TEXT_NOTIFICATION_LAYER = "InfoOverlay";
        const string TEXT_NOTIFICATION_NAME = "lblNotification";

        public string headlineLabel;
        public string textLabel;
		public Action onTriggerAfterTime;

        bool waitForSomeTime;
        float waitTime = -1;

		public RivalsOverlayScreen() : base() {	}

        public override void Show(Action onDone = null) {
            base.Show(onDone); 

			// headlineLabel and textLabel are read here, so callers set them before Show.
			GetWidget<LocalizedTextComponent>(TEXT_HEADLINE_LAYER, TEXT_HEADLINE_NAME).text = headlineLabel;
			GetWidget<LocalizedTextComponent>(TEXT_NOTIFICATION_LAYER, TEXT_NOTIFICATION_NAME).text = textLabel;
		}

        public override void Hide(Action onDone = null) {
            base.Hide(onDone);
        }

        void Update() {
            // Each Update subtracts the frame's delta time; the flag is cleared before the
            // callback runs, so it fires once per StartTimer and needs onTriggerAfterTime assigned
            // by then.
            if (waitForSomeTime) {
                waitTime -= Time.deltaTime;

                if (waitTime <= 0) {
                    waitForSomeTime = false;
					onTriggerAfterTime();
                }
            }
        }
        
        /// <summary>
        /// Calling again before expiry restarts the countdown from the new time.
        /// </summary>
        public void StartTimer(float time) {
            waitTime = time;
            waitForSomeTime = true;
        }
    }
}
